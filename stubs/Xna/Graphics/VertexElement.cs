// Stand-in for XNA 3.1: vertex layout elements and the two built-in vertex types the game uses.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>One element of a vertex layout (not kept: nothing is drawn).</summary>
    public struct VertexElement
    {
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
        }
    }

    /// <summary>A position and a color (12 + 4 bytes).</summary>
    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Color, VertexElementMethod.Default, VertexElementUsage.Color, 0)
        };

        public VertexPositionColor(Vector3 position, Color color)
        {
            Position = position;
            Color = color;
        }

        public static int SizeInBytes { get { return 16; } }
    }

    /// <summary>A position and a texture coordinate (12 + 8 bytes); nothing reads them, so they are not kept.</summary>
    public struct VertexPositionTexture
    {
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)
        };

        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
        }

        public static int SizeInBytes { get { return 20; } }
    }
}
