using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{
    /// <summary>
    /// Trails and impact bursts of the background meteors. They are drawn with the background
    /// projection, thousands of units away, so the sizes are large.
    /// </summary>
    class MeteorTrailParticleSystem : ParticleSystem
    {
        public MeteorTrailParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures/particle/fire";

            // Three trail particles a frame plus the impact bursts, for up to 2.25 seconds.
            settings.MaxParticles = 1500;

            settings.Duration = TimeSpan.FromSeconds(1.5f);

            settings.DurationRandomness = 0.5f;

            // Callers pass velocities of 2000 to 2500; half of that carries over.
            settings.EmitterVelocitySensitivity = 0.5f;

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 100;

            settings.MinVerticalVelocity = -50;
            settings.MaxVerticalVelocity = 50;

            settings.EndVelocity = 0.1f;

            settings.Gravity = new Vector3(-300, 0, 0);

            settings.MinColor = new Color(255, 160, 64, 200);
            settings.MaxColor = new Color(255, 255, 255, 255);

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            settings.MinStartSize = 150;
            settings.MaxStartSize = 250;

            settings.MinEndSize = 500;
            settings.MaxEndSize = 800;

            // Additive blending.
            settings.SourceBlend = Blend.SourceAlpha;
            settings.DestinationBlend = Blend.One;
        }
    }
}
