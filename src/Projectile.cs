/*
 * Moves one projectile per frame and reports when it should be removed. Each constructor sets a
 * type from 1 to 4 with its own start position, velocity and per-update velocity factor, and
 * builds a trail emitter. Update scales the velocity, moves the position, applies gravity, and
 * feeds the emitter the new position. Type 4 ends after five seconds, when the stage rotation
 * leaves STAGE2, or on reaching low Y, where it spawns mist and meteor trail bursts and sets a
 * background quake counter. The other types end on age, height, projected screen X or stage count.
 * Callers drop the projectile once Update returns false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;

namespace _3DSTG
{
    /// <summary>
    /// This class manages the logic for updating the position of a projectile
    /// and for emitting its trail particles.
    /// </summary>
    public class Projectile
    {
        const float trailParticlesPerSecond = 100f;

        const int numExplosionParticles = 2;
        const int numExplosionSmokeParticles = 1;

        // How long this projectile moves for before despawning.
        const float projectileLifespan = 1.0f;

        // Shoot the projectiles in random directions.
        const float sidewaysVelocityRange = 80;
        const float verticalVelocityRange = 40;
        /// <summary>
        /// Each second this takes 40 from velocity.Y and 10 from velocity.X; at 60 updates a second
        /// that is about 0.67 and 0.17 per update.
        /// </summary>
        const float gravity = 40;

        // Particle systems for the explosion effects.
        ParticleSystem explosionParticles;
        ParticleSystem explosionSmokeParticles;
        ParticleEmitter trailEmitter;

        // ポジションベクトル
        Vector3 position;

        // 移動ベクトル
        Vector3 velocity;

        // 加速度
        float accel;

        // 発生時からの加算時間
        float age;

        // 発射タイプ
        int type;

        // Used for firing a big rocket
        public Projectile(ParticleSystem explosionParticles,
                                      ParticleSystem explosionSmokeParticles,
                                      ParticleSystem projectileTrailParticles)
        {
            this.explosionParticles = explosionParticles;
            this.explosionSmokeParticles = explosionSmokeParticles;

            this.position = new Vector3(0, 0, 0);
            // Keeps the launch velocity; only gravity slows the rocket.
            this.accel = 1f;
            this.type = 1;


            // A draw of 0.25 gives X = (0.25 - 0.5) * 80 = -20 and Y = (0.25 + 0.5) * 40 = 30, so
            // Y starts upward for any draw above -0.5.
            this.velocity.X = (stg.getrndf() - 0.5f ) * sidewaysVelocityRange;
            this.velocity.Y = (stg.getrndf() + 0.5f) * verticalVelocityRange; ;
            this.velocity.Z = (stg.getrndf() - 0.5f ) * sidewaysVelocityRange;


            // The emitter starts at the origin because position was set just above.
            trailEmitter = new ParticleEmitter(projectileTrailParticles,trailParticlesPerSecond,position);
        }


        // テレビ落下
        public Projectile(ParticleSystem explosionParticles,
                                      ParticleSystem explosionSmokeParticles,
                                      ParticleSystem projectileTrailParticles, Vector3 pos)
        {
            this.explosionParticles = explosionParticles;
            this.explosionSmokeParticles = explosionSmokeParticles;

            this.position = pos;
            // Type 2 starts at the given point moving along +X at 30, and its 1.03 factor raises
            // the speed by 3% on every Update call.
            this.velocity.X = 30f;
            this.velocity.Y = 0;
            this.velocity.Z = 0;
            this.accel = 1.03f;
            this.type = 2;
            

            trailEmitter = new ParticleEmitter(projectileTrailParticles, trailParticlesPerSecond, position); // 煙
        }


        // ビームレーザー照射

        public Projectile(ParticleSystem explosionParticles,
                                      ParticleSystem explosionSmokeParticles,
                                      ParticleSystem projectileTrailParticles, Vector3 pos, int i)
        {
            this.explosionParticles = explosionParticles;
            this.explosionSmokeParticles = explosionSmokeParticles;

            this.position = pos;

            // A draw of 0.5 gives X = 0, Y = 0.4 * 40 = 16 and Z = 0; Z is narrowed to 0.3 of the
            // sideways range, and the 0.99 factor shrinks the speed by 1% each call.
            this.velocity.X = (stg.getrndf() - 0.5f ) * sidewaysVelocityRange;
            this.velocity.Y = (stg.getrndf() - 0.1f ) * verticalVelocityRange;
            this.velocity.Z = (stg.getrndf() - 0.5f ) * sidewaysVelocityRange * 0.3f;
            this.accel = 0.99f;
            this.type = 3;
            trailEmitter = new ParticleEmitter(projectileTrailParticles, trailParticlesPerSecond, position);

        }

        // 隕石
        public Projectile(ParticleSystem explosionParticles,
                                      ParticleSystem explosionSmokeParticles,
                                      ParticleSystem projectileTrailParticles, Vector3 pos, int i, int j)
        {
            this.explosionParticles = explosionParticles;
            this.explosionSmokeParticles = explosionSmokeParticles;

            this.position = pos;
            // A draw of 0.5 gives X = (0 - 2) * 80 * 2 = -320, Y = (-1.5 * 0.5) * 40 * 22 = -660
            // and Z = 0.
            this.velocity.X = ((stg.getrndf() - 0.5f) * 0.5f - 2f) * sidewaysVelocityRange * 2f;
            this.velocity.Y = ((stg.getrndf() - 2f) *0.5f) * verticalVelocityRange * 22f;
            this.velocity.Z = (stg.getrndf() - 0.5f ) * sidewaysVelocityRange * 2f;
            this.accel = 1.005f;
            this.type = 4;


        
            trailEmitter = new ParticleEmitter(projectileTrailParticles, sidewaysVelocityRange, position);
        }

        /// <summary>
        /// プロジェクタイルが消滅していたら False を返します。
        /// </summary>
        public bool Update(GameTime gameTime)
        {
            // Movement and gravity scale with frame time, but the accel factor below is applied
            // once per call.
            float elapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            velocity.X *= accel;
            velocity.Y *= accel;
            velocity.Z *= accel;


            // ポジション更新
            position.X += velocity.X * elapsedSeconds;
            // Position moves with the velocity already scaled by accel for this call.
            position.Y += velocity.Y * elapsedSeconds;
            position.Z += velocity.Z * elapsedSeconds;

            
            // 重力
            this.velocity.Y -= elapsedSeconds * gravity;
            // Every type also drifts toward -X at a quarter of gravity.
            this.velocity.X -= elapsedSeconds * gravity * 0.25f;
           


            // 時間加算
            age += elapsedSeconds;

            // ライヌの移動
            if (type == 4)
            {
                // This 10-unit shift happens per call, whatever the frame time.
                position.X -= 10f;
            }
            // The emitter is updated after the move so the trail follows the new position.
            trailEmitter.Update(gameTime, position);


            // Only the non-type-4 branch uses this projected point, to test its X.
            Vector3 screenpoint = stg.camera.viewport.Project(position, stg.projection, stg.view, stg.camera.gamematrix);

            // 消時間超過
            if (type == 4)
            {
                // Stage checks come first, so a type 4 projectile is dropped even before it falls
                // low.
                if (age > 5f || stg.currentstagerot != stg.ROTSTAGE.STAGE2)
                {
                    return false;
                }

                // Above Y -200 a type 4 projectile keeps moving with no burst.
                if (position.Y < -200)
                {
                    // Outside Z ±2000 it must fall below -500 and then bursts 8 pairs with quake
                    // 20. Inside, it bursts 12 pairs at -200 with quake 30.
                    if (position.Z > 2000 || position.Z < -2000)
                    {
                        if (position.Y < -500)
                        {
                            // 降り注ぐ場面
                            for (int i = 0; i < 8; i++)
                            {
                                // Particles spawn 150 right of and 100 below the projectile.
                                // Random.Next excludes its upper bound, so mist X velocity runs
                                // -1300 to -701 and Y runs 100 to 499.
                                stg.mistParticles.AddParticle(new Vector3(position.X + 150, position.Y - 100f, position.Z),
                                                                 new Vector3(-1000f + random.Next(-300, 300), random.Next(-200, 200) + 300, random.Next(-300, 300)));

                                // Trail particles fly faster, with X velocity -3000 to -2001 and Y
                                // 0 to 999.
                                stg.meteorTrailParticles.AddParticle(new Vector3(position.X + 150, position.Y - 100f, position.Z),
                                                                    new Vector3(-2500f + random.Next(-500, 500), random.Next(-500, 500) + 500, random.Next(-300, 300)));
                            }
                            stg.bg.bgquakecnt = 20;
                            return false;

                        }
                    }
                    else
                    {
                        for (int i = 0; i < 12; i++)
                        {
                            stg.mistParticles.AddParticle(new Vector3(position.X + 150, position.Y - 100f, position.Z),
                                                                 new Vector3(-1000f + random.Next(-300, 300), random.Next(-200, 200) + 300, random.Next(-300, 300)));

                            stg.meteorTrailParticles.AddParticle(new Vector3(position.X + 150, position.Y - 100f, position.Z),
                                                                new Vector3(-2500f + random.Next(-500, 500), random.Next(-500, 500) + 500, random.Next(-300, 300)));
                        }
                        stg.bg.bgquakecnt = 30;
                        return false;
                    }
                }
            }
            else
            {
                // Non-type-4 projectiles end after one second, below Y -30, past projected screen
                // X 1580, or while stg.stagecnt is under 100.
                if (age > projectileLifespan || position.Y < -30 || screenpoint.X > 1580f ||
                    stg.stagecnt < 100)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// One Random, shared by every projectile, supplies the burst velocity offsets in Update.
        /// </summary>
        static Random random = new Random();
    }
}
