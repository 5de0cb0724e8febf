// Stand-in for XNA 3.1: Viewport, the screen rectangle and depth range, and Project (world -> pixels).
namespace Microsoft.Xna.Framework.Graphics
{
    public struct Viewport
    {
        private float maxDepth;
        private bool maxDepthSet;

        internal int X { get; set; }
        internal int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        internal float MinDepth { get; set; }

        // 1 until set (a struct's fields start at 0)
        internal float MaxDepth
        {
            get { return maxDepthSet ? maxDepth : 1f; }
            set
            {
                maxDepth = value;
                maxDepthSet = true;
            }
        }

        // source * world * view * projection, divided by w; x from [-1,1] to [X, X+Width],
        // y flipped (+1 at the top) to [Y, Y+Height], z to [MinDepth, MaxDepth]
        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Matrix m = world * view * projection;
            Vector3 v = Vector3.Transform(source, m);
            float w = source.X * m.M14 + source.Y * m.M24 + source.Z * m.M34 + m.M44;
            v = v / w;
            return new Vector3(
                X + (v.X + 1f) * 0.5f * Width,
                Y + (1f - v.Y) * 0.5f * Height,
                MinDepth + v.Z * (MaxDepth - MinDepth));
        }
    }
}
