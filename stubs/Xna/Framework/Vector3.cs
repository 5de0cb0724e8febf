// Stand-in for XNA 3.1: Vector3 (public float fields X, Y, Z; row vector: Transform computes v * M).
using System;

namespace Microsoft.Xna.Framework
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 UnitX
        {
            get { return new Vector3(1f, 0f, 0f); }
        }

        public static Vector3 UnitZ
        {
            get { return new Vector3(0f, 0f, 1f); }
        }

        public static Vector3 Up
        {
            get { return new Vector3(0f, 1f, 0f); }
        }

        public static Vector3 Down
        {
            get { return new Vector3(0f, -1f, 0f); }
        }

        public static Vector3 Lerp(Vector3 value1, Vector3 value2, float amount)
        {
            return new Vector3(
                value1.X + (value2.X - value1.X) * amount,
                value1.Y + (value2.Y - value1.Y) * amount,
                value1.Z + (value2.Z - value1.Z) * amount);
        }

        public static Vector3 Normalize(Vector3 value)
        {
            float length = (float)Math.Sqrt(value.X * value.X + value.Y * value.Y + value.Z * value.Z);
            return new Vector3(value.X / length, value.Y / length, value.Z / length);
        }

        public static float Distance(Vector3 value1, Vector3 value2)
        {
            float dx = value1.X - value2.X;
            float dy = value1.Y - value2.Y;
            float dz = value1.Z - value2.Z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        // position * matrix, with w = 1 (translation applies; no divide by w)
        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(
                position.X * matrix.M11 + position.Y * matrix.M21 + position.Z * matrix.M31 + matrix.M41,
                position.X * matrix.M12 + position.Y * matrix.M22 + position.Z * matrix.M32 + matrix.M42,
                position.X * matrix.M13 + position.Y * matrix.M23 + position.Z * matrix.M33 + matrix.M43);
        }

        // normal * matrix, with w = 0 (no translation)
        public static Vector3 TransformNormal(Vector3 normal, Matrix matrix)
        {
            return new Vector3(
                normal.X * matrix.M11 + normal.Y * matrix.M21 + normal.Z * matrix.M31,
                normal.X * matrix.M12 + normal.Y * matrix.M22 + normal.Z * matrix.M32,
                normal.X * matrix.M13 + normal.Y * matrix.M23 + normal.Z * matrix.M33);
        }

        // q * v * conjugate(q), written as v + w*t + q.xyz x t with t = 2 (q.xyz x v)
        public static Vector3 Transform(Vector3 value, Quaternion rotation)
        {
            float tx = 2f * (rotation.Y * value.Z - rotation.Z * value.Y);
            float ty = 2f * (rotation.Z * value.X - rotation.X * value.Z);
            float tz = 2f * (rotation.X * value.Y - rotation.Y * value.X);
            return new Vector3(
                value.X + rotation.W * tx + (rotation.Y * tz - rotation.Z * ty),
                value.Y + rotation.W * ty + (rotation.Z * tx - rotation.X * tz),
                value.Z + rotation.W * tz + (rotation.X * ty - rotation.Y * tx));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator *(Vector3 a, float s)
        {
            return new Vector3(a.X * s, a.Y * s, a.Z * s);
        }

        public static Vector3 operator /(Vector3 a, float s)
        {
            return new Vector3(a.X / s, a.Y / s, a.Z / s);
        }
    }
}
