/*
 * Applies full-screen post-processing to each finished frame, then hands the result to the rest of
 * the renderer. The back buffer is resolved into a texture and run through a tone-curve,
 * radial-blur or in-water pass into a full-size target. Bright parts of that image are extracted
 * into a half-size target, blurred horizontally and vertically, and combined with the tone-mapped
 * image. A multiply overlay goes on top, and in multi-window mode a grid of tiles from a 60-frame
 * history is also drawn. Much of the flow is driven by static state on stg, and LoadContent must
 * run before Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{
    public class BloomComponent : DrawableGameComponent
    {
        // スプライトバッチ
        private SpriteBatch spriteBatch;

        //シェーダ
        private Microsoft.Xna.Framework.Graphics.Effect bloomExtractEffect;
        private Microsoft.Xna.Framework.Graphics.Effect bloomCombineEffect;
        private Microsoft.Xna.Framework.Graphics.Effect gaussianBlurEffect;
        private Microsoft.Xna.Framework.Graphics.Effect toneCurveEffect;

        /// <summary>
        /// Holds a copy of the back buffer, resolved twice per frame: first the raw scene, then the
        /// fully composed frame that is copied to the main render target.
        /// </summary>
        private ResolveTexture2D resolveTarget;
        Texture2D resolveTarget2;

        /// <summary>
        /// Full-size output of the tone-curve pass; it is both the source for bloom extraction and
        /// the base image bound to texture slot 1 for the combine pass.
        /// </summary>
        private RenderTarget2D basetarget;
        /// <summary>
        /// The two half-size targets ping-pong: extraction writes renderTarget1, the horizontal
        /// blur goes 1 to 2, and the vertical blur goes 2 back to 1.
        /// </summary>
        private RenderTarget2D renderTarget1;
        private RenderTarget2D renderTarget2;

        /// <summary>
        /// Ring buffer of 60 frame snapshots, indexed by stg.nowrendertarget, which advances by one
        /// slot per multi-window frame and wraps at 60; it is static, so all instances share it.
        /// </summary>
        public static RenderTarget2D[] renderTarget3 = new RenderTarget2D[60];
        /* 全体登録シェーダ変数 */

        Vector2[] rndpos = new Vector2[60];
        Vector2[] rndpos2 = new Vector2[60];
        EffectParameter weightsParameter;
        EffectParameter offsetsParameter;
        /// <summary>
        /// The blur setup writes entries 0 through 2*(sampleCount/2), so the shader's sample count
        /// must keep that index within these 18 slots.
        /// </summary>
        float[] sampleWeights = new float[18];
        Vector2[] sampleOffsets = new Vector2[18];

        /// <summary>
        /// The order of these values matters: a pass's effect is applied only while ShowBuffer is
        /// at or past that pass. With PreBloom, for example, the tone curve and extraction run but
        /// the blur and combine steps become plain copies.
        /// </summary>
        public enum IntermediateBuffer
        {
                       
            ToneCurve,

            PreBloom,

            BlurredHorizontally,
            
            BlurredBothWays,
            
            FinalResult,
        }

        /// <summary>
        /// Draw overwrites this object's fields from the stg globals every frame. Because it starts
        /// as PresetSettings[0], those writes also change that shared preset object.
        /// </summary>
        public BloomSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }
        public IntermediateBuffer ShowBuffer
        {
            get { return showBuffer; }
            set { showBuffer = value; }
        }
        /* bloom 設定・中間データ */
        int[] rndmulti = new int[25];

        BloomSettings settings = BloomSettings.PresetSettings[0];

        IntermediateBuffer showBuffer = IntermediateBuffer.FinalResult;

        public BloomComponent(Game game)
            : base(game)
        {
            if (game == null)
                throw new ArgumentNullException("game");
        }
        /// <summary>
        /// Every target is sized from the back buffer as it is at load time and uses stg.mst as its
        /// multisample type.
        /// </summary>
        protected override void LoadContent()
        {

            spriteBatch = new SpriteBatch(GraphicsDevice);

            // シェーダの読み込みと初期化
            
            bloomExtractEffect      = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Effect>("Effects/BloomExtract");
            bloomCombineEffect      = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Effect>("Effects/BloomCombine");
            gaussianBlurEffect      = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Effect>("Effects/GaussianBlur");
            toneCurveEffect = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Effect>("Effects/ToneCurve");
            // 描画ターゲットを作成(表示用&ポストエフェクト用の2種類)
            PresentationParameters pp = GraphicsDevice.PresentationParameters;

            int width = pp.BackBufferWidth;
            int height = pp.BackBufferHeight;

            SurfaceFormat format = pp.BackBufferFormat;

            // Matches the back buffer's width, height and format so the whole frame can be
            // resolved into it.
            resolveTarget = new ResolveTexture2D(GraphicsDevice, width, height, 1, format);

            resolveTarget2 = new Texture2D(GraphicsDevice,width, height);
            basetarget = new RenderTarget2D(GraphicsDevice, width, height, 1, format, stg.mst, 0);

            // Create two rendertargets for the bloom processing. These are half the
            // size of the backbuffer, in order to minimize fillrate costs. Reducing
            // the resolution in this way doesn't hurt quality, because we are going
            // to be blurring the bloom images anyway.
            width /= 2;
            height /= 2;

            renderTarget1 = new RenderTarget2D(GraphicsDevice, width, height, 1, format, stg.mst, 0);
            renderTarget2 = new RenderTarget2D(GraphicsDevice, width, height, 1, format, stg.mst, 0);


            // サブ画面用レンダーターゲット作成
            for (int a = 0; a < 60; a++)
            {
                // The snapshot size equals the tile size used in rndpos, so each snapshot is drawn
                // without scaling.
                renderTarget3[a] = new RenderTarget2D(GraphicsDevice, 256, 144, 1, format, stg.mst, 0);
            }

            // サブ画面用表示座標セット
            int x = 0, y = -1;
            // The row advances every fifth index, so the 60 entries form 12 rows of 5 tiles.
            for (int a = 0; a < 60; a++)
            {
                if (a % 5 == 0) y++;
                x = a % 5;
                rndpos[a].X = x * 256;
                rndpos[a].Y = y * 144;
            }
            // サブ画面用乱数設定
            for (int a = 0; a < 25; a++)
            {
                rndmulti[a] = a;
            }
        }

        protected override void UnloadContent()
        {
            resolveTarget.Dispose();
            resolveTarget2.Dispose();
            basetarget.Dispose();
            renderTarget1.Dispose();
            renderTarget2.Dispose();
            for (int a = 0; a < 60; a++) renderTarget3[a].Dispose();
            spriteBatch.Dispose();
        }
        /// <summary>
        /// Does nothing outside the listed game modes. When stg.NVS is set, post-processing is
        /// skipped and only the resolved scene is copied to the main target.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // ブルーム設定を反映
            if (stg.gamemode == stg.GAMEMODE.INGAME || stg.gamemode == stg.GAMEMODE.PRETITLE || stg.gamemode == stg.GAMEMODE.TITLE || stg.gamemode == stg.GAMEMODE.OPTION || stg.gamemode == stg.GAMEMODE.RANKING || stg.gamemode == stg.GAMEMODE.GALLERY || stg.gamemode == stg.GAMEMODE.GAMEOVER || stg.gamemode== stg.GAMEMODE.CREDIT || stg.gamemode == stg.GAMEMODE.HOWTOPLAY)
            {
                Settings.BloomThreshold = stg.gBloomThreshold;

                Settings.BlurAmount = stg.gBlurAmount;
                Settings.BloomIntensity = stg.gBloomIntensity;
                Settings.BaseIntensity = stg.gBaseIntensity;
                Settings.BloomSaturation = stg.gBloomSaturation;
                Settings.BaseSaturation = stg.gBaseSaturation;
                GraphicsDevice.ResolveBackBuffer(resolveTarget);

                if (!stg.NVS)//NVS OFF
                {
                    // The counter is scaled by a tenth, so a gamecnt of 25 sets cnt to 2.5; the
                    // distortion map is bound only once gamecnt exceeds 10.
                    toneCurveEffect.Parameters["cnt"].SetValue(stg.gamecnt / 10.0f);
                    toneCurveEffect.Parameters["toneMap"].SetValue(stg.rendertone.GetTexture());
                    if (stg.gamecnt > 10) toneCurveEffect.Parameters["distortionMap"].SetValue(stg.distortiontarget.GetTexture());

                    // The technique is chosen in priority order: quake blur, then the blurcnt
                    // transition, then in-water, otherwise BloomExtract. A camerafx of 0 disables
                    // both blur cases.
                    if (stg.camera.quakecnt > 0 && stg.saveData.camerafx > 0)
                    {
                        // Blur strength scales with the quake counter; with quakecnt 10 and
                        // blurpower 1 it is 7.
                        toneCurveEffect.Parameters["BlurPower"].SetValue(stg.camera.quakecnt * 0.7f * stg.camera.blurpower);
                        toneCurveEffect.Parameters["blurx"].SetValue(stg.camera.blurx);
                        toneCurveEffect.Parameters["blury"].SetValue(stg.camera.blury);

                        // The heavier RadialBlur is used only outside multi-window mode and before
                        // wave 51; a blurpower of 0 then overrides the choice back to
                        // BloomExtract.
                        if (!stg.multiwindowmode && stg.gsys.wave < 51) toneCurveEffect.CurrentTechnique = toneCurveEffect.Techniques["RadialBlur"];
                        else toneCurveEffect.CurrentTechnique = toneCurveEffect.Techniques["RadialBlurLight"];
                        if (stg.camera.blurpower == 0) toneCurveEffect.CurrentTechnique = toneCurveEffect.Techniques["BloomExtract"];
                    }
                    else if (stg.camera.blurcnt > 0 && stg.saveData.camerafx > 0) //並行世界へ
                    {
                        // Strength grows as blurcnt counts down: at 120 it is 0, and at 60 with
                        // blurpower 1 it is 60.
                        toneCurveEffect.Parameters["BlurPower"].SetValue((120 - stg.camera.blurcnt) * stg.camera.blurpower);
                        toneCurveEffect.Parameters["blurx"].SetValue(stg.camera.blurx);
                        toneCurveEffect.Parameters["blury"].SetValue(stg.camera.blury);
                        if (!stg.multiwindowmode) toneCurveEffect.CurrentTechnique = toneCurveEffect.Techniques["RadialBlur"];
                        else  toneCurveEffect.CurrentTechnique = toneCurveEffect.Techniques["RadialBlurLight"];
                    }
                    else if (stg.camera.Isinwater) {
                        toneCurveEffect.CurrentTechnique = toneCurveEffect.Techniques["InWater"];
                    }
                    else
                    {
                        toneCurveEffect.CurrentTechnique = toneCurveEffect.Techniques["BloomExtract"];
                    }

                    //トーンマップの描画
                    DrawFullscreenQuad(resolveTarget, basetarget, toneCurveEffect, IntermediateBuffer.ToneCurve);

                    // BloomExtract
                    bloomExtractEffect.Parameters["BloomThreshold"].SetValue(Settings.BloomThreshold);
                    // Drawing the full-size texture as a quad at the target's size is what scales
                    // the image down to half resolution.
                    DrawFullscreenQuad(
                        basetarget.GetTexture(), renderTarget1,
                        bloomExtractEffect,
                        IntermediateBuffer.PreBloom);

                    // GaussianBlur Horizontal
                    SetBlurEffectParameters(1.0f / renderTarget1.Width, 0);
                    // The texel step is 1/width of the half-size target, so the offsets are
                    // measured in that target's texels.
                    DrawFullscreenQuad(
                        renderTarget1.GetTexture(), renderTarget2,
                        gaussianBlurEffect,
                        IntermediateBuffer.BlurredHorizontally);


                    // GaussianBlur Vertical
                    SetBlurEffectParameters(0, 1.0f / renderTarget1.Height);

                    // renderTarget1's height can be used for this step because both half-size
                    // targets have the same dimensions.
                    DrawFullscreenQuad(
                        renderTarget2.GetTexture(), renderTarget1,
                        gaussianBlurEffect,
                        IntermediateBuffer.BlurredBothWays);

                    // BloomCombine -> ポストプロセス用レンダーターゲット
                    if (stg.drawonbackbuffer)
                    {
                        // Chooses where the combined image goes; each DrawFullscreenQuad call
                        // below restores this same choice when it finishes.
                        GraphicsDevice.SetRenderTarget(0, null);
                    }                                          
                    else GraphicsDevice.SetRenderTarget(0, stg.mainrendertarget);


                    // Apply the intensity settings, then combine the scene with bloom.
                    EffectParameterCollection parameters = bloomCombineEffect.Parameters;

                    parameters["BloomIntensity"].SetValue(Settings.BloomIntensity);
                    parameters["BaseIntensity"].SetValue(Settings.BaseIntensity);
                    parameters["BloomSaturation"].SetValue(Settings.BloomSaturation);
                    parameters["BaseSaturation"].SetValue(Settings.BaseSaturation);

                    // The combine shader reads the bloom from the sprite texture in slot 0 and the
                    // tone-mapped base image from slot 1.
                    GraphicsDevice.Textures[1] = basetarget.GetTexture();
                    Viewport viewport = GraphicsDevice.Viewport;

                    // マルチウィンドウモードではサブ画面用ターゲットにも描画
                    if(stg.multiwindowmode) DrawFullscreenQuad(renderTarget1.GetTexture(), renderTarget3[stg.nowrendertarget], bloomCombineEffect,IntermediateBuffer.FinalResult);
                    // Draws into whatever target is current, which is the one chosen above,
                    // because the multi-window call before it restores that target on exit.
                    DrawFullscreenQuad(renderTarget1.GetTexture(),viewport.Width, viewport.Height,bloomCombineEffect,IntermediateBuffer.FinalResult);

                    // Publishes the finished snapshot for tiling, then advances the ring index, so
                    // nowrendertarget - 1 is now the newest frame.
                    if (stg.multiwindowmode)
                    {
                        // ポストエフェクト描画済みのサブ画面用テクスチャをセット
                     stg.txd[stg.nowrendertarget] = renderTarget3[stg.nowrendertarget].GetTexture();
                     stg.nowrendertarget++;
                     if (stg.nowrendertarget >= 60) stg.nowrendertarget = 0;
                    }

                    //画面下の        (表示されるあとがき)等を描画

                    // Immediate applies the sprite states at Begin, so the multiply blend set below
                    // holds for the draw.
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

                    // Sets a multiply blend: the result is source times destination plus zero, so
                    // white texels of posttex leave the frame unchanged and darker texels darken
                    // it.
                    GraphicsDevice.RenderState.AlphaBlendOperation = BlendFunction.Add;
                    GraphicsDevice.RenderState.SourceBlend = Blend.DestinationColor;
                    GraphicsDevice.RenderState.DestinationBlend = Blend.Zero;

                    spriteBatch.Draw(stg.posttex, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(1f, 1f, 1f, 1f));

                    spriteBatch.End();

                    if (stg.multiwindowmode)
                    {
                    // サブ画面用テクスチャを描画

                    spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);

                        // 順番を元に戻す処理
                        int a = 0, b = stg.nowrendertarget - 1;
                        // Walks the ring backwards from the newest snapshot, wrapping from -1 to
                        // 59.
                        for (; a < 60; a++)
                        {
                            if (b < 0) b = 59;
                            rndpos2[a] = rndpos[b--];
                        }

                        // ランダム位置指定もしくは移動しない場合の処理
                        if (stg.saveData.multirandom != 0 && (stg.gamecnt % stg.saveData.multirandom) == 0) randomize();
                        // bb steps back through the history in strides of about 2.4 frames. Tile 0
                        // is the newest frame, tile 10 is 24 frames older and tile 24 is 58 older,
                        // so 25 tiles span most of the ring.
                        if (stg.gamecnt > 1)
                        {
                            for (int aa = 0; aa < 25; aa++)
                            {
                                int bb = stg.nowrendertarget - (int)(aa * 2.4f) - 1;
                                if (bb >= 60) bb -= 60;
                                if (bb < 0) bb += 60;
                                // With random placement, tiles go to the grid cells named by
                                // rndmulti; otherwise tile aa sits in cell aa. In both cases only
                                // the first 25 cells, the top five rows, are used.
                                if (stg.saveData.multirandom != 0) spriteBatch.Draw(stg.txd[bb], new Rectangle((int)(rndpos[rndmulti[aa]].X), (int)(rndpos[rndmulti[aa]].Y), 256, 144), new Color(1f, 1f, 1f, 1f));
                                else spriteBatch.Draw(stg.txd[bb], new Rectangle((int)(rndpos[aa].X), (int)(rndpos[aa].Y), 256, 144), new Color(1f, 1f, 1f, 1f));
                            }
                        }

                    spriteBatch.End();
                    }

                    // Captures the composed frame, including the overlay and tiles, so the final
                    // copy below shows it.
                    GraphicsDevice.ResolveBackBuffer(resolveTarget);
                }
                // 最終結果(ゲーム画面)描画

                GraphicsDevice.SetRenderTarget(0, stg.mainrendertarget);

                spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);

                spriteBatch.Draw(resolveTarget, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), Color.White);

                spriteBatch.End();
            }
        }
        /// <summary>
        /// Stores a texture in the current ring slot without advancing the index.
        /// </summary>
        private void setrend(Texture2D tex)
        {
            stg.txd[stg.nowrendertarget] = tex;
           
        }
        /// <summary>
        /// Leaves the device on the back buffer or stg.mainrendertarget, as stg.drawonbackbuffer
        /// selects, rather than on the target just drawn.
        /// </summary>
        private void DrawFullscreenQuad(Texture2D texture,RenderTarget2D renderTarget, Microsoft.Xna.Framework.Graphics.Effect effect,IntermediateBuffer currentBuffer)
        {
            GraphicsDevice.SetRenderTarget(0, renderTarget);

            DrawFullscreenQuad(texture, renderTarget.Width, renderTarget.Height, effect, currentBuffer);
            if (stg.drawonbackbuffer)
            {
                GraphicsDevice.SetRenderTarget(0, null);
            }
            else GraphicsDevice.SetRenderTarget(0, stg.mainrendertarget);
 
        }
        /// <summary>
        /// In Deferred mode the sprite is submitted at spriteBatch.End. The effect pass therefore
        /// stays open until after End, so its shader replaces the sprite shader; when the stage is
        /// past ShowBuffer, the draw is a plain copy.
        /// </summary>
        void DrawFullscreenQuad(Texture2D texture, int width, int height, Microsoft.Xna.Framework.Graphics.Effect effect, IntermediateBuffer currentBuffer)
        {
            spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);

            if (showBuffer >= currentBuffer)
            {
                effect.Begin();
                effect.CurrentTechnique.Passes[0].Begin();
            }

            spriteBatch.Draw(texture, new Rectangle(0, 0, width, height), Color.White);

            spriteBatch.End();

            if (showBuffer >= currentBuffer)
            {
                effect.CurrentTechnique.Passes[0].End();
                effect.End();
            }
        }
        /// <summary>
        /// Builds a symmetric kernel: one centre tap plus sampleCount/2 pairs at matching positive
        /// and negative offsets along (dx, dy).
        /// </summary>
        void SetBlurEffectParameters(float dx, float dy)
        {
            weightsParameter = gaussianBlurEffect.Parameters["SampleWeights"];
            offsetsParameter = gaussianBlurEffect.Parameters["SampleOffsets"];

            // Look up how many samples our gaussian blur effect supports.
            int sampleCount = weightsParameter.Elements.Count;

            // The first sample always has a zero offset.
            sampleWeights[0] = ComputeGaussian(0);
            sampleOffsets[0] = new Vector2(0);

            // Maintain a sum of all the weighting values.
            float totalWeights = sampleWeights[0];

            // Add pairs of additional sample taps, positioned along a line in both directions.
            for (int i = 0; i < sampleCount / 2; i++)
            {
                // Store weights for the positive and negative taps.
                float weight = ComputeGaussian(i + 1);

                sampleWeights[i * 2 + 1] = weight;
                sampleWeights[i * 2 + 2] = weight;

                totalWeights += weight * 2;

                // To get the maximum amount of blurring from a limited number of
                // pixel shader samples, we take advantage of the bilinear filtering
                // hardware inside the texture fetch unit. If we position our texture
                // coordinates exactly halfway between two texels, the filtering unit
                // will average them for us, giving two samples for the price of one.
                // This allows us to step in units of two texels per sample, rather
                // than just one at a time. The 1.5 offset kicks things off by
                // positioning us nicely in between two texels.
                float sampleOffset = i * 2 + 1.5f;

                // The first pair sits 1.5 texels out, the next 3.5, and so on.
                Vector2 delta = new Vector2(dx, dy) * sampleOffset;

                sampleOffsets[i * 2 + 1] = delta;
                sampleOffsets[i * 2 + 2] = -delta;
            }

            // Normalize the list of sample weightings, so they sum to one.
            for (int i = 0; i < sampleWeights.Length; i++)
            {
                sampleWeights[i] /= totalWeights;
            }

            // Tell the effect about our new filter settings.
            weightsParameter.SetValue(sampleWeights);

            offsetsParameter.SetValue(sampleOffsets);
        }


        /// <summary>
        /// BlurAmount acts as the spread. The leading factor is the same for every tap, so after
        /// normalization only the exponential shapes the weights.
        /// </summary>
        float ComputeGaussian(float n)
        {
            float theta = Settings.BlurAmount;

            return (float)((1.0 / Math.Sqrt(2 * Math.PI * theta)) *
                           Math.Exp(-(n * n) / (2 * theta * theta)));
        }
        /// <summary>
        /// Twenty swaps of two distinct indices keep rndmulti a permutation of 0..24, so no grid
        /// cell is used twice.
        /// </summary>
        private void randomize()
        {
            int a, b, c;
            for (int aa = 0; aa < 20; aa++)
            {
                b = stg.rnd.Next(25);
                do a = stg.rnd.Next(25); while (a == b);
                c = rndmulti[a];
                rndmulti[a] = rndmulti[b];
                rndmulti[b] = c;
            }
        }
    }
}
