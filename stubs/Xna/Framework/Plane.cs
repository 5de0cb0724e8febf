// Stand-in for XNA 3.1: Plane (Normal . p + D = 0), public fields; consumed by Matrix.CreateReflection.
namespace Microsoft.Xna.Framework
{
    public struct Plane
    {
        public Vector3 Normal;
        public float D;
    }
}
