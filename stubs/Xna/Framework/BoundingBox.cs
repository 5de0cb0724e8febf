// Stand-in for XNA 3.1: BoundingBox, stores Min and Max (public fields).
namespace Microsoft.Xna.Framework
{
    public struct BoundingBox
    {
        public Vector3 Min;
        public Vector3 Max;
    }
}
