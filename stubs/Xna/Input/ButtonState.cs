// Stand-in for XNA 3.1: ButtonState (whether a pad button is held).
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released = 0,
        Pressed = 1,
    }
}
