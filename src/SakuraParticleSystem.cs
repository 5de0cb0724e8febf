/*
 * Defines a particle system drawn with the sakura texture. Its InitializeSettings override fills
 * the ParticleSettings object with a fixed lifetime and ranges for velocity, gravity, rotation and
 * size, so particles fall diagonally while spinning.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{
    class SakuraParticleSystem : ParticleSystem
    {
        public SakuraParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures/particle/sakura";

            settings.type = 5;

            settings.MaxParticles = 3000;

            settings.Duration = TimeSpan.FromSeconds(8);

            // Zero randomness gives every particle exactly 8 seconds, so the 3000 slots hold a
            // sustained rate of up to 375 new particles per second.
            settings.DurationRandomness = 0f;



            settings.MinHorizontalVelocity = -4;
            settings.MaxHorizontalVelocity = 1;

            settings.MinVerticalVelocity = -4;
            settings.MaxVerticalVelocity = 1;

            settings.EndVelocity = 4;

            // Gravity pulls left and down, making particles drift diagonally.
            settings.Gravity = new Vector3(-40, -28, 0);

            settings.MinColor = new Color(255, 255, 255, 255);
            settings.MaxColor = new Color(255,255,255,255);

            settings.MinRotateSpeed = -2.1f;
            settings.MaxRotateSpeed = 2.1f;

            settings.MinStartSize = 2;
            settings.MaxStartSize = 3;

            settings.MinEndSize = 2;
            settings.MaxEndSize = 3;
        }
    }
}
