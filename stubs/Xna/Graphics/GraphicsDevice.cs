// Stand-in for XNA 3.1: the headless graphics device. It draws nothing; its state objects are kept so
// that the game can set them, and its viewport has the real back buffer size.
namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        readonly PresentationParameters presentationParameters = new PresentationParameters();
        readonly RenderState renderState = new RenderState();
        readonly SamplerStateCollection samplerStates = new SamplerStateCollection();
        readonly TextureCollection textures = new TextureCollection();
        readonly VertexStreamCollection vertices = new VertexStreamCollection();

        internal GraphicsDevice(int backBufferWidth, int backBufferHeight)
        {
            presentationParameters.BackBufferWidth = backBufferWidth;
            presentationParameters.BackBufferHeight = backBufferHeight;
            presentationParameters.BackBufferFormat = SurfaceFormat.Color;
            Viewport = new Viewport { X = 0, Y = 0, Width = backBufferWidth, Height = backBufferHeight, MinDepth = 0f, MaxDepth = 1f };
            DepthStencilBuffer = new DepthStencilBuffer(this, backBufferWidth, backBufferHeight, DepthFormat.Depth24Stencil8);
        }

        public DepthStencilBuffer DepthStencilBuffer { get; set; }
        public IndexBuffer Indices { get; set; }
        public PresentationParameters PresentationParameters { get { return presentationParameters; } }
        public RenderState RenderState { get { return renderState; } }
        public SamplerStateCollection SamplerStates { get { return samplerStates; } }
        public TextureCollection Textures { get { return textures; } }
        public VertexDeclaration VertexDeclaration { get; set; }
        public VertexStreamCollection Vertices { get { return vertices; } }
        public Viewport Viewport { get; set; }

        /// <summary>
        /// Clear, the three draw calls and ResolveBackBuffer have empty bodies, so nothing is
        /// written to any buffer or texture.
        /// </summary>
        public void Clear(Color color)
        {
        }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
        }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        {
        }

        public void ResolveBackBuffer(ResolveTexture2D resolveTarget)
        {
        }

        /// <summary>
        /// Both arguments are ignored, whereas XNA binds the target and resets Viewport to its
        /// size; here Viewport keeps the back buffer size.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
        }
    }
}
