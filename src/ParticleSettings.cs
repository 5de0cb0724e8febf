using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _3DSTG
{
    /// <summary>
    /// Settings of one particle system, filled in by its InitializeSettings. Every field has a
    /// default, since the systems leave some of them unset.
    /// </summary>
    public class ParticleSettings
    {
        public string TextureName = null;

        // Kept for the systems that set it (1 trail, 3 spark, 5 sakura); nothing reads it.
        public int type = 0;

        public int MaxParticles = 100;

        public TimeSpan Duration = TimeSpan.FromSeconds(1);

        // 0 gives every particle exactly Duration; 0.5 gives Duration * 0.5 .. 1.5.
        public float DurationRandomness = 0;

        // Part of the emitter's velocity passed on to each particle.
        public float EmitterVelocitySensitivity = 1;

        // Horizontal speed in a random direction on the XZ plane.
        public float MinHorizontalVelocity = 0;
        public float MaxHorizontalVelocity = 0;

        public float MinVerticalVelocity = 0;
        public float MaxVerticalVelocity = 0;

        public Vector3 Gravity = Vector3.Zero;

        // Velocity at the end of the life, as a multiple of the start velocity.
        public float EndVelocity = 1;

        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;

        // Radians per second.
        public float MinRotateSpeed = 0;
        public float MaxRotateSpeed = 0;

        public float MinStartSize = 100;
        public float MaxStartSize = 100;

        public float MinEndSize = 100;
        public float MaxEndSize = 100;

        public Blend SourceBlend = Blend.SourceAlpha;
        public Blend DestinationBlend = Blend.InverseSourceAlpha;
    }
}
