// Stand-in for XNA 3.1: the device's vertex streams (SetSource does nothing).
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexStream
    {
        internal VertexStream()
        {
        }

        /// <summary>
        /// Binds nothing here, unlike XNA, where it sets the buffer and stride that later draws
        /// read.
        /// </summary>
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
        }
    }

    /// <summary>Vertex streams by index, created on first use.</summary>
    public class VertexStreamCollection
    {
        readonly Dictionary<int, VertexStream> streams = new Dictionary<int, VertexStream>();

        internal VertexStreamCollection()
        {
        }

        public VertexStream this[int index]
        {
            get
            {
                VertexStream stream;
                if (!streams.TryGetValue(index, out stream))
                {
                    stream = new VertexStream();
                    streams[index] = stream;
                }
                return stream;
            }
        }
    }
}
