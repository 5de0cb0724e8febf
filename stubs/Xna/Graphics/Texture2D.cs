// Stand-in for XNA 3.1: a 2D texture with a real size and no pixels. Name is the content name it was
// loaded under (null for textures made in code), which is what the trace shows.
namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D
    {
        readonly int width;
        readonly int height;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal string Name { get; set; }
        public int Width { get { return width; } }
        public int Height { get { return height; } }

        public void SetData<T>(T[] data) where T : struct
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A texture that receives a copy of the back buffer (ResolveBackBuffer copies nothing here).</summary>
    public class ResolveTexture2D : Texture2D
    {
        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(graphicsDevice, width, height)
        {
        }
    }
}
