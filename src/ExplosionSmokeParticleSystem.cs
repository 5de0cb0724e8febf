using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{
    /// <summary>
    /// Smoke of a dying boss, drawn over its fireballs (DrawOrder 600 against 400).
    /// </summary>
    class ExplosionSmokeParticleSystem : ParticleSystem
    {
        public ExplosionSmokeParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures/particle/smoke";

            // Up to 3 particles every 2 frames live at most 4.5 seconds: 405 at once.
            settings.MaxParticles = 420;

            settings.Duration = TimeSpan.FromSeconds(3);

            settings.DurationRandomness = 0.5f;

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 4;

            settings.MinVerticalVelocity = -1;
            settings.MaxVerticalVelocity = 3;

            settings.EndVelocity = 0.2f;

            // The smoke drifts along -X with the other particles.
            settings.Gravity = new Vector3(-4, 1, 0);

            settings.MinColor = Color.LightGray;
            settings.MaxColor = Color.White;

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            settings.MinStartSize = 4;
            settings.MaxStartSize = 7;

            settings.MinEndSize = 15;
            settings.MaxEndSize = 25;
        }
    }
}
