// Stand-in for XNA 3.1: vertex and index buffers and vertex declarations (they hold no data).
namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexBuffer
    {
        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage)
        {
        }

        public void SetData<T>(T[] data) where T : struct
        {
        }
    }

    public class IndexBuffer
    {
        internal IndexBuffer()
        {
        }
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
        }
    }
}
