/*
 * Describes the per-object vertex data read from vertex stream 1: a position with a scale, and a
 * rotation axis with an angle, packed as two four-float texture coordinates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{
    public struct ObjectInstanceVertex
    {
        public Vector3 Position;
        public float Scale;         // post rotation scale
        public Vector3 RotateAxis;
        public float Rotation;      // in radian

        // Vertex elements
        public static VertexElement[] VertexElements =
            new VertexElement[]
		    {
			    new VertexElement(
                1, // stream
                0, // offset
                VertexElementFormat.Vector4,
                VertexElementMethod.Default,
                VertexElementUsage.TextureCoordinate,
                1),

                new VertexElement(
                1, // stream
                16, // offset
                VertexElementFormat.Vector4,
                VertexElementMethod.Default,
                VertexElementUsage.TextureCoordinate,
                2),
            };


        // Vertex size in bytes
        public static int SizeInBytes
        {
            get
            {
                // Eight floats give 32 bytes, the stride for stream 1.
                return Marshal.SizeOf(typeof(ObjectInstanceVertex));
            }
        }
    }
}
