// Stand-in for XNA 3.1: Mouse (no mouse here; the game only stores the state).
namespace Microsoft.Xna.Framework.Input
{
    public static class Mouse
    {
        public static MouseState GetState()
        {
            return new MouseState();
        }
    }

    public struct MouseState
    {
    }
}
