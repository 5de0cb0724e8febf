#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace DebugSample
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class DebugManager : DrawableGameComponent
    {
        public ContentManager Content { get; private set; }
        public SpriteBatch SpriteBatch { get; private set; }
        public Texture2D WhiteTexture { get; private set; }
        public SpriteFont DebugFont { get; private set; }

        /// <summary>
        /// Registers itself in Game.Services under its own type, so only one DebugManager can be
        /// created per game.
        /// </summary>
        public DebugManager(Game game)
            : base(game)
        {
            // Add this to the Game.Services container for easy access
            Game.Services.AddService(typeof(DebugManager), this);

            // Create the content manager and set the root directory
            Content = new ContentManager(game.Services);
            // This separate content manager loads "DebugFont" from Content/Debug instead of the
            // game's own content folder.
            Content.RootDirectory = "Content/Debug";

            // Turn off the game component.
            this.Enabled = false;
            // The component starts switched off. Enabled and Visible must be set elsewhere before
            // it updates or draws.
            this.Visible = false;
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);

            DebugFont = Content.Load<SpriteFont>("DebugFont");

            // 
            // 1x1 テクスチャを作りメモリ上に読み込んでおき
            // 単色画像を使うときに柔軟に対応できるよにしとく。
            // 
            WhiteTexture = new Texture2D(GraphicsDevice, 1, 1);

            // 白
            Color[] col = {Color.White};

            // The array holds exactly one color, matching the 1x1 pixel count. The texture can be
            // stretched and tinted to draw solid rectangles.
            WhiteTexture.SetData(col);

            base.LoadContent();
        }
    }
}
