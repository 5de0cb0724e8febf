// Stand-in for XNA 3.1: thrown when an asset cannot be loaded (e.g. its file is missing).
using System;

namespace Microsoft.Xna.Framework.Content
{
    internal class ContentLoadException : Exception
    {
        public ContentLoadException(string message)
            : base(message)
        {
        }
    }
}
