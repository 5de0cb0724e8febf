// Stand-in for XNA 3.1: the built-in lit/textured effect. Its settings are kept; nothing is drawn.
namespace Microsoft.Xna.Framework.Graphics
{
    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
        {
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Vector3 AmbientLightColor { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public bool PreferPerPixelLighting { get; set; }
        public bool TextureEnabled { get; set; }
        public bool VertexColorEnabled { get; set; }

        public void EnableDefaultLighting()
        {
        }
    }
}
