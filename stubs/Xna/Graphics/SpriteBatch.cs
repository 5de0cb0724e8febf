// Stand-in for XNA 3.1: sprite drawing. Nothing is drawn; each Draw reports the texture's content name and
// each DrawString its text to the trace (StandIn).
namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
        }

        /// <summary>
        /// Begin and End keep no state, so a Draw outside a Begin/End pair is accepted here; XNA
        /// throws InvalidOperationException.
        /// </summary>
        public void Begin()
        {
        }

        public void Begin(SpriteBlendMode blendMode)
        {
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
        }

        public void End()
        {
        }

        public void Dispose()
        {
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            // A null texture fails here with a NullReferenceException when Name is read, not with
            // XNA's ArgumentNullException.
            StandIn.DrawnTexture(texture.Name);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            StandIn.DrawnTexture(texture.Name);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            StandIn.DrawnTexture(texture.Name);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            StandIn.DrawnTexture(texture.Name);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            StandIn.DrawnTexture(texture.Name);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            StandIn.DrawnTexture(texture.Name);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            StandIn.DrawnTexture(texture.Name);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            StandIn.DrawnString(text);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            StandIn.DrawnString(text);
        }
    }
}
