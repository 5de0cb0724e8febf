// Stand-in for XNA 3.1: the vertex element enums (only the members the game names).
namespace Microsoft.Xna.Framework.Graphics
{
    public enum VertexElementFormat
    {
        Vector2,
        Vector3,
        Vector4,
        Color
    }

    public enum VertexElementMethod
    {
        Default
    }

    public enum VertexElementUsage
    {
        Position,
        Color,
        TextureCoordinate
    }
}
