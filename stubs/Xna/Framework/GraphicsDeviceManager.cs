// Stand-in for XNA 3.1: the graphics device manager. It creates the headless device with the preferred
// back buffer size when the game starts running; the other settings are only kept.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public interface IGraphicsDeviceManager
    {
    }

    public class GraphicsDeviceInformation
    {
        public GraphicsAdapter Adapter { get; }
        public PresentationParameters PresentationParameters { get; }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public GraphicsDeviceInformation GraphicsDeviceInformation { get; }
    }

    public class GraphicsDeviceManager : IGraphicsDeviceManager
    {
        /// <summary>The device of the game that runs (used for content loaded outside a game's own calls).</summary>
        internal static GraphicsDevice Current;

        public GraphicsDeviceManager(Game game)
        {
            PreferredBackBufferWidth = 1280;
            PreferredBackBufferHeight = 720;
            game.graphicsDeviceManager = this;
            game.Services.AddService(typeof(IGraphicsDeviceManager), this);
        }

        public GraphicsDevice GraphicsDevice { get; private set; }
        public ShaderProfile MinimumPixelShaderProfile { get; set; }
        public ShaderProfile MinimumVertexShaderProfile { get; set; }
        public bool IsFullScreen { get; set; }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }

        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        public void ToggleFullScreen()
        {
            IsFullScreen = !IsFullScreen;
        }

        /// <summary>Creates the headless device (once) and makes it the current one.</summary>
        internal void CreateDevice()
        {
            if (GraphicsDevice == null)
                GraphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
            Current = GraphicsDevice;
        }
    }
}
