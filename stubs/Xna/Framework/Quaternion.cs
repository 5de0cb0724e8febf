// Stand-in for XNA 3.1: Quaternion, only built from an axis and angle (consumed by Vector3.Transform).
using System;

namespace Microsoft.Xna.Framework
{
    public struct Quaternion
    {
        internal float X;
        internal float Y;
        internal float Z;
        internal float W;

        // axis is taken as unit length; rotation is right-handed (counterclockwise looking down the axis)
        public static Quaternion CreateFromAxisAngle(Vector3 axis, float angle)
        {
            float s = (float)Math.Sin(angle * 0.5f);
            Quaternion q;
            q.X = axis.X * s;
            q.Y = axis.Y * s;
            q.Z = axis.Z * s;
            q.W = (float)Math.Cos(angle * 0.5f);
            return q;
        }
    }
}
