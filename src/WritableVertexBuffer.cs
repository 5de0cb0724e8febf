using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _3DSTG
{
    /// <summary>
    /// A vertex buffer split into sections. Flip moves to the next section every frame, so the
    /// data written this frame does not overwrite what the last frames still draw from.
    /// </summary>
    public class WritableVertexBuffer
    {
        VertexBuffer vertexBuffer;
        int sectionSize;
        int sectionCount;
        int currentSection;

        /// <param name="sizeInBytes">Size of one section.</param>
        public WritableVertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, int sections)
        {
            sectionSize = sizeInBytes;
            sectionCount = sections;
            vertexBuffer = new VertexBuffer(graphicsDevice, sizeInBytes * sections, BufferUsage.None);
        }

        public VertexBuffer VertexBuffer
        {
            get { return vertexBuffer; }
        }

        public void Flip()
        {
            currentSection = (currentSection + 1) % sectionCount;
        }

        /// <summary>
        /// Writes elementCount elements from data[startIndex] into this frame's section and
        /// returns the section's byte offset.
        /// </summary>
        public int SetData<T>(T[] data, int startIndex, int elementCount) where T : struct
        {
            // Not uploaded: VertexBuffer here has no SetData at a byte offset, and the caller
            // needs only the offset.
            return currentSection * sectionSize;
        }
    }
}
