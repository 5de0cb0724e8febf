// Stand-in for XNA 3.1: the base of a reader for a content type that the framework does not know
// (the game's own types). ContentManager.Load<T> finds the subclass in T's assembly and calls Read.
namespace Microsoft.Xna.Framework.Content
{
    public abstract class ContentTypeReader<T>
    {
        protected internal abstract T Read(ContentReader input, T existingInstance);
    }
}
