// Stand-in for XNA 3.1: the reader handed to a ContentTypeReader<T>, a BinaryReader over the asset file.
using System.IO;

namespace Microsoft.Xna.Framework.Content
{
    public sealed class ContentReader : BinaryReader
    {
        internal ContentReader(ContentManager contentManager, Stream input)
            : base(input)
        {
            ContentManager = contentManager;
        }

        public ContentManager ContentManager { get; private set; }
    }
}
