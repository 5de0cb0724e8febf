/*
 * Keeps a fixed pool of particles on the CPU for a DrawableGameComponent whose subclass only fills
 * in ParticleSettings. LoadContent calls InitializeSettings and sizes the arrays from
 * MaxParticles, so it must run before AddParticle. AddParticle appends a randomised particle to
 * the packed live range. Update ages and moves each one and swap-removes it once Age reaches its
 * Duration. Draw turns each live particle into one line in view space, using the matrices last
 * passed to SetCamera, which stay identity until SetCamera is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace _3DSTG
{
    /// <summary>
    /// Particles kept and aged on the CPU. Each one is drawn as a short line of its size,
    /// facing the camera and turned by its rotation.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        /// <summary>
        /// Velocity, Color, sizes, RotateSpeed and Duration are fixed when the particle is added;
        /// only Age and Position change afterwards.
        /// </summary>
        struct Particle
        {
            public Vector3 Position;
            public Vector3 Velocity;
            public Color Color;
            public float RotateSpeed;
            public float StartSize;
            public float EndSize;
            public float Age;
            public float Duration;
        }

        ParticleSettings settings = new ParticleSettings();
        ContentManager content;
        Texture2D texture;
        BasicEffect basicEffect;
        VertexDeclaration vertexDeclaration;

        /// <summary>
        /// Live particles always occupy slots 0 to activeParticles - 1; a removal moves the last
        /// one into the gap, so their order is not kept.
        /// </summary>
        Particle[] particles;
        int activeParticles;
        /// <summary>
        /// Two vertices per slot, the ends of that particle's line.
        /// </summary>
        VertexPositionColor[] vertices;

        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;

        /// <summary>
        /// Static, so every particle system draws from one shared generator.
        /// </summary>
        static Random random = new Random();

        protected ParticleSystem(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }

        protected abstract void InitializeSettings(ParticleSettings settings);

        /// <summary>
        /// Number of live particles.
        /// </summary>
        public int ActiveParticles
        {
            get { return activeParticles; }
        }

        protected override void LoadContent()
        {
            // Settings come first: MaxParticles sizes both arrays and TextureName picks the
            // texture.
            InitializeSettings(settings);

            particles = new Particle[settings.MaxParticles];
            vertices = new VertexPositionColor[settings.MaxParticles * 2];

            texture = content.Load<Texture2D>(settings.TextureName);

            basicEffect = new BasicEffect(GraphicsDevice, null);
            basicEffect.VertexColorEnabled = true;
            vertexDeclaration = new VertexDeclaration(GraphicsDevice, VertexPositionColor.VertexElements);

            base.LoadContent();
        }

        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        /// <summary>
        /// Adds one particle. It is dropped when all MaxParticles slots are in use.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (activeParticles >= particles.Length)
                return;

            // With a sensitivity of 0.5, an emitter velocity of 2000 passes on 1000 before the
            // random spread is added.
            velocity *= settings.EmitterVelocitySensitivity;

            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            // The horizontal speed goes in a random direction around the Y axis, on the XZ plane.
            double horizontalAngle = random.NextDouble() * Math.PI * 2;

            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());

            float c = (float)random.NextDouble();
            Color minColor = settings.MinColor;
            Color maxColor = settings.MaxColor;

            Particle p = new Particle();
            p.Position = position;
            p.Velocity = velocity;
            p.Color = new Color((byte)MathHelper.Lerp(minColor.R, maxColor.R, c),
                                (byte)MathHelper.Lerp(minColor.G, maxColor.G, c),
                                (byte)MathHelper.Lerp(minColor.B, maxColor.B, c),
                                (byte)MathHelper.Lerp(minColor.A, maxColor.A, c));
            p.RotateSpeed = MathHelper.Lerp(settings.MinRotateSpeed, settings.MaxRotateSpeed, (float)random.NextDouble());
            p.StartSize = MathHelper.Lerp(settings.MinStartSize, settings.MaxStartSize, (float)random.NextDouble());
            p.EndSize = MathHelper.Lerp(settings.MinEndSize, settings.MaxEndSize, (float)random.NextDouble());
            // Duration 2 s with randomness 0.5 gives a life anywhere from 1 to 3 seconds;
            // randomness 0 gives exactly Duration.
            p.Duration = (float)settings.Duration.TotalSeconds * (1 + settings.DurationRandomness * ((float)random.NextDouble() * 2 - 1));

            particles[activeParticles++] = p;
        }

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            int i = 0;
            while (i < activeParticles)
            {
                particles[i].Age += elapsed;

                if (particles[i].Age >= particles[i].Duration)
                {
                    // The last live particle takes the dead one's slot.
                    particles[i] = particles[--activeParticles];
                    // Skipping i++ means the particle just moved into slot i, not yet aged this
                    // frame, is processed once here; at the last slot the count simply drops.
                    continue;
                }

                // The velocity scales from 1 to EndVelocity times the start velocity over the life;
                // gravity accelerates on top of that.
                float life = particles[i].Age / particles[i].Duration;
                // For EndVelocity 0 at half life the start velocity counts half; Gravity times Age
                // is then added, so Gravity (-4, 1, 0) at Age 2 adds (-8, 2, 0).
                Vector3 velocity = particles[i].Velocity * MathHelper.Lerp(1, settings.EndVelocity, life) + settings.Gravity * particles[i].Age;
                particles[i].Position += velocity * elapsed;
                i++;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // With no live particles nothing is built or drawn, and the render states are left
            // untouched.
            if (activeParticles == 0)
                return;

            for (int i = 0; i < activeParticles; i++)
            {
                float life = particles[i].Age / particles[i].Duration;
                float size = MathHelper.Lerp(particles[i].StartSize, particles[i].EndSize, life);
                float rotation = particles[i].RotateSpeed * particles[i].Age;

                // In view space, so the line faces the camera.
                Vector3 center = Vector3.Transform(particles[i].Position, view);
                // A line of length size along the angle rotation in the view-space XY plane; a
                // size 4 line at rotation 0 runs from center - (2, 0, 0) to center + (2, 0, 0).
                Vector3 half = new Vector3((float)Math.Cos(rotation), (float)Math.Sin(rotation), 0) * (size * 0.5f);

                vertices[i * 2] = new VertexPositionColor(center - half, particles[i].Color);
                vertices[i * 2 + 1] = new VertexPositionColor(center + half, particles[i].Color);
            }

            // These states come from the subclass's settings and are not restored after drawing.
            GraphicsDevice.RenderState.AlphaBlendEnable = true;
            GraphicsDevice.RenderState.SourceBlend = settings.SourceBlend;
            GraphicsDevice.RenderState.DestinationBlend = settings.DestinationBlend;

            GraphicsDevice.Textures[0] = texture;
            GraphicsDevice.VertexDeclaration = vertexDeclaration;
            basicEffect.World = Matrix.Identity;
            // View stays identity because the vertices were already moved into view space above;
            // only the projection remains.
            basicEffect.View = Matrix.Identity;
            basicEffect.Projection = projection;
            basicEffect.Begin();
            foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
            {
                pass.Begin();
                // One line per live particle, read from the first 2 * activeParticles vertices.
                GraphicsDevice.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.LineList, vertices, 0, activeParticles);
                pass.End();
            }
            basicEffect.End();

            base.Draw(gameTime);
        }
    }
}
