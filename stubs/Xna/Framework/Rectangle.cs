// Stand-in for XNA 3.1: Rectangle, stores X, Y, Width, Height (fields).
namespace Microsoft.Xna.Framework
{
    public struct Rectangle
    {
        internal int X;
        internal int Y;
        internal int Width;
        internal int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
