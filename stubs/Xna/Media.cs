// Stand-in for XNA 3.1: a namespace the game only names in `using` directives (Media); it holds one internal
// placeholder type so that the directive compiles.
namespace Microsoft.Xna.Framework.Media
{
    internal static class MediaPlaceholder
    {
    }
}
