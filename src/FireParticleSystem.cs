/*
 * Fills in the ParticleSettings handed to InitializeSettings for a fire effect; the constructor
 * only passes the game and content manager on to ParticleSystem. Particles get zero start velocity
 * in both ranges, no lifetime randomness and one fixed size, so only the gravity vector, colour
 * range, texture and blend settings vary the look.
 */
namespace _3DSTG
{
    using System;
    using System.Xml.Serialization;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Media;

    /// <summary>
    /// Custom particle system for creating a fire effect.
    /// </summary>
    class FireParticleSystem : ParticleSystem
    {
        public FireParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = @"Textures/particle/fire";

            settings.MaxParticles = 3000;

            settings.Duration = TimeSpan.FromSeconds(5);

            settings.DurationRandomness = 0;

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 0;

            settings.MinVerticalVelocity = 0;
            settings.MaxVerticalVelocity = 0;

            settings.EndVelocity = 1;
            // With every start velocity zero, this pull along negative X is the only motion source
            // set here.
            settings.Gravity = new Vector3(-20, 0, 0);

            settings.MinColor = new Color(255, 255, 255, 150);
            settings.MaxColor = new Color(255, 255, 255, 200);

            // Min and max start sizes match the end sizes, so no particle varies in size.
            settings.MinStartSize = 0.1f;
            settings.MaxStartSize = 0.1f;

            settings.MinEndSize = 0.1f;
            settings.MaxEndSize = 0.1f;

            // Use additive blending.
            settings.SourceBlend = Blend.SourceAlpha;
            settings.DestinationBlend = Blend.One;
        }
    }
}
