/*
 * Blurs the texture in Texture with a two-pass Gaussian filter on the GPU: first along x into
 * BlurXTarget, then along y into BlurXYTarget, which holds the result. Set Effect and
 * DepthStencilBuffer, then call Initialize with the target size, then ComputeWeight and
 * SendParameter. After that, Filtering can run each time a blur is needed. The weights, the
 * per-axis texel offsets and the map size live in fields and reach the shader only through
 * SendParameter, so changing any of them needs another SendParameter call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace _3DSTG
{
    class GaussianFilter
    {
        /// <summary>
        /// Length of the Weights array sent to the shader; ComputeWeight fills it for the sample
        /// distances 1, 3, 5 and 7.
        /// </summary>
        public const int NUM_WEIGHT = 4;

        // フィルタへの入力テクスチャ
        private Texture2D texture;

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        // 計算に使用するレンダリングターゲットテクスチャ1
        private RenderTarget2D blurXTarget;

        public RenderTarget2D BlurXTarget
        {
            get { return blurXTarget; }
            set { blurXTarget = value; }
        }

        // 計算に使用するレンダリングターゲットテクスチャ2
        private RenderTarget2D blurXYTarget;

        public RenderTarget2D BlurXYTarget
        {
            get { return blurXYTarget; }
            set { blurXYTarget = value; }
        }

        // レンダリングターゲットへのDepth書き込み要求を拒否するために必要
        private DepthStencilBuffer depthStencilBuffer;
        /// <summary>
        /// Filtering binds this in place of the device's depth buffer for both passes and then
        /// restores the old one; XNA requires it to be at least as large as the render targets.
        /// </summary>
        public DepthStencilBuffer DepthStencilBuffer
        {
            get { return depthStencilBuffer; }
            set { depthStencilBuffer = value; }
        }

        // ガウシアンフィルタエフェクトファイル
        private Effect effect;

        public Effect Effect
        {
            get { return effect; }
            set { effect = value; }
        }

        // テクスチャの幅と高さ
        private int mapWidth = 1024;
        private int mapHeight = 1024;

        public int MapWidth
        {
            get { return mapWidth; }
            set { mapWidth = value; }
        }
        public int MapHeight
        {
            get { return mapHeight; }
            set { mapHeight = value; }
        }

        private float[] weights; // ウェイトテーブル
        private Vector2 offsetX; // X方向の一テクセルオフセット
        private Vector2 offsetY; // Y方向の一テクセルオフセット

        public Vector2 OffsetX
        {
            get { return offsetX; }
            set { offsetX = value; }
        }
        public Vector2 OffsetY
        {
            get { return offsetY; }
            set { offsetY = value; }
        }

        private VertexDeclaration vertexDecl;
        private VertexBuffer vertexBuffer;

        /// <summary>
        /// The offsets here come from the 1024 defaults (8/1024 = 0.0078125); Initialize rebuilds
        /// them from the real size. The weights stay all zero until ComputeWeight runs.
        /// </summary>
        public GaussianFilter()
        {
            weights = new float[NUM_WEIGHT];
            offsetX = new Vector2(8.0f / mapWidth, 0.0f / mapHeight);
            offsetY = new Vector2(0.0f / mapWidth, 8.0f / mapHeight);
        }

        // ガウス関数を用いて、ウェイトテーブルを計算する
        // dispersion : 分散
        public void ComputeWeight(double dispertion)
        {
            // Gaussian weights at the odd distances pos = 1, 3, 5, 7, normalized so that both
            // sides together sum to 1. For example, dispersion 1 gives exp(-0.5) ≈ 0.607 and
            // exp(-4.5) ≈ 0.011, with the last two near 0. The dispersion must be positive: at 0
            // each exponent is -infinity, the total is 0 and every weight becomes NaN.
            float total = 0;
            int i;

            for (i = 0; i < NUM_WEIGHT; i++)
            {
                double pos = 1.0 + 2.0 * i;
                weights[i] = (float)System.Math.Exp(-0.5 * (pos * pos) / dispertion);
                // Counted twice because each weight applies to one sample on each side of the
                // centre.
                total += 2.0f * weights[i];

            }

            // 規格化
            float invTotal = 1.0f / total;
            // Continuing the example, the total is about 1.235, so the weights become about 0.491
            // and 0.009.
            for (i = 0; i < NUM_WEIGHT; i++)
            {
                weights[i] *= invTotal;
            }

        }

        // シェーダ関連
        public void SendParameter()
        {
            // The string keys must match the effect's parameter names; ComputeWeight has to run
            // first or the shader gets zero weights.
            effect.Parameters["OffsetX"].SetValue(offsetX);
            effect.Parameters["OffsetY"].SetValue(offsetY);
            effect.Parameters["MapWidth"].SetValue(mapWidth);
            effect.Parameters["MapHeight"].SetValue(mapHeight);
            effect.Parameters["Weights"].SetValue(weights);
        }

        private DrawDelegate drawDelegate;

        public DrawDelegate DrawDelegate
        {
            set { drawDelegate = value; }
        }

        private void InitVertex(GraphicsDevice graphicsDevice)
        {

            // 4つの頂点を作成します。
            vertexDecl = new VertexDeclaration(graphicsDevice, VertexPositionTexture.VertexElements);
            VertexPositionTexture[] v = new VertexPositionTexture[4];
            // Corners at ±1 with texture coordinates 0 to 1, where v = 0 goes with y = +1, so the
            // top of the image maps to the top of the quad.
            v[0] = new VertexPositionTexture(new Vector3(-1.0f, 1.0f, 0.0f), new Vector2(0, 0));
            v[1] = new VertexPositionTexture(new Vector3(1.0f, 1.0f, 0.0f), new Vector2(1, 0));
            v[2] = new VertexPositionTexture(new Vector3(-1.0f, -1.0f, 0.0f), new Vector2(0, 1));
            v[3] = new VertexPositionTexture(new Vector3(1.0f, -1.0f, 0.0f), new Vector2(1, 1));
            vertexBuffer = new VertexBuffer(graphicsDevice,
            VertexPositionTexture.SizeInBytes * v.Length, BufferUsage.None);
            vertexBuffer.SetData<VertexPositionTexture>(v);

        }


        // 初期化
        public void Initialize(GraphicsDevice graphicsDevice, int width, int height)
        {
            // Offsets move 8 texels along one axis. At width 1024 that is 8/1024 = 0.0078125 in
            // texture coordinates.
            mapWidth = width;
            mapHeight = height;
            offsetX = new Vector2(8.0f / mapWidth, 0.0f / mapHeight);
            offsetY = new Vector2(0.0f / mapWidth, 8.0f / mapHeight);

            // ブラー変換用テクスチャを生成

            blurXTarget = new RenderTarget2D(graphicsDevice, width, height, 1, SurfaceFormat.Color);
            // Both targets match width×height, with one mip level in Color format; pass 0 writes
            // blurXTarget and pass 1 reads it.
            blurXYTarget = new RenderTarget2D(graphicsDevice, width, height, 1, SurfaceFormat.Color);

            // 頂点バッファを初期化（ブラー変換の元になる画像）
            InitVertex(graphicsDevice);

        }

        // 実際に平面を描画
        private void DrawQuad(GraphicsDevice graphicsDevice)
        {
            // A triangle strip of 4 vertices yields the 2 triangles (0,1,2) and (1,2,3), which
            // cover the quad.
            graphicsDevice.VertexDeclaration = vertexDecl;
            graphicsDevice.Vertices[0].SetSource(vertexBuffer,
                0, VertexPositionTexture.SizeInBytes);
            graphicsDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
        }

        // フィルタリング実行
        public void Filtering(GraphicsDevice graphicsDevice)
        {
            // 現在の深度ステンシルバッファを記録しておく
            DepthStencilBuffer oldDS = graphicsDevice.DepthStencilBuffer;
            graphicsDevice.DepthStencilBuffer = depthStencilBuffer;
            // The "Filtering" technique must have passes 0 and 1, for the x and y directions.
            effect.CurrentTechnique = effect.Techniques["Filtering"];

            // x方向に8テクセル分ブラー変換する。
            graphicsDevice.SetRenderTarget(0, blurXTarget);
            graphicsDevice.Clear(Color.White);
            effect.Parameters["SrcMap"].SetValue(texture);
            effect.Begin();
            effect.CurrentTechnique.Passes[0].Begin();
            DrawQuad(graphicsDevice);
            effect.CurrentTechnique.Passes[0].End();
            effect.End();

            // y方向に8テクセル分ブラー変換する。
            graphicsDevice.SetRenderTarget(0, blurXYTarget);
            graphicsDevice.Clear(Color.White);
            // Setting the next render target first resolves blurXTarget in XNA, so its contents
            // can be read here as the source.
            effect.Parameters["SrcMap"].SetValue(blurXTarget.GetTexture());
            effect.Begin();
            effect.CurrentTechnique.Passes[1].Begin();
            DrawQuad(graphicsDevice);
            effect.CurrentTechnique.Passes[1].End();
            effect.End();

            // 深度ステンシルバッファを戻しておく
            graphicsDevice.DepthStencilBuffer = oldDS;
        }
    }
}
