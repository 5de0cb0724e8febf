/*
 * Sets up large mist puffs, 350 to 1200 units wide, that drift up slightly and are swept hard
 * along -X.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{
    class MistParticleSystem : ParticleSystem
	{
		public MistParticleSystem(Game game, ContentManager content)
			: base(game, content)
		{
		}

		protected override void InitializeSettings(ParticleSettings settings)
		{
			settings.TextureName = "Textures/particle/mist";

			settings.MaxParticles = 2500;

			// DurationRandomness stays at its default 0, so every puff lives exactly 2.2 seconds.
			settings.Duration = TimeSpan.FromSeconds(2.2f);

			settings.EmitterVelocitySensitivity = 1f;

			settings.MinHorizontalVelocity = -50;
			settings.MaxHorizontalVelocity = 50f;

			settings.MinVerticalVelocity = 0;
			settings.MaxVerticalVelocity = 5f;

			// Gravity is multiplied by Age in ParticleSystem.Update, so a puff 2 seconds old moves
			// about 2000 units per second along -X.
			settings.Gravity = new Vector3(-1000, 15, 0f);

			settings.EndVelocity = 1;

			settings.MinColor = Color.LightGray;
            settings.MaxColor = Color.White;

			settings.MinRotateSpeed = -2;
			settings.MaxRotateSpeed = 2;


			settings.MinStartSize = 350;
			settings.MaxStartSize = 600;

			settings.MinEndSize = 800;
			settings.MaxEndSize = 1200;
		}
	}
}
