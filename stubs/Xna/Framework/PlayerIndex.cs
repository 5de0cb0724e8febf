// Stand-in for XNA 3.1: PlayerIndex (contiguous 0..3; the game loops One..Four with ++).
namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One = 0,
        Four = 3,
    }
}
