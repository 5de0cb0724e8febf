#region コールコール
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
#endregion


namespace _3DSTG
{
    /// <summary>
    /// A custom 3D particle system which emits an ever-rising plume of smoke.
    /// </summary>
    class SmokePlumeParticleSystem : ParticleSystem
    {
        public SmokePlumeParticleSystem(Game game,ContentManager content)
            : base(game, content)
        { }

        /// <summary>
        /// Long-lived smoke: 10-second particles that grow from 5-10 to 30-50 units while rising.
        /// </summary>
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures/particle/smoke";

            // Limits how many particles can be alive at once, so a higher emit rate needs a larger
            // buffer.
            settings.MaxParticles = 1000;

            settings.Duration = TimeSpan.FromSeconds(10);

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 15;

            settings.MinVerticalVelocity = 10;
            settings.MaxVerticalVelocity = 20;

            // Create a wind effect by tilting all the particles over to one side.
            settings.Gravity = new Vector3(-20, -5, 0);

            // Particles slow to 75% of their starting velocity by the end of their lifetime.
            settings.EndVelocity = 0.75f;

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            settings.MinStartSize = 5;
            settings.MaxStartSize = 10;

            settings.MinEndSize = 30;
            settings.MaxEndSize = 50;
        }
    }
}
