// Stand-in for XNA 3.1: the game class and its loop. There is no display: Run() creates the headless
// device, initialises the game, then runs one Update and one Draw a frame for as long as StandIn has
// input: the clock runs only while input commands run frames. Run() may be called again later: it
// continues the loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        internal GraphicsDeviceManager graphicsDeviceManager;
        internal bool ComponentsInitialized;
        bool initialized;
        bool exiting;
        bool disposed;

        public Game()
        {
            Services = new GameServiceContainer();
            Components = new GameComponentCollection(this);
            Content = new ContentManager(Services);
            TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
            IsFixedTimeStep = true;
        }

        public ContentManager Content { get; set; }
        public GameComponentCollection Components { get; private set; }
        public GameServiceContainer Services { get; private set; }
        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDeviceManager == null ? null : graphicsDeviceManager.GraphicsDevice; }
        }
        public bool IsFixedTimeStep { get; set; }
        public bool IsMouseVisible { get; set; }
        internal TimeSpan TargetElapsedTime { get; set; }

        public void Run()
        {
            if (exiting) return;
            if (!initialized)
            {
                initialized = true;
                if (graphicsDeviceManager == null) new GraphicsDeviceManager(this);
                graphicsDeviceManager.CreateDevice();
                Initialize();
            }
            while (!exiting && StandIn.NextFrame())
            {
                GameTime gameTime = new GameTime(TargetElapsedTime);
                Update(gameTime);
                if (BeginDraw())
                {
                    Draw(gameTime);
                    EndDraw();
                }
                StandIn.EndFrame();
                // A console waits for the display here; the short sleep gives the game's worker
                // threads their turn in the frame, as that wait does.
                Thread.Sleep(1);
            }
        }

        /// <summary>Ends the loop after the current frame.</summary>
        public void Exit()
        {
            exiting = true;
        }

        /// <summary>Initialises the components added so far (drawable ones load their content), then LoadContent.</summary>
        protected virtual void Initialize()
        {
            List<IGameComponent> pending = new List<IGameComponent>(Components);
            ComponentsInitialized = true;
            foreach (IGameComponent component in pending)
                component.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        /// <summary>Updates the enabled components in the order they were added.</summary>
        protected virtual void Update(GameTime gameTime)
        {
            List<GameComponent> list = Components.OfType<GameComponent>().ToList();
            foreach (GameComponent component in list)
            {
                if (component.Enabled) component.Update(gameTime);
            }
        }

        /// <summary>Draws the visible drawable components in DrawOrder (stable for equal values).</summary>
        protected virtual void Draw(GameTime gameTime)
        {
            List<DrawableGameComponent> list = Components.OfType<DrawableGameComponent>().OrderBy(c => c.DrawOrder).ToList();
            foreach (DrawableGameComponent component in list)
            {
                if (component.Visible) component.Draw(gameTime);
            }
        }

        protected virtual bool BeginDraw()
        {
            return true;
        }

        protected virtual void EndDraw()
        {
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            UnloadContent();
        }
    }
}
