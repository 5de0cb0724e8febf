/*
 * Defines a short-lived gray particle system drawn with the spark texture. Its InitializeSettings
 * override sets wide random velocities, light gravity, shrinking sizes and additive blending for
 * the base ParticleSystem.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{
    class SparkParticleSystem : ParticleSystem
    {
        public SparkParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures/particle/spark";

            settings.type = 3;

            settings.MaxParticles = 2000;

            settings.Duration = TimeSpan.FromSeconds(2);

            settings.DurationRandomness = 0.5f;

            // Particles take on half of the emitter's velocity when spawned.
            settings.EmitterVelocitySensitivity = 0.5f;

            settings.MinHorizontalVelocity = -15;
            settings.MaxHorizontalVelocity = 10;

            settings.MinVerticalVelocity = -10;
            settings.MaxVerticalVelocity = 10;

            settings.EndVelocity = 0.5f;

            settings.Gravity = new Vector3(-5, -8, 0);

            settings.MinColor = Color.DarkGray;
            settings.MaxColor = Color.Gray;

            settings.MinRotateSpeed = -0.001f;
            settings.MaxRotateSpeed = 0.001f;

            settings.MinStartSize = 0.6f;
            settings.MaxStartSize = 1.2f;

            // End sizes below the start sizes make sparks shrink over their lifetime.
            settings.MinEndSize = 0.3f;
            settings.MaxEndSize = 0.7f;

            // SourceAlpha onto One is additive blending, so overlapping sparks brighten instead of
            // hiding each other.
            settings.SourceBlend = Blend.SourceAlpha;
            settings.DestinationBlend = Blend.One;
        }
    }
}
