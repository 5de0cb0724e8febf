// Stand-in for XNA 3.1: BoundingFrustum, only named as a field and property type by the game.
namespace Microsoft.Xna.Framework
{
    public class BoundingFrustum
    {
    }
}
