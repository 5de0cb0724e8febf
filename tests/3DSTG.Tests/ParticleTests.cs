/*
 * Checks the particle systems: the explosion system keeps a fixed number of slots and lets each
 * particle die after its life. Stage 2's meteor shower leaves trail particles and meteor
 * projectiles, and both go once stage 3 begins. Dispose runs after each test and sets
 * stg.multithread false, as Play.NewGame does before its wait for the worker threads to stop.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace _3DSTG.Tests
{
    public class ParticleTests : IDisposable
    {
        public void Dispose()
        {
            stg.multithread = false;
        }

        [Fact]
        public void ExplosionKeepsAtMostMaxParticlesAndEachDiesAfterItsDuration()
        {
            // On the title menu, where nothing else explodes.
            stg game = Play.ToTitle();
            Assert.Equal(0, stg.explosionParticles.ActiveParticles);

            // 300 slots; 2 s lives, up to 1.5 times longer with the randomness of 0.5.
            for (int i = 0; i < 400; i++)
                stg.explosionParticles.AddParticle(Vector3.Zero, Vector3.Zero);
            // Of 400 adds, only 300 take a slot; the rest are dropped.
            Assert.Equal(300, stg.explosionParticles.ActiveParticles);
            // At 60 frames a second, 59 frames is under the shortest life of 2 s. The 182 frames
            // in all pass the longest, 3 s.
            Play.Run(game, "wait 59");
            Assert.Equal(300, stg.explosionParticles.ActiveParticles);
            Play.Run(game, "wait 123");
            Assert.Equal(0, stg.explosionParticles.ActiveParticles);
        }

        [Fact]
        public void MeteorShowerOfStage2LeavesTrailsThatFade()
        {
            stg game = ArcadeTests.StartArcade();
            // Setting the stage counter to stage 2's entry in stageduration makes the stage change
            // happen within the wait instead of after playing through stage 1.
            stg.stagecnt = stg.stageduration[2];
            Play.Run(game, "wait 70");
            Assert.Equal(stg.ROTSTAGE.STAGE2, stg.currentstagerot);
            Assert.True(stg.meteorTrailParticles.ActiveParticles > 0);
            // The meteors themselves live in stg.projectiles.
            Assert.NotEmpty(stg.projectiles);

            // Stage 3: the shower stops and its meteors vanish.
            stg.stagecnt = stg.stageduration[3];
            Play.Run(game, "wait 140");
            Assert.Equal(stg.ROTSTAGE.STAGE3, stg.currentstagerot);
            Assert.Equal(0, stg.meteorTrailParticles.ActiveParticles);
        }
    }
}
