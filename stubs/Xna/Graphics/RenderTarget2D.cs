// Stand-in for XNA 3.1: render targets and depth buffers. Nothing is rendered into them; sizes are real.
namespace Microsoft.Xna.Framework.Graphics
{
    public class RenderTarget2D
    {
        readonly Texture2D texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
            texture = new Texture2D(graphicsDevice, width, height);
        }

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
            : this(graphicsDevice, width, height, numberLevels, format)
        {
        }

        public int Width { get { return texture.Width; } }
        public int Height { get { return texture.Height; } }

        /// <summary>The target's contents as a texture (unnamed, so it does not show in the trace).</summary>
        public Texture2D GetTexture()
        {
            return texture;
        }

        public void Dispose()
        {
        }
    }

    public class DepthStencilBuffer
    {
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format)
        {
        }

        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
        {
        }
    }
}
