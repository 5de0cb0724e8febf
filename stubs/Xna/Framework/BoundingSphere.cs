// Stand-in for XNA 3.1: BoundingSphere, stores Center (public) and Radius (fields).
namespace Microsoft.Xna.Framework
{
    public struct BoundingSphere
    {
        public Vector3 Center;
        internal float Radius;

        internal BoundingSphere(Vector3 center, float radius)
        {
            Center = center;
            Radius = radius;
        }
    }
}
