// Stand-in for XNA 3.1: PacketWriter and PacketReader, a binary writer and reader over a memory buffer.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream())
        {
        }

        /// <summary>The bytes written so far; the writer starts empty again.</summary>
        internal byte[] TakeBytes()
        {
            Flush();
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] bytes = stream.ToArray();
            stream.SetLength(0);
            return bytes;
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader() : base(new MemoryStream())
        {
        }

        internal void Load(byte[] packet)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(packet, 0, packet.Length);
            stream.Position = 0;
        }
    }
}
