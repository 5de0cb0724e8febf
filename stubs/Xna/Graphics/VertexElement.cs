// Stand-in for XNA 3.1: vertex layout elements and the two built-in vertex types the game uses.
namespace Microsoft.Xna.Framework.Graphics
{
    public struct VertexElement
    {
        readonly short stream;
        readonly short offset;
        readonly VertexElementFormat elementFormat;
        readonly VertexElementMethod elementMethod;
        readonly VertexElementUsage elementUsage;
        readonly byte usageIndex;

        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
            this.stream = stream;
            this.offset = offset;
            this.elementFormat = elementFormat;
            this.elementMethod = elementMethod;
            this.elementUsage = elementUsage;
            this.usageIndex = usageIndex;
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

    /// <summary>A position and a texture coordinate (12 + 8 bytes).</summary>
    public struct VertexPositionTexture
    {
        readonly Vector3 position;
        readonly Vector2 textureCoordinate;

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)
        };

        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
            this.position = position;
            this.textureCoordinate = textureCoordinate;
        }

        public static int SizeInBytes { get { return 20; } }
    }
}
