/*
 * Spawns particles at a steady rate along the path of a moving point. Each Update spreads
 * particles evenly over the segment from the previous position to the new one and gives each the
 * segment's velocity. Unused time carries into the next call, and stg.particle counts every
 * particle added.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace _3DSTG
{
    public class ParticleEmitter
    {
        ParticleSystem particleSystem;

        float timeBetweenParticles;

        Vector3 previousPosition;

        float timeLeftOver;

        public ParticleEmitter(ParticleSystem particleSystem,
                               float particlesPerSecond, Vector3 initialPosition)
        {
            this.particleSystem = particleSystem;
            // For example, 60 particles per second gives an interval of 1/60 second.
            this.timeBetweenParticles = 1.0f / particlesPerSecond;
            this.previousPosition = initialPosition;


        }
		/// <summary>
		/// 粒子情報を実際に更新
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="newPosition"></param>
        public void Update(GameTime gameTime, Vector3 newPosition)
        {
            if (gameTime == null)
                throw new ArgumentNullException("gameTime");

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // With zero elapsed time, spawning is skipped to avoid dividing by zero, but the
            // position is still updated.
            if (elapsedTime > 0)
            {
                // Work out how fast we are moving.
                Vector3 velocity = (newPosition - previousPosition) / elapsedTime;

                float timeToSpend = timeLeftOver + elapsedTime;
                // Example: with an interval of 0.1, leftover 0.08 and elapsed 0.05, there is 0.13
                // to spend. One particle is placed at time 0.02, giving mu 0.4, and 0.03 carries
                // over to the next call.
                float currentTime = -timeLeftOver;

                while (timeToSpend > timeBetweenParticles)
                {
                    currentTime += timeBetweenParticles;
                    timeToSpend -= timeBetweenParticles;

                    //現在の位置判定
                    float mu = currentTime / elapsedTime;

                    Vector3 position = Vector3.Lerp(previousPosition, newPosition, mu);

                    particleSystem.AddParticle(position, velocity);
                    stg.particle++;
                }

                timeLeftOver = timeToSpend;
            }

            previousPosition = newPosition;
        }
    }
}
