/*
 * Simulates short-lived 3D objects as a mutable struct holding position, spin, velocity and a
 * lifetime counted in Update calls. One Initialize overload scatters an object around the origin;
 * the other spawns it near a birth position, with behaviour set by type: 0 slows, falls and
 * shrinks, 1 homes on stg.jiki and can be collected, and 2 drifts and shrinks. Update is called
 * once per frame and returns false when LifeTime is used up, so the caller can drop the object.
 * Every random draw comes from stg.getrndf, and the Random argument is never read.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.InteropServices;

namespace _3DSTG
{
    public struct GameObject
    {
        public Vector3 Position;
        public float Scale;
        public Vector3 RotateAxis;
        public float Rotation;

        public Vector3 Velocity;
        public float RotationSpeed;

        /// <summary>
        /// Counted in Update calls, not seconds: Update subtracts 1 per call whatever dt is.
        /// </summary>
        public float LifeTime;

        /// <summary>
        /// Screen-space projection of Position, refreshed only for type 1 and used for the pickup
        /// test.
        /// </summary>
        public Vector3 spos;
        public int type;

        public void Initialize(Random rnd)
        {
            // Each coordinate is 20 minus 40 times a draw; for example, a draw of 0.25 gives 20 -
            // 10 = 10.
            float rndx = 20 + (stg.getrndf() * -40);
            float rndy = 20 + (stg.getrndf() * -40);
            float rndz = 20 + (stg.getrndf() * -40);

           // The result is discarded, but the call still advances the shared random sequence, so
           // every later draw changes if it is removed.
           stg.getrndf();

            Position = new Vector3(rndx, rndy, rndz);

            Velocity = new Vector3
                (2.0f + stg.getrndf() * -4.0f, 2.0f + stg.getrndf() * -4.0f, 2.0f + stg.getrndf() * -4.0f);;

            float rndyaw = stg.getrndf() * 6.28318548f;
            float rndroll = stg.getrndf() * 6.28318548f;

            RotateAxis = Vector3.Transform(Vector3.UnitX, Matrix.CreateFromYawPitchRoll(rndyaw, 0, rndroll));
            Rotation = stg.getrndf() * 6.28318548f;

            RotationSpeed = stg.getrndf() * 6.28318548f;
            Scale = 0.6f;
            LifeTime = 120;
        }

        public void Initialize(Random rnd, Vector3 birthpos, int typ)
        {
            type = typ;
            stg.getrndf();
            // Converts a draw to an angle centred on zero; for example, a draw of 0.75 gives 0.25
            // * 0.5 * 2π = π/4.
            float rndX_rad = (stg.getrndf() - 0.5f) * 0.5f * MathHelper.TwoPi;
            float rndZ_rad = (stg.getrndf() - 0.5f) * 0.5f * MathHelper.TwoPi;

            if (type == 1)
            {
                Position.X = birthpos.X + 5 * (stg.getrndf() - 0.5f);
                Position.Y = birthpos.Y + 5 * (stg.getrndf() - 0.5f);
                Position.Z = birthpos.Z + 5 * (stg.getrndf() - 0.5f);

                Velocity.X = -20;
                Velocity.Y = 0f;
                Velocity.Z = 0;
                //randomize Matrix
                RotateAxis = Vector3.Transform(Vector3.UnitX, Matrix.CreateFromYawPitchRoll(rndX_rad, 0, rndZ_rad));
                LifeTime = 200;
                Rotation = (0.5f + stg.getrndf()) * MathHelper.TwoPi;
                RotationSpeed = (0.5f + stg.getrndf()) * MathHelper.TwoPi;
            }
			// Type values other than 0, 1 and 2 match none of these blocks, so they keep their
			// earlier position, velocity and lifetime and only get type and Scale set.
			if (type == 0)
            {
                Position.X = birthpos.X + 2 * (stg.getrndf() - 0.5f);
                Position.Y = birthpos.Y + 2 * (stg.getrndf() - 0.5f);
                Position.Z = birthpos.Z + 2 * (stg.getrndf() - 0.5f);

                Velocity.X = -15 + 5 * stg.getrndf();
                Velocity.Y = -2 + 10 * stg.getrndf();
                Velocity.Z = -5 + 10 * stg.getrndf();
                RotateAxis = Vector3.Transform(Vector3.UnitZ, Matrix.CreateFromYawPitchRoll(rndX_rad, 0, rndZ_rad));
                LifeTime = 40;
                Rotation = (1.5f + stg.getrndf()) * MathHelper.TwoPi;
                RotationSpeed = (1.5f + stg.getrndf()) * MathHelper.TwoPi;
            }
            if (type == 2)
            {
                Position.X = birthpos.X + stg.getrndf();
                Position.Y = birthpos.Y;
                Position.Z = birthpos.Z;

                Velocity.X = -8;
                Velocity.Y = 0;
                Velocity.Z = 0;
                RotateAxis = Vector3.Transform(Vector3.UnitZ, Matrix.CreateFromYawPitchRoll(rndX_rad, 0, rndZ_rad));
                LifeTime = 100;
                Rotation = (1.5f + stg.getrndf()) * MathHelper.TwoPi;
                RotationSpeed = (1.5f + stg.getrndf()) * MathHelper.TwoPi;
            }
            Scale = 1.3f;
        }

        /// <summary>
        /// GameObject is a struct, so call this on the stored element rather than a copy, or every
        /// change is lost.
        /// </summary>
        public bool Update(float dt)
        {
            if (type == 0)
            {
                Velocity.X = Velocity.X * 0.99f;
                Velocity.Y = Velocity.Y * 0.99f;
                Velocity.Z = Velocity.Z * 0.99f;
            }

            if (type == 0)
            {
                // Applied after the damping, so each frame the speed keeps 99% and then loses a
                // further 0.5 downward.
                Velocity.Y -= 0.5f;
            }

            //追尾処理
            if (type == 1)
            {
                if (stg.day == stg.valentineday)
                {
                    if (stg.jiki.life > 0)
                    {
                        // Velocity is rebuilt toward rotpos every frame while life is above zero.
                        // When life is zero or below, the old velocity is kept, and any bomb
                        // scaling below then compounds from frame to frame.
                        Vector3 TurnVec = Vector3.Normalize(stg.jiki.rotpos - Position);
                        Velocity = TurnVec * 30;
                    }
                }
                else
                {
                    if (stg.jiki.life > 0)
                    {
                        Vector3 TurnVec = Vector3.Normalize(stg.jiki.rotpos - Position);
                        Velocity = TurnVec * 40;
                    }
                }
                // Above 30, the factor is negative and pushes the object away; for example,
                // bombcnt 50 gives -0.7. From 1 to 30, it slows the object; for example, bombcnt
                // 10 gives 20 * 0.033 = 0.66.
                if (stg.gsys.bombcnt > 30)
                {
                    Velocity *= -stg.gsys.bombcnt * 0.014f;
                }
                else if (stg.gsys.bombcnt > 0)
                {
                    Velocity *= (30-stg.gsys.bombcnt) * 0.033f;
                }
            }
            Position.X += Velocity.X * dt;
            Position.Y += Velocity.Y * dt;
            Position.Z += Velocity.Z * dt;

            Rotation += RotationSpeed * dt;
            if (type == 0)
            {
                // Shrinks with remaining life: a type 0 object starts at 40 * 0.1 = 4 and reaches
                // 0 as it expires.
                Scale = LifeTime * 0.1f;
            }
            if (type == 2)
            {
                Scale = LifeTime * 0.04f;
            }

            if (type == 1)
            {
                spos = stg.camera.viewport.Project
                    (Position, stg.projection, stg.view, stg.camera.gamematrix);

                // Collected when stg.jiki's screen position falls strictly inside a 40-unit square
                // centred on this object's projection.
                if (stg.jiki.spos.X > spos.X - 20 && stg.jiki.spos.X < spos.X + 20
                    && stg.jiki.spos.Y > spos.Y - 20 && stg.jiki.spos.Y < spos.Y + 20)
                {
                    // LifeTime never starts above 200, so after this and the decrement below it is
                    // at most -51, and the object is removed in the same call.
                    LifeTime -= 250;
                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                    {
                        stg.gsys.score += 100;
                        stg.gsys.gauge_bomb += 5;
                        stg.gsys.rankcount += 1;
                    }
                    else
                    {
                        stg.gsys.score += 200;
                        stg.gsys.gauge_bomb += 3;
                        stg.gsys.infinitemultiplier += 0.003f;
                    }
                    stg.gsys.itemgetcnt ++;
                    stg.saveData.jisseki[6]++;
                    if (stg.snd.getitem == false) 				{ stg.snd.getitem = true; }
                }
            }

            LifeTime -= 1.0f;
            return LifeTime > 0;
        }

        /// <summary>
        /// Marshalled size of the whole struct, including every simulation field.
        /// </summary>
        public static int SizeInBytes { get { return Marshal.SizeOf(typeof(GameObject)); } }
        /// <summary>
        /// One stream: two floats of position at byte 0, a colour at byte 8 and a three-float
        /// texture coordinate at byte 12.
        /// </summary>
        public static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, sizeof(float) * 2, VertexElementFormat.Color, VertexElementMethod.Default, VertexElementUsage.Color, 0),
            new VertexElement(0, sizeof(float) * 3, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };
    }
}
