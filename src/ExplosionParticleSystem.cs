using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{
    /// <summary>
    /// Fireballs of a dying boss: three particles with zero velocity at the boss every few frames.
    /// </summary>
    class ExplosionParticleSystem : ParticleSystem
    {
        public ExplosionParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures/particle/explo";

            // Up to 3 particles every 2 frames live at most 3 seconds: 270 at once.
            settings.MaxParticles = 300;

            settings.Duration = TimeSpan.FromSeconds(2);

            settings.DurationRandomness = 0.5f;

            settings.MinHorizontalVelocity = 2;
            settings.MaxHorizontalVelocity = 6;

            settings.MinVerticalVelocity = -3;
            settings.MaxVerticalVelocity = 3;

            // The fireballs burst out and stop.
            settings.EndVelocity = 0;

            settings.MinColor = new Color(255, 200, 128, 160);
            settings.MaxColor = Color.White;

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            settings.MinStartSize = 3;
            settings.MaxStartSize = 5;

            settings.MinEndSize = 10;
            settings.MaxEndSize = 15;

            // Additive blending, like the sparks.
            settings.SourceBlend = Blend.SourceAlpha;
            settings.DestinationBlend = Blend.One;
        }
    }
}
