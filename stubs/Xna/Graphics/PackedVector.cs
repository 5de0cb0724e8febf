// Stand-in for XNA 3.1: the PackedVector namespace only has to exist (the game imports it, uses nothing).
namespace Microsoft.Xna.Framework.Graphics.PackedVector
{
    internal struct PackedVectorPlaceholder
    {
    }
}
