using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace _3DSTG.Tests
{
    public class CameraTests : IDisposable
    {
        public void Dispose()
        {
            stg.multithread = false;
        }

        static void AssertOnProjection(Vector3 spos, Vector3 pos)
        {
            Assert.True(float.IsFinite(spos.X) && float.IsFinite(spos.Y));
            Vector3 p = stg.camera.viewport.Project(pos, stg.projection, stg.view, stg.camera.gamematrix);
            Assert.InRange(spos.X, p.X - 20, p.X + 20);
            Assert.InRange(spos.Y, p.Y - 20, p.Y + 20);
        }

        [Fact]
        public void KillShakeDiesAwayAndScreenPositionsFollowTheWorld()
        {
            stg game = ArcadeTests.StartArcade();
            Play.Run(game, "pad LeftTrigger 10\npad LeftStickLeft 20");
            ArcadeTests.ShootUntil(game, () => stg.camera.quakecnt > 0, 60);
            Assert.True(stg.camera.quakecnt > 0);
            Matrix shaken = stg.camera.view;
            Play.Run(game, "wait 1");
            Assert.NotEqual(shaken, stg.camera.view);

            Play.Run(game, "wait 60");
            Assert.Equal(0, stg.camera.quakecnt);
            Matrix still = stg.camera.view;
            Play.Run(game, "wait 1");
            Assert.Equal(still, stg.camera.view);

            AssertOnProjection(stg.jiki.spos, stg.jiki.rotpos);
            int enemies = 0, bullets = 0;
            foreach (Enemy e in stg.enm.enemy)
                if (e.alive != 0 && e.life > 0 && e.framein && e.cnt > 2) { AssertOnProjection(e.spos, e.pos); enemies++; }
            foreach (Ebullet b in stg.ebm.ebullet)
                if (b.life > 0) { AssertOnProjection(b.spos, b.pos); bullets++; }
            Assert.True(enemies > 0);
            Assert.True(bullets > 0);
        }
    }
}
