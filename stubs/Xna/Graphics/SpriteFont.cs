// Stand-in for XNA 3.1: a sprite font. The game only loads it and passes it to DrawString.
namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteFont
    {
        internal SpriteFont()
        {
        }
    }
}
