/*
 * Renders the game's models through named shader techniques, feeding each effect the lighting,
 * fog, shadow, reflection and animation values it reads from the static stg state, and owns a
 * 128×128 render target and depth buffer for a shadow map. Each model draw method picks a
 * technique, sets parameters, then draws, either through ModelMesh.Draw or by hand with Begin,
 * pass 0, CommitChanges and DrawIndexedPrimitives. Most of them first fill the shared transforms
 * array from the model's absolute bone matrices, and take a skinning palette when the model's Tag
 * holds XSIAnimationData. The transforms array, the bones array, worldxe and stg.SASData.Model are
 * shared, so each call overwrites what the previous one left. Initialize must run before
 * DrawModelBG, which draws through the stored device, and the ShadowMap texture has to be assigned
 * through its property before shadow-receiving draws bind it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using XSIXNARuntime;

namespace _3DSTG
{
    /// <summary>
    /// Holds the shadow-map resources plus world, view, projection and light matrices, a depth
    /// offset and filter flags that callers can read or replace through properties; the draw
    /// methods read offset, vsmFilterEnable, inverselit and shadowMap from here but take most of
    /// their light data from stg.light.
    /// </summary>
    public class ShadowMapComponent
    {
        /// <summary>
        /// Edge length in texels of the square shadow render target and its depth buffer;
        /// DrawShadowMapToScreen shows the map stretched to 256×256, twice this size.
        /// </summary>
        public const int SHADOW_MAP_SIZE = 128;

        Matrix world;
        Matrix view;
        Matrix projection;
        Matrix lightViewProjection;
        /// <summary>
        /// Built once in the constructor from the shadow light's position at that moment; only
        /// DrawModel5 binds this pair, while the other methods send stg.light.lightView and
        /// stg.light.lightProjection instead.
        /// </summary>
        Matrix lightView;
        Matrix lightProjection;
        /// <summary>
        /// Created by Initialize with two float channels per texel; it stays null until Initialize
        /// runs.
        /// </summary>
        RenderTarget2D shadowRenderTarget;
        DepthStencilBuffer shadowDepthBuffer;
        /// <summary>
        /// Bound as ShadowMap by the draw methods and shown by DrawShadowMapToScreen; only the
        /// ShadowMap setter assigns it, so it stays null until a caller stores a texture there.
        /// </summary>
        Texture2D shadowMap;
        Vector3 lightDir;
        Vector3 lightPosition;
        /// <summary>
        /// Scratch buffer for absolute bone matrices, shared by every method that copies bones and
        /// overwritten on each call; CopyAbsoluteBoneTransformsTo throws if a model has more bones
        /// than these 80 entries.
        /// </summary>
        Matrix[] transforms = new Matrix[80];
        BoundingFrustum cameraFrustum;
        bool vsmFilterEnable;
        bool inverselit;
        /// <summary>
        /// Depth bias passed to the shader as Offset; the constructor sets 0.01.
        /// </summary>
        float offset;
        float epsilon;
        /// <summary>
        /// Yaw and roll rates for enemies in rot_DrawEnemy, chosen from the wave number before each
        /// enemy type is drawn and multiplied by each enemy's cnt.
        /// </summary>
        float rotspeed1;
        float rotspeed2;

        /// <summary>
        /// Stored by Initialize; DrawModelBG draws through this device, while the enemy, player and
        /// boss methods take a device argument instead.
        /// </summary>
        public GraphicsDevice graphicsDevice;

        public Matrix World
        {
            get { return world; }
            set { world = value; }
        }

        public Matrix View
        {
            get { return view; }
            set { view = value; }
        }

        public Matrix Projection
        {
            get { return projection; }
            set { projection = value; }
        }

        public Matrix LightViewProjection
        {
            get { return lightViewProjection; }
            set { lightViewProjection = value; }
        }

        public RenderTarget2D ShadowRenderTarget
        {
            get { return shadowRenderTarget; }
        }

        public DepthStencilBuffer ShadowDepthBuffer
        {
            get { return shadowDepthBuffer; }
        }

        public Texture2D ShadowMap
        {
            get { return shadowMap; }
            set { shadowMap = value; }
        }

        public BoundingFrustum CameraFrustum
        {
            get { return cameraFrustum; }
            set { cameraFrustum = value; }
        }

        public Vector3 LightDirection
        {
            get { return lightDir; }
            set { lightDir = value; }
        }

        public float Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public float Epsilon
        {
            get { return epsilon; }
            set { epsilon = value; }
        }

        public bool VSMFilterEnable
        {
            get { return vsmFilterEnable; }
            set { vsmFilterEnable = value; }
        }

        public bool Inverselit
        {
            get { return inverselit; }
            set { inverselit = value; }
        }

        /// <summary>
        /// Skinning palette from the last XSIAnimationData processed; each method that finds
        /// animation data writes it, and DrawModel, DrawModelBG, DrawModel2, DrawModel4 and
        /// DrawBoss send it to a Bones parameter when the effect declares one.
        /// </summary>
        Matrix[] bones;
        /// <summary>
        /// Per-object world matrix shared across loop iterations and methods; the enemy, player and
        /// boss paths rebuild it before each use.
        /// </summary>
        Matrix worldxe;

        /// <summary>
        /// Sets defaults and builds the shadow light's view and projection; it reads
        /// stg.light.shlight.pos, so that light must already exist, and later moves of the light do
        /// not reach lightView. The projection has a 45° field of view, a square aspect and a depth
        /// range of 50 to 250.
        /// </summary>
        public ShadowMapComponent()
        {
            lightPosition = new Vector3(3.5f, 5, 5);
            vsmFilterEnable = true;
            offset = 0.01f;
            lightView = Matrix.CreateLookAt(stg.light.shlight.pos, Vector3.Zero, Vector3.Up);
            // The far plane of 250 equals the fixed MaxDepth that DrawModel5 sends alongside this
            // projection.
            lightProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 1.0f, 50, 250);

        }


        

        /// <summary>
        /// 影マップ用レンダーターゲットを作成
        /// </summary>
        public void Initialize(GraphicsDevice graphicsDevice,bool vsmFilterEnable)
        {
            
            // The argument replaces the true default set in the constructor.
            this.vsmFilterEnable = vsmFilterEnable;

            // 影マップ用レンダーターゲットを作成
            SurfaceFormat format = SurfaceFormat.Vector2;
            // Single mip level at SHADOW_MAP_SIZE on each side; the depth buffer below uses the
            // same size, since the device requires a depth buffer at least as large as the target
            // it is used with.
            shadowRenderTarget =
                new RenderTarget2D(graphicsDevice,
                                   SHADOW_MAP_SIZE, SHADOW_MAP_SIZE,
                                   1, format);
            shadowDepthBuffer =
                new DepthStencilBuffer(graphicsDevice,
                                       SHADOW_MAP_SIZE, SHADOW_MAP_SIZE,
                                       DepthFormat.Depth24);

            // Kept for DrawModelBG, which binds buffers and draws through this field rather than
            // through a parameter.
            this.graphicsDevice = graphicsDevice;

        }

        /// <summary>
        /// シャドウマップをSpriteBatchで表示
        /// </summary>
        public void DrawShadowMapToScreen(SpriteBatch spriteBatch)
        {
             // Opaque blending with deferred sorting; SaveState makes End restore the device
             // states Begin changed, so later 3D drawing is not left with sprite states.
             spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred,
                              SaveStateMode.SaveState);
            // Placed at (50, 450) at 256×256, a 2× magnification of the 128-texel map; Color.White
            // leaves the texels untinted.
            spriteBatch.Draw(shadowMap,
                             new Rectangle(50, 450, 256, 256),
                             Color.White);
             spriteBatch.End();
        }

       
        /// <summary>
        /// Draws a model with ModelMesh.Draw after binding transforms, shadow inputs and, for
        /// techniques other than CreateShadowMap, character lights, fog, hemisphere colors, a stage
        /// reflection map and test material values. With a skinning palette World is worldx alone
        /// and the bones go to Bones; otherwise each mesh's absolute parent-bone matrix is applied
        /// before worldx. Each effect must declare every name set here, since the parameter
        /// collection returns null for a missing name and the SetValue call on it then fails.
        /// </summary>
        public void DrawModel(Model model, string technique,Matrix worldx, Matrix viewx, Matrix projectionx)
        {
            // 行列の作成
            model.CopyAbsoluteBoneTransformsTo(transforms);
            // When the Tag is not XSIAnimationData the as-cast yields null and only the rigid bone
            // matrices are used.
            XSIAnimationData data = model.Tag as XSIAnimationData;
            bool userbone = false;
            if (data != null)
            {
                data.ComputeBoneTransforms(transforms);
                bones = data.BoneTransforms;
                // userbone becomes true only for a non-empty palette, so animation data with zero
                // bones still takes the rigid path.
                if (bones.Length > 0) userbone = true;
            }


            foreach (ModelMesh mesh in model.Meshes)
            {
                // stg.SASData.Model is shared state; after the loop it holds the last mesh's
                // parent-bone matrix.
                stg.SASData.Model = transforms[mesh.ParentBone.Index];
                    
                foreach (Effect effect in mesh.Effects)
                {
                    // The technique name is looked up in each effect separately, so every effect
                    // on the model must define a technique with this name.
                    effect.CurrentTechnique = effect.Techniques[technique];
                    if (!userbone)
                    {
                        // Row-vector order: the mesh's parent-bone matrix is applied first, then
                        // worldx.
                        effect.Parameters["World"].SetValue(stg.SASData.Model * worldx);
                    }
                    else
                    {
                        effect.Parameters["World"].SetValue(worldx);
                    }
                    effect.Parameters["View"].SetValue(viewx);
                    effect.Parameters["Projection"].SetValue(projectionx);
                    effect.Parameters["ShadowLightPosition"].SetValue(new Vector4(stg.light.shlight.pos, 0));
                    effect.Parameters["ShadowView"].SetValue(stg.light.lightView);
                    effect.Parameters["ShadowProjection"].SetValue(stg.light.lightProjection);
                    effect.Parameters["ShadowMap"].SetValue(shadowMap);
                    effect.Parameters["Offset"].SetValue(offset);
                    effect.Parameters["VSMFilterEnable"].SetValue(vsmFilterEnable);
                    effect.Parameters["inverselit"].SetValue(inverselit);
                    // Depth range comes from stg.light here, not the fixed 250 that DrawModel5
                    // uses.
                    effect.Parameters["MaxDepth"].SetValue(stg.light.shadowMaxDepth);
                    // The shadow-map pass needs only transforms and shadow inputs, so lights, fog,
                    // reflection and material values are set only for other techniques.
                    if (technique !="CreateShadowMap")
                    {
                        effect.Parameters["Light1Position"].SetValue(stg.light.chlight[0].pos);
                        effect.Parameters["Light2Position"].SetValue(stg.light.chlight[1].pos);
                        effect.Parameters["Light1Color"].SetValue(stg.light.chlight[0].color);
                        effect.Parameters["Light2Color"].SetValue(stg.light.chlight[1].color); 
                        effect.Parameters["dFogCoord"].SetValue(stg.light.dfog);
                        effect.Parameters["hFogCoord"].SetValue(stg.light.hfog);
                        effect.Parameters["dFogColor"].SetValue(stg.light.dfogcolor);
                        effect.Parameters["hFogColor"].SetValue(stg.light.hfogcolor);
                        effect.Parameters["SkyColor"].SetValue(stg.light.chhemi_skycolor.color);
                        effect.Parameters["GroundColor"].SetValue(stg.light.chhemi_groundcolor.color);
                        // Reflection maps are indexed by the current stage's enum value, so the
                        // array needs an entry for each stage value in use.
                        effect.Parameters["ReflectionMap"].SetValue(stg.reflectionmap[(int)stg.currentstagerot]);

                        effect.Parameters["SpecularPower"].SetValue(stg.specularptest);
                        effect.Parameters["Shininess"].SetValue(stg.shininesstest);

                    }
                    // Bones is optional: the collection returns null when the effect lacks it, so
                    // unskinned effects on a skinned model skip the palette.
                    if (userbone && (effect.Parameters["Bones"]) != null)
                    {

                        if (userbone)
                        {
                            effect.Parameters["Bones"].SetValue(bones);
                        }
                    }
                }

                // Draws every part of the mesh with the effects configured above, running each
                // pass of their current technique.
                mesh.Draw();
                
            }
        }

        /// <summary>
        /// Draws a background ModelAsset by hand: advances its first animation by this frame's
        /// time, then for each mesh part begins the effect and pass 0, binds the part's buffers on
        /// the stored graphicsDevice, sets parameters and draws indexed triangles. Stage, mesh name
        /// and technique decide which extra parameters are set, so an effect used with a given
        /// combination must declare those names.
        /// </summary>
        public void DrawModelBG(ModelAsset model, string technique, Matrix worldx, Matrix viewx, Matrix projectionx)
        {
                //ヘキサパックのアンロック回転レート固定画像用
                if (stg.saveData.unrotatebg)
                {
                    // With unrotatebg set, the alternate camera view2 replaces the caller's view
                    // for this draw.
                    viewx = stg.camera.view2;
                }

            // アニメーション適用
            TimeSpan ElapsedTime = TimeSpan.FromTicks(stg.ggametime.ElapsedGameTime.Ticks);
            // TimeSpan.Parse of "0" gives zero, so a paused game leaves the animation where it is.
            if (stg.PAUSE) ElapsedTime = TimeSpan.Parse("0");

            // Only animation 0 is stepped, at rate 1, on every call; calling this twice in one
            // frame steps it twice.
            model.Animations[0].PlayBack(ElapsedTime, 1.0f);

            // Bones are read after PlayBack, so any pose change that call makes is included.
            model.CrosswalkModel.CopyAbsoluteBoneTransformsTo(transforms);
            XSIAnimationData data = model.CrosswalkModel.Tag as XSIAnimationData;
            bool userbone = false;
            if (data != null)
            {
                data.ComputeBoneTransforms(transforms);
                bones = data.BoneTransforms;
                if (bones.Length > 0) userbone = true;
            }

                foreach (ModelMesh mesh in model.CrosswalkModel.Meshes)
                {
                    stg.SASData.Model = transforms[mesh.ParentBone.Index];

                    foreach (ModelMeshPart part in mesh.MeshParts)
                    {
                        Effect effect = part.Effect;
                        effect.CurrentTechnique = effect.Techniques[technique];
                        // Effect and pass 0 begin before the parameters are set, which is why
                        // CommitChanges is needed before drawing; only the first pass of the
                        // technique is ever drawn here.
                        effect.Begin();
                        effect.CurrentTechnique.Passes[0].Begin();
                        // Stream 0 gets the mesh's shared vertex buffer at this part's byte offset
                        // and stride, and the device takes the mesh's index buffer, as
                        // DrawIndexedPrimitives expects.
                        graphicsDevice.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
                        graphicsDevice.VertexDeclaration = part.VertexDeclaration;
                        graphicsDevice.Indices = mesh.IndexBuffer;
                        if (!userbone)
                        {
                            effect.Parameters["World"].SetValue(stg.SASData.Model * worldx);
                        }
                        else
                        {
                            effect.Parameters["World"].SetValue(worldx);
                        }
                        effect.Parameters["View"].SetValue(viewx);
                        effect.Parameters["Projection"].SetValue(projectionx);
                        // Background brightness comes from saved settings and is set for every
                        // technique, the shadow pass included.
                        effect.Parameters["brightness"].SetValue(stg.saveData.bgbright);
                        if (technique != "CreateShadowMap")
                        {
                            effect.Parameters["dFogCoord"].SetValue(stg.light.dfog);
                            effect.Parameters["hFogCoord"].SetValue(stg.light.hfog);
                            effect.Parameters["dFogColor"].SetValue(stg.light.dfogcolor);
                            effect.Parameters["hFogColor"].SetValue(stg.light.hfogcolor);

                            // Grass gets fog only; the other lit techniques also get the
                            // background lights and hemisphere colors.
                            if (technique != "Grass")
                            {
                                effect.Parameters["Light1Position"].SetValue(stg.light.bglight[0].pos);
                                effect.Parameters["Light2Position"].SetValue(stg.light.bglight[1].pos);
                                effect.Parameters["Light1Color"].SetValue(stg.light.bglight[0].color);
                                effect.Parameters["Light2Color"].SetValue(stg.light.bglight[1].color);
                                effect.Parameters["SkyColor"].SetValue(stg.light.bghemi_skycolor.color);
                                effect.Parameters["GroundColor"].SetValue(stg.light.bghemi_groundcolor.color);

                                // Stage 6 drives per-mesh scroll values from a sine of stagecnt
                                // and binds the reflection map only for the Building technique.
                                if (stg.currentstagerot == stg.ROTSTAGE.STAGE6)
                                {
                                    if (technique == "Building")
                                        effect.Parameters["ReflectionMap"].SetValue(stg.reflectionmap[(int)stg.currentstagerot]);

                                    // For getsin results from −1 to 1 the neon value runs from 0.5
                                    // to 1.1; a result of 0 gives (0 + 1) × 0.3 + 0.5 = 0.8.
                                    if (mesh.Name == "neon")
                                        effect.Parameters["scroll"].SetValue((stg.func.getsin(stg.stagecnt * 8) + 1) * 0.3f + 0.5f);

                                    // Same shape over a narrower band: getsin results from −1 to 1
                                    // give 0.8 to 0.9.
                                    if (mesh.Name == "hakoplus")
                                        effect.Parameters["scroll"].SetValue((stg.func.getsin(stg.stagecnt * 6) + 1) * 0.05f + 0.8f);
                                }

                                // Stage 8 binds the stage reflection map only on meshes whose name
                                // contains hexlamp.
                                if (stg.currentstagerot == stg.ROTSTAGE.STAGE8 && mesh.Name.Contains("hexlamp"))
                                {
                                    effect.Parameters["ReflectionMap"].SetValue(stg.reflectionmap[(int)stg.currentstagerot]);
                                }


                                // && binds tighter than ||, so STAGE1 always qualifies and STAGE7
                                // only in ARCADE games.
                                if (stg.currentstagerot == stg.ROTSTAGE.STAGE1 ||
                                    stg.currentstagerot == stg.ROTSTAGE.STAGE7 && stg.gametype == stg.GAMETYPE.ARCADE)
                                {
                                    // Sun and planet meshes scroll linearly with stagecnt;
                                    // stagecnt 2000 gives 2000 × 0.0005 = 1.0.
                                    if (mesh.Name == "sun")
                                        effect.Parameters["scroll"].SetValue(stg.stagecnt * 0.0005f);

                                    if (mesh.Name == "earth" || mesh.Name == "jupiter" || mesh.Name == "mars" || mesh.Name == "mercury" || mesh.Name == "venus")
                                        effect.Parameters["scroll"].SetValue(stg.stagecnt * 0.0005f);
                                }



                                // When materialtest is on, the test material values replace
                                // whatever the effect held, for every mesh drawn with a lit
                                // technique.
                                if (stg.materialtest)
                                {
                                    effect.Parameters["SpecularPower"].SetValue(stg.specularptest);
                                    effect.Parameters["Shininess"].SetValue(stg.shininesstest);
                                    effect.Parameters["Kr"].SetValue(stg.krtest);
                                    effect.Parameters["Power"].SetValue(stg.powertest);
                                }


                                // Every stage except 1 gets a third light at Light3Position offset
                                // by the camera's look-at point, so the light moves with the
                                // camera.
                                if (stg.currentstagerot != stg.ROTSTAGE.STAGE1)
                                {
                                    effect.Parameters["Light3Position"].SetValue(stg.Light3Position + stg.camera.xsiCameraLookAtPositionrot);
                                    effect.Parameters["Light3Color"].SetValue(stg.light3color);
                                }
                            }
                        }
                        if (userbone && (effect.Parameters["Bones"]) != null)
                        {

                            if (userbone)
                            {
                                effect.Parameters["Bones"].SetValue(bones);
                            }
                        }
                        // Parameters changed after the pass began reach the device only once
                        // committed; without this the draw would use the values from the previous
                        // part.
                        effect.CommitChanges();
                        // BaseVertex serves both as the base vertex and the minimum index, and
                        // NumVertices bounds the range the indices may reach.
                        graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, part.BaseVertex, part.NumVertices, part.StartIndex, part.PrimitiveCount);
                        // Pass and effect end per part, so each part gets its own Begin and End
                        // pair.
                        effect.CurrentTechnique.Passes[0].End();
                        effect.End();
                    }
                }

        }


        /// <summary>
        /// 背景専用の描画メソッド
        /// </summary>
        public void DrawModelBGsky(Model model, string technique, Matrix worldx, Matrix viewx, Matrix projectionx)
        {
            //ヘキサパックのアンロック回転レート固定画像用
            if (stg.saveData.unrotatebg)
            {
                // As in DrawModelBG, unrotatebg swaps in view2; the sky is then drawn through
                // ModelMesh.Draw with fog, brightness and a time-based scroll but no lights.
                viewx = stg.camera.view2;
            }

            // 行列の作成
            model.CopyAbsoluteBoneTransformsTo(transforms);
            XSIAnimationData data = model.Tag as XSIAnimationData;
            bool userbone = false;
            if (data != null)
            {
                data.ComputeBoneTransforms(transforms);
                bones = data.BoneTransforms;
                if (bones.Length > 0) userbone = true;
            }


            foreach (ModelMesh mesh in model.Meshes)
            {
                stg.SASData.Model = transforms[mesh.ParentBone.Index];

                foreach (Effect effect in mesh.Effects)
                {
                    effect.CurrentTechnique = effect.Techniques[technique];
                    if (!userbone)
                    {
                        effect.Parameters["World"].SetValue(stg.SASData.Model * worldx);
                    }
                    else
                    {
                        effect.Parameters["World"].SetValue(worldx);
                    }

                    effect.Parameters["View"].SetValue(viewx);
                    effect.Parameters["Projection"].SetValue(projectionx);

                    // Stages 6, 1 and 9 get no zone-based scroll here; every other stage scrolls
                    // by zonecnt × 0.0005, so zonecnt 400 gives 0.2.
                    if (stg.currentstagerot != stg.ROTSTAGE.STAGE6 && 
                        stg.currentstagerot != stg.ROTSTAGE.STAGE1 && 
                        stg.currentstagerot != stg.ROTSTAGE.STAGE9)
                    {
                        
                        effect.Parameters["scroll"].SetValue(stg.zonecnt * 0.0005f);
                    }


                    // Runs after the scroll above, so in ENDLESS games stage 7's scroll is
                    // overwritten with 0, and stages 6 and 9 get an explicit 0 instead of keeping
                    // the effect's previous value.
                    if (stg.gametype == stg.GAMETYPE.ENDLESS)
                    {
                        if (stg.currentstagerot == stg.ROTSTAGE.STAGE7 ||
                            stg.currentstagerot == stg.ROTSTAGE.STAGE9||
                            stg.currentstagerot == stg.ROTSTAGE.STAGE6)
                            effect.Parameters["scroll"].SetValue(0);
                    }



                    effect.Parameters["dFogCoord"].SetValue(stg.light.dfog);
                    effect.Parameters["hFogCoord"].SetValue(stg.light.hfog);
                    effect.Parameters["dFogColor"].SetValue(stg.light.dfogcolor);
                    effect.Parameters["hFogColor"].SetValue(stg.light.hfogcolor);
                    // Fog and brightness are set for every technique, so each sky effect must
                    // declare these names.
                    effect.Parameters["brightness"].SetValue(stg.saveData.bgbright);
                }

                mesh.Draw();

            }


        }



        /// <summary>
        /// ランキングの円盤だけ専用の描画メソッド
        /// </summary>
        public void DrawRanking(Model model, string technique, Matrix worldx, Matrix viewx, Matrix projectionx)
        {
            // 行列の作成
            model.CopyAbsoluteBoneTransformsTo(transforms);
            XSIAnimationData data = model.Tag as XSIAnimationData;
            bool userbone = false;
            if (data != null)
            {
                data.ComputeBoneTransforms(transforms);
                bones = data.BoneTransforms;
                if (bones.Length > 0) userbone = true;
            }

            foreach (ModelMesh mesh in model.Meshes)
            {
                    stg.SASData.Model = transforms[mesh.ParentBone.Index];

                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.CurrentTechnique = effect.Techniques[technique];
                        // Without a skinning palette the mesh is scaled 6.5 times and moved to x =
                        // rankingmodelposx × 2 + 0.5, y = −1 + rankingmodelposy × 1.5, z = 4000
                        // before worldx; posx 1 and posy 0 give (2.5, −1, 4000). With a palette
                        // World is worldx alone, and this method never sends Bones.
                        if (!userbone)
                        {
                            
                            //2013.2.15:ランキングモデルを潰して位置固定及び2軸移動版
                                effect.Parameters["World"].SetValue(stg.SASData.Model
                                * Matrix.CreateScale(6.5f, 6.5f, 6.5f)
                                * Matrix.CreateTranslation(stg.userinterface.rankingmodelposx*2.0f+0.5f, -1.0f +stg.userinterface.rankingmodelposy*1.5f, 4000.0f) *worldx);

                            
                        }
                        else
                        {
                            effect.Parameters["World"].SetValue(worldx);
                        }

                        effect.Parameters["View"].SetValue(viewx);
                        effect.Parameters["Projection"].SetValue(projectionx);

                        //2013.2.5 回転しないバージョン
                        effect.Parameters["scroll"].SetValue(stg.userinterface.rankpos * -0.0005f);
                         // The scroll set above moves opposite to rankpos, so rankpos 100 gives
                         // −0.05; ColorMap2 samples whatever the ranking render target last held,
                         // so that target must be drawn earlier in the frame.
                         effect.Parameters["ColorMap2"].SetValue(stg.rankingtarget.GetTexture());

                    }

                mesh.Draw();

            }


        }





        /// <summary>
        /// Like DrawModel, but World is worldx for rigid models too, and every effect gets
        /// character lights, shadow inputs, reflection, fog and hemisphere colors whatever the
        /// technique. Offset, VSMFilterEnable, inverselit and MaxDepth are not set here, so the
        /// effect keeps the values it last received.
        /// </summary>
        public void DrawModel2(Model model, string technique, Matrix worldx, Matrix viewx, Matrix projectionx)
        {
            // 行列の作成
            model.CopyAbsoluteBoneTransformsTo(transforms);
            XSIAnimationData data = model.Tag as XSIAnimationData;
            model.CopyAbsoluteBoneTransformsTo(transforms);
            bool userbone = false;
            if (data != null)
            {
                data.ComputeBoneTransforms(transforms);
                bones = data.BoneTransforms;
                if (bones.Length > 0) userbone = true;
            }
            
            foreach (ModelMesh mesh in model.Meshes)
            {
                // Still written per mesh as shared state, though World below does not include it.
                stg.SASData.Model = transforms[mesh.ParentBone.Index];

                foreach (Effect effect in mesh.Effects)
                {
                    effect.CurrentTechnique = effect.Techniques[technique];
                    effect.Parameters["World"].SetValue(worldx);
                    effect.Parameters["View"].SetValue(viewx);
                    effect.Parameters["Projection"].SetValue(projectionx);
                    effect.Parameters["Light1Position"].SetValue(stg.light.chlight[0].pos);
                    effect.Parameters["Light2Position"].SetValue(stg.light.chlight[1].pos);
                    effect.Parameters["Light1Color"].SetValue(stg.light.chlight[0].color);
                    effect.Parameters["Light2Color"].SetValue(stg.light.chlight[1].color); 
                    effect.Parameters["ShadowLightPosition"].SetValue(new Vector4(stg.light.shlight.pos, 0));
                    effect.Parameters["ShadowView"].SetValue(stg.light.lightView);
                    effect.Parameters["ShadowProjection"].SetValue(stg.light.lightProjection);
                    effect.Parameters["ShadowMap"].SetValue(shadowMap);
                    effect.Parameters["ReflectionMap"].SetValue(stg.reflectionmap[(int)stg.currentstagerot]);
                    effect.Parameters["dFogCoord"].SetValue(stg.light.dfog);
                    effect.Parameters["hFogCoord"].SetValue(stg.light.hfog);
                    effect.Parameters["dFogColor"].SetValue(stg.light.dfogcolor);
                    effect.Parameters["hFogColor"].SetValue(stg.light.hfogcolor);
                    effect.Parameters["SkyColor"].SetValue(stg.light.chhemi_skycolor.color);
                    effect.Parameters["GroundColor"].SetValue(stg.light.chhemi_groundcolor.color);

                    if (userbone && (effect.Parameters["Bones"]) != null)
                    {

                        if (userbone)
                        {
                            effect.Parameters["Bones"].SetValue(bones);
                        }
                    }

                }

                mesh.Draw();

            }
        }


        /// <summary>
        /// Draws a water model with ModelMesh.Draw using background lights, the texture rendered
        /// into stg.reflecttarget, an optional distortion map and per-stage wave and material
        /// presets. No bone matrices reach the shader: World is worldx for every mesh.
        /// </summary>
        public void DrawWater(Model model, string technique, Matrix worldx, Matrix viewx, Matrix projectionx)
        {

            // 行列の作成
            model.CopyAbsoluteBoneTransformsTo(transforms);
           

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    effect.CurrentTechnique = effect.Techniques[technique];

                    effect.Parameters["mvpppt"].SetValue(stg.camera.mvpppt);
                    // The flag is inverted: 0 when the camera is under water, 1 when above it.
                    effect.Parameters["isinwater"].SetValue(stg.camera.Isinwater ? 0.0f : 1.0f);
                    // DistortionMap is bound only once zonecnt exceeds 2; before that the effect
                    // keeps whatever texture it last had.
                    if (stg.zonecnt > 2)
                        effect.Parameters["DistortionMap"].SetValue(stg.tsunamitarget.GetTexture());

                    effect.Parameters["World"].SetValue(worldx);
                    effect.Parameters["View"].SetValue(viewx);
                    effect.Parameters["Projection"].SetValue(projectionx);
                    effect.Parameters["Light1Position"].SetValue(stg.light.bglight[0].pos);
                    effect.Parameters["Light2Position"].SetValue(stg.light.bglight[1].pos);
                    effect.Parameters["Light1Color"].SetValue(stg.light.bglight[0].color);
                    effect.Parameters["Light2Color"].SetValue(stg.light.bglight[1].color);
                    effect.Parameters["ReflectionMap"].SetValue(stg.reflecttarget.GetTexture());

                    effect.Parameters["dFogCoord"].SetValue(stg.light.dfog);
                    effect.Parameters["hFogCoord"].SetValue(stg.light.hfog);
                    effect.Parameters["dFogColor"].SetValue(stg.light.dfogcolor);
                    effect.Parameters["hFogColor"].SetValue(stg.light.hfogcolor);

                    effect.Parameters["SkyColor"].SetValue(stg.light.bghemi_skycolor.color);
                    effect.Parameters["GroundColor"].SetValue(stg.light.bghemi_groundcolor.color);

                    // Stages 3 and 10 have their own presets; stage 3 scrolls at zonecnt × 0.01,
                    // so zonecnt 100 gives 1.0, while stage 10 uses 0.002 for 0.2. Other stages
                    // set none of these names and inherit the effect's last values.
                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE3)
                    {
                        effect.Parameters["waveheight"].SetValue(250);
                        effect.Parameters["SpecularPower"].SetValue(4.3f);
                        effect.Parameters["Shininess"].SetValue(0.2f);
                        effect.Parameters["Kr"].SetValue(-0.7f);
                        effect.Parameters["Power"].SetValue(3.0f);
                        effect.Parameters["scale"].SetValue(1);
                        effect.Parameters["scroll"].SetValue(stg.zonecnt * 0.01f);
                        effect.Parameters["heightScale"].SetValue(0.045f);
                        effect.Parameters["offset"].SetValue(5);
                        effect.Parameters["bumppower"].SetValue(2);

                    }
                    else if (stg.currentstagerot == stg.ROTSTAGE.STAGE10)
                    {
                        effect.Parameters["waveheight"].SetValue(120);
                        effect.Parameters["SpecularPower"].SetValue(2.6f);
                        effect.Parameters["Shininess"].SetValue(0.1f);
                        effect.Parameters["Kr"].SetValue(-0.7f);
                        effect.Parameters["Power"].SetValue(3.0f);
                        effect.Parameters["scale"].SetValue(2);
                        effect.Parameters["scroll"].SetValue(stg.zonecnt * 0.002f);
                        effect.Parameters["heightScale"].SetValue(0.04f);
                        effect.Parameters["offset"].SetValue((float)1.5);
                        effect.Parameters["bumppower"].SetValue((float)2);
                    }

                    // Placed after the presets so the test material values win when materialtest
                    // is on.
                    if (stg.materialtest)
                    {
                        effect.Parameters["SpecularPower"].SetValue(stg.specularptest);
                        effect.Parameters["Shininess"].SetValue(stg.shininesstest);
                        effect.Parameters["Kr"].SetValue(stg.krtest);
                        effect.Parameters["Power"].SetValue(stg.powertest);
                    }

                }

               


                mesh.Draw();

            }
        }



        /// <summary>
        /// Shadow-only variant: binds this component's own lightView and lightProjection from the
        /// constructor plus the shadow texture and filter settings, with World as worldx. MaxDepth
        /// is fixed at 250, the far plane of that projection, and no lights, fog or
        /// ShadowLightPosition are set.
        /// </summary>
        public void DrawModel5(Model model, string technique, Matrix worldx, Matrix viewx, Matrix projectionx)
        {
            // 行列の作成
            model.CopyAbsoluteBoneTransformsTo(transforms);
            

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    effect.CurrentTechnique = effect.Techniques[technique];

                    effect.Parameters["World"].SetValue(worldx);
                    effect.Parameters["View"].SetValue(viewx);
                    effect.Parameters["Projection"].SetValue(projectionx);
                    effect.Parameters["ShadowView"].SetValue(lightView);
                    effect.Parameters["ShadowProjection"].SetValue(lightProjection);
                    effect.Parameters["ShadowMap"].SetValue(shadowMap);
                    effect.Parameters["Offset"].SetValue(offset);
                    effect.Parameters["VSMFilterEnable"].SetValue(vsmFilterEnable);
                    effect.Parameters["inverselit"].SetValue(inverselit);
                    effect.Parameters["MaxDepth"].SetValue((float)250);

                }

                mesh.Draw();

            }
        }



        /// <summary>
        /// Draws every living enemy with one model, batched per mesh part: effect and pass 0 begin
        /// once per part, shared lights, shadow, reflection and fog are set, then each enemy with
        /// alive &gt; 0 gets its own animation step, bone matrices and World before an indexed
        /// draw. The animations stepped are those of stg.enm.zako1 whatever model is passed.
        /// </summary>
        public void DrawModel4(Model model, string technique, Matrix viewx, Matrix projectionx, GraphicsDevice GraphicsDevice, TimeSpan ElapsedTime)
        {
            //敵雑魚描画の本来描画ルーチン
            ElapsedTime = TimeSpan.FromTicks(stg.ggametime.ElapsedGameTime.Ticks / model.Meshes.Count);
            // The caller's ElapsedTime was replaced above by the frame's ticks divided by the mesh
            // count, because each enemy is stepped once per part; a 166,667-tick frame with 3
            // single-part meshes steps 55,555 ticks three times. Pausing zeroes the step.
            if (stg.PAUSE) ElapsedTime = TimeSpan.Parse("0");
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    Effect effect = part.Effect;
                    effect.CurrentTechnique = effect.Techniques[technique];
                    effect.Begin();
                    effect.CurrentTechnique.Passes[0].Begin();
                    GraphicsDevice.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
                    GraphicsDevice.VertexDeclaration = part.VertexDeclaration;
                    GraphicsDevice.Indices = mesh.IndexBuffer;
                    effect.Parameters["View"].SetValue(viewx);
                    effect.Parameters["Projection"].SetValue(projectionx);

                    effect.Parameters["Light1Position"].SetValue(stg.light.chlight[0].pos);
                    effect.Parameters["Light2Position"].SetValue(stg.light.chlight[1].pos);
                    effect.Parameters["Light1Color"].SetValue(stg.light.chlight[0].color);
                    effect.Parameters["Light2Color"].SetValue(stg.light.chlight[1].color); 
                    effect.Parameters["ShadowLightPosition"].SetValue(new Vector4(stg.light.shlight.pos, 0));
                    effect.Parameters["ShadowView"].SetValue(stg.light.lightView);
                    effect.Parameters["ShadowProjection"].SetValue(stg.light.lightProjection);
                    effect.Parameters["ShadowMap"].SetValue(shadowMap);
                    effect.Parameters["ReflectionMap"].SetValue(stg.reflectionmap[(int)stg.currentstagerot]);
                    effect.Parameters["dFogCoord"].SetValue(stg.light.dfog);
                    effect.Parameters["hFogCoord"].SetValue(stg.light.hfog);
                    effect.Parameters["dFogColor"].SetValue(stg.light.dfogcolor);
                    effect.Parameters["hFogColor"].SetValue(stg.light.hfogcolor);
                    effect.Parameters["SkyColor"].SetValue(stg.light.chhemi_skycolor.color);
                    effect.Parameters["GroundColor"].SetValue(stg.light.chhemi_groundcolor.color);


                    // Every enemy slot is checked for each part, so the work grows with MAXENEMY
                    // times the part count.
                    for (int jjj = 0; jjj < stg.MAXENEMY; jjj++)
                    {
                        if (stg.enm.enemy[jjj].alive > 0 )
                        {
                            // Turns the model 180° about Y, places it at the enemy's position,
                            // then applies the camera's gamematrix.
                            worldxe = Matrix.CreateRotationY(MathHelper.ToRadians(180)) * Matrix.CreateTranslation(stg.enm.enemy[jjj].pos) * stg.camera.gamematrix;

                            // The shared animation is loaded with this enemy's saved time, stepped
                            // and its time saved back, so one animation object serves many
                            // enemies.
                            stg.enm.zako1.Animations[stg.enm.enemy[jjj].AnimationIndex].CurrentTime = stg.enm.enemy[jjj].CurrentTime;
                            stg.enm.zako1.Animations[stg.enm.enemy[jjj].AnimationIndex].PlayBack(ElapsedTime, 1.0f);
                            // Once the time passes Duration the enemy switches to animation 0, and
                            // the time saved back is then animation 0's own current time, not the
                            // overrun one.
                            if (stg.enm.zako1.Animations[stg.enm.enemy[jjj].AnimationIndex].CurrentTime > stg.enm.zako1.Animations[stg.enm.enemy[jjj].AnimationIndex].Duration)
                            {
                                stg.enm.enemy[jjj].AnimationIndex = 0;
                            }
                            stg.enm.enemy[jjj].CurrentTime = stg.enm.zako1.Animations[stg.enm.enemy[jjj].AnimationIndex].CurrentTime;


                            // Bone matrices are rebuilt per enemy because the shared animation was
                            // just set to that enemy's time.
                            model.CopyAbsoluteBoneTransformsTo(transforms);
                            XSIAnimationData data = model.Tag as XSIAnimationData;
                            bool userbone = false;

                            if (data != null)
                            {
                                data.ComputeBoneTransforms(transforms);
                                bones = data.BoneTransforms;
                                if (bones.Length > 0) userbone = true;
                            }

                            stg.SASData.Model = transforms[mesh.ParentBone.Index];
                            if (!userbone)
                            {
                                effect.Parameters["World"].SetValue(stg.SASData.Model * worldxe);
                            }
                            else
                            {
                                effect.Parameters["World"].SetValue(worldxe);
                            }


                            if (userbone && (effect.Parameters["Bones"]) != null)
                            {

                                if (userbone)
                                {
                                    effect.Parameters["Bones"].SetValue(bones);
                                }
                            }

                            // Commits this enemy's World and Bones inside the open pass before its
                            // draw call.
                            effect.CommitChanges();
                            GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, part.BaseVertex, part.NumVertices, part.StartIndex, part.PrimitiveCount);
                        }
                    }
                    // Pass and effect end once per part, after all enemies were drawn with it.
                    effect.CurrentTechnique.Passes[0].End();
                    effect.End();
                }
            }



        }

        /*反射用の敵モデル描画ルーチン*/
        public void rot_DrawEnemy(Model model, string technique, Matrix viewx, Matrix projectionx, GraphicsDevice GraphicsDevice, TimeSpan ElapsedTime)
        {

            //敵雑魚描画の本来描画ルーチン
            
            
            for (int kkk = 0; kkk < 8; kkk++)
            {
                // Draws eight enemy types in turn; kkk picks both the mesh model and the
                // ModelAsset whose animations drive it, replacing the model argument. Type 0 keeps
                // the zako1 set here, and types 1 to 7 reassign both below.
                ModelAsset zakomodel = stg.enm.zako1;

                if (kkk == 0)
                model = stg.enm.zako1.CrosswalkModel;
                if (kkk == 1)
                    model = stg.enm.zako2.CrosswalkModel;
                if (kkk == 2)
                    model = stg.enm.zako3.CrosswalkModel;
                if (kkk == 3)
                    model = stg.enm.middle1.CrosswalkModel;
                if (kkk == 4)
                    model = stg.enm.middle2.CrosswalkModel;
                if (kkk == 5)
                    model = stg.enm.middle3.CrosswalkModel;
                if (kkk == 6)
                    model = stg.enm.middle4.CrosswalkModel;
                if (kkk == 7)
                    model = stg.enm.itemcarrier.CrosswalkModel;

                if (kkk == 1)
                    zakomodel = stg.enm.zako2;
                if (kkk == 2)
                    zakomodel = stg.enm.zako3;
                if (kkk == 3)
                    zakomodel = stg.enm.middle1;
                if (kkk == 4)
                    zakomodel = stg.enm.middle2;
                if (kkk == 5)
                    zakomodel = stg.enm.middle3;
                if (kkk == 6)
                    zakomodel = stg.enm.middle4;
                if (kkk == 7)
                    zakomodel = stg.enm.itemcarrier;

                    

                    // The wave number sets animation and spin speed: above 100 the per-part step
                    // is ticks ÷ mesh count × 4 with rates 0.15 and 0.03, above 50 it is × 2 with
                    // 0.075 and 0.015, otherwise × 1 with 0.05 and 0.01. Division comes first in
                    // long arithmetic, so 166,667 ticks over 3 meshes gives 55,555 × 4 = 222,220.
                    if (stg.gsys.wave > 100f)
                    {
                        ElapsedTime = TimeSpan.FromTicks(stg.ggametime.ElapsedGameTime.Ticks / model.Meshes.Count * 4);
                        rotspeed1 = 0.15f;
                        rotspeed2 = 0.03f;
                    }
                    else if (stg.gsys.wave > 50f)
                    {
                        ElapsedTime = TimeSpan.FromTicks(stg.ggametime.ElapsedGameTime.Ticks / model.Meshes.Count * 2);
                        rotspeed1 = 0.075f;
                        rotspeed2 = 0.015f;

                    }
                    else
                    {
                        ElapsedTime = TimeSpan.FromTicks(stg.ggametime.ElapsedGameTime.Ticks / model.Meshes.Count);
                        rotspeed1 = 0.05f;
                        rotspeed2 = 0.01f;
                    }



            
            // Pausing zeroes the step for every enemy type.
            if (stg.PAUSE) ElapsedTime = TimeSpan.Parse("0");
            // Counts parts of the current enemy model; the technique, vertex declaration, shared
            // parameters and bone matrices are set only while it is 0, so later parts reuse what
            // their effect and the device already hold.
            int meshcnt = 0;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    Effect effect = part.Effect;
                    if (meshcnt == 0)
                    effect.CurrentTechnique = effect.Techniques[technique];
                    effect.Begin();
                    effect.CurrentTechnique.Passes[0].Begin();
                    GraphicsDevice.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
                    if (meshcnt == 0)
                    GraphicsDevice.VertexDeclaration = part.VertexDeclaration;
                    GraphicsDevice.Indices = mesh.IndexBuffer;

                    if (meshcnt == 0)
                    {
                        effect.Parameters["View"].SetValue(viewx);
                        effect.Parameters["Projection"].SetValue(projectionx);

                        effect.Parameters["Light1Position"].SetValue(stg.light.chlight[0].pos);
                        effect.Parameters["Light1Color"].SetValue(stg.light.chlight[0].color);
                        // The Reflect technique gets only the first light; other techniques also
                        // get light 2 and the extra light 3.
                        if (technique != "Reflect")
                        {
                            effect.Parameters["Light2Position"].SetValue(stg.light.chlight[1].pos);
                            //追加光源
                            effect.Parameters["Light3Position"].SetValue(stg.Light3Position);
                            effect.Parameters["Light2Color"].SetValue(stg.light.chlight[1].color);
                            effect.Parameters["Light3Color"].SetValue(stg.light3color);
                        }
                        effect.Parameters["ReflectionMap"].SetValue(stg.reflectionmap[(int)stg.currentstagerot]);
                        effect.Parameters["dFogCoord"].SetValue(stg.light.dfog);
                        effect.Parameters["hFogCoord"].SetValue(stg.light.hfog);
                        effect.Parameters["dFogColor"].SetValue(stg.light.dfogcolor);
                        effect.Parameters["hFogColor"].SetValue(stg.light.hfogcolor);
                        effect.Parameters["SkyColor"].SetValue(stg.light.chhemi_skycolor.color);
                        effect.Parameters["GroundColor"].SetValue(stg.light.chhemi_groundcolor.color);

                        if (stg.materialtest)
                        {
                            effect.Parameters["SpecularPower"].SetValue(stg.specularptest);
                            effect.Parameters["Shininess"].SetValue(stg.shininesstest);
                            effect.Parameters["Kr"].SetValue(stg.krtest);
                            effect.Parameters["Power"].SetValue(stg.powertest);
                        }

                    }



                    for (int jjj = 0; jjj < stg.MAXENEMY; jjj++)
                    {
                        // Only living enemies whose type matches the model being drawn are
                        // processed.
                        if (stg.enm.enemy[jjj].life > 0 && stg.enm.enemy[jjj].type == kkk)
                        {
                            // Normal pass: yaw cnt × −rotspeed1 and roll cnt × rotspeed2, so cnt
                            // 100 at low waves gives −5 and 1 radians, then position and
                            // gamematrix. While hitquake is non-zero and the game runs, a per-axis
                            // offset of hitquake × (getrndf − 0.5) × 0.1 is added before the
                            // position.
                            if (!stg.drawreflect)
                            {
                               // In the reflection pass the same spin is followed by a mirror
                               // across stg.plane and the position with Y negated, so the image is
                               // placed at the mirrored height.
                               if (stg.enm.enemy[jjj].hitquake == 0 || stg.PAUSE)
                                    worldxe =Matrix.CreateFromYawPitchRoll(stg.enm.enemy[jjj].cnt * -rotspeed1, 0, stg.enm.enemy[jjj].cnt * rotspeed2) * Matrix.CreateTranslation(stg.enm.enemy[jjj].pos) * stg.camera.gamematrix;
                                else
                                    worldxe = Matrix.CreateFromYawPitchRoll(stg.enm.enemy[jjj].cnt * -rotspeed1, 0, stg.enm.enemy[jjj].cnt * rotspeed2) * Matrix.CreateTranslation(new Vector3(stg.enm.enemy[jjj].hitquake * (stg.getrndf() - 0.5f) * 0.1f, stg.enm.enemy[jjj].hitquake * (stg.getrndf() - 0.5f) * 0.1f, stg.enm.enemy[jjj].hitquake * (stg.getrndf() - 0.5f) * 0.1f)) * Matrix.CreateTranslation(stg.enm.enemy[jjj].pos) * stg.camera.gamematrix;
                            }
                            else
                                if (stg.enm.enemy[jjj].hitquake == 0 || stg.PAUSE)
                                    worldxe = Matrix.CreateFromYawPitchRoll(stg.enm.enemy[jjj].cnt * -rotspeed1, 0, stg.enm.enemy[jjj].cnt * rotspeed2) * Matrix.CreateReflection(stg.plane) * Matrix.CreateTranslation(stg.enm.enemy[jjj].pos.X, -stg.enm.enemy[jjj].pos.Y, stg.enm.enemy[jjj].pos.Z) * stg.camera.gamematrix;
                                else
                                    worldxe = Matrix.CreateFromYawPitchRoll(stg.enm.enemy[jjj].cnt * -rotspeed1, 0, stg.enm.enemy[jjj].cnt * rotspeed2) * Matrix.CreateTranslation(new Vector3(stg.enm.enemy[jjj].hitquake * (stg.getrndf() - 0.5f) * 0.1f, stg.enm.enemy[jjj].hitquake * (stg.getrndf() - 0.5f) * 0.1f, stg.enm.enemy[jjj].hitquake * (stg.getrndf() - 0.5f) * 0.1f)) * Matrix.CreateReflection(stg.plane) * Matrix.CreateTranslation(stg.enm.enemy[jjj].pos.X, -stg.enm.enemy[jjj].pos.Y, stg.enm.enemy[jjj].pos.Z) * stg.camera.gamematrix;
                                

                            // The enemy's time is loaded even for Reflect, but only other
                            // techniques step it and save it back, so a Reflect call draws the
                            // stored pose without moving time.
                            zakomodel.Animations[stg.enm.enemy[jjj].AnimationIndex].CurrentTime = stg.enm.enemy[jjj].CurrentTime;
                            if (technique != "Reflect")
                            {
                                zakomodel.Animations[stg.enm.enemy[jjj].AnimationIndex].PlayBack(ElapsedTime, 1.0f);
                                if (zakomodel.Animations[stg.enm.enemy[jjj].AnimationIndex].CurrentTime > zakomodel.Animations[stg.enm.enemy[jjj].AnimationIndex].Duration)
                                {
                                    stg.enm.enemy[jjj].AnimationIndex = 0;
                                }
                                stg.enm.enemy[jjj].CurrentTime = zakomodel.Animations[stg.enm.enemy[jjj].AnimationIndex].CurrentTime;
                            }


                            // Bones are recomputed only on the first part, once per enemy; on
                            // later parts transforms still hold the pose from the last enemy of
                            // this type processed on part 0.
                            if (meshcnt == 0)
                            model.CopyAbsoluteBoneTransformsTo(transforms);
                            XSIAnimationData data = model.Tag as XSIAnimationData;

                            if (meshcnt == 0 && data != null)
                            {
                                data.ComputeBoneTransforms(transforms);
                                bones = data.BoneTransforms;
                            }

                            // World applies the part's parent-bone matrix before the enemy's
                            // placement; no Bones palette is sent here.
                            stg.SASData.Model = transforms[mesh.ParentBone.Index];
                          //2013.2.1: worldの行列は描画順（指定ファイルscale, rotY, translation, カメラ位置）で渡すように。
                            effect.Parameters["World"].SetValue(stg.SASData.Model * worldxe);//スケール計算はボーン情報に含まれている

                            effect.CommitChanges();
                            GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, part.BaseVertex, part.NumVertices, part.StartIndex, part.PrimitiveCount);
                        }
                    }
                    effect.CurrentTechnique.Passes[0].End();
                    effect.End();

                    // Incremented per part, so only the model's very first part does the one-time
                    // setup.
                    meshcnt++;
                }
            }

            }


        }





        /// <summary>
        /// Draws the player ship part by part, with one animation step and one round of lighting,
        /// reflection and fog parameters on the first part only, and a World built from the ship's
        /// role angle and rotpos. The full frame time is used because the animation steps once per
        /// call, not once per part.
        /// </summary>
        public void rot_DrawJiki(Model model, string technique, Matrix viewx, Matrix projectionx, GraphicsDevice GraphicsDevice, TimeSpan ElapsedTime)
        {
            //自機描画の本来描画ルーチン

            ElapsedTime = TimeSpan.FromTicks(stg.ggametime.ElapsedGameTime.Ticks);
            // Pausing freezes the ship's animation.
            if (stg.PAUSE) ElapsedTime = TimeSpan.Parse("0");

            int meshcnt = 0;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                        Effect effect = part.Effect;
                        // Only the first part sets the technique and vertex declaration; later
                        // parts draw with what their effect and the device still hold.
                        if (meshcnt == 0)
                        effect.CurrentTechnique = effect.Techniques[technique];
                        effect.Begin();
                        effect.CurrentTechnique.Passes[0].Begin();
                        GraphicsDevice.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
                        if(meshcnt==0)
                        GraphicsDevice.VertexDeclaration = part.VertexDeclaration;
                        GraphicsDevice.Indices = mesh.IndexBuffer;
                        if (meshcnt == 0)
                        {

                            effect.Parameters["View"].SetValue(viewx);
                            effect.Parameters["Projection"].SetValue(projectionx);
                            effect.Parameters["Light1Position"].SetValue(stg.light.chlight[0].pos);
                            effect.Parameters["Light2Position"].SetValue(stg.light.chlight[1].pos);
                            //追加光源
                            effect.Parameters["Light3Position"].SetValue(stg.Light3Position2);
                            effect.Parameters["Light1Color"].SetValue(stg.light.chlight[0].color);
                            effect.Parameters["Light2Color"].SetValue(stg.light.chlight[1].color);
                            effect.Parameters["Light3Color"].SetValue(stg.light3color);
                            effect.Parameters["ReflectionMap"].SetValue(stg.reflectionmap[(int)stg.currentstagerot]);
                            effect.Parameters["dFogCoord"].SetValue(stg.light.dfog);
                            effect.Parameters["hFogCoord"].SetValue(stg.light.hfog);
                            effect.Parameters["dFogColor"].SetValue(stg.light.dfogcolor);
                            effect.Parameters["hFogColor"].SetValue(stg.light.hfogcolor);
                            effect.Parameters["SkyColor"].SetValue(stg.light.chhemi_skycolor.color);
                            effect.Parameters["GroundColor"].SetValue(stg.light.chhemi_groundcolor.color);



                            if (stg.materialtest)
                            {
                                effect.Parameters["SpecularPower"].SetValue(stg.specularptest);
                                effect.Parameters["Shininess"].SetValue(stg.shininesstest);
                                effect.Parameters["Kr"].SetValue(stg.krtest);
                                effect.Parameters["Power"].SetValue(stg.powertest);
                            }

                            worldxe = Matrix.CreateRotationY(MathHelper.ToRadians(180)) * Matrix.CreateTranslation(stg.jiki.pos) * stg.camera.gamematrix;

                            // Reflect passes draw the current pose without stepping the animation;
                            // past Duration the index falls back to 0.
                            if (technique != "Reflect")
                            {
                                stg.jikim.Animations[stg.jikim.AnimationIndex].PlayBack(ElapsedTime, 1.0f);
                                if (stg.jikim.Animations[stg.jikim.AnimationIndex].CurrentTime > stg.jikim.Animations[stg.jikim.AnimationIndex].Duration)
                                {
                                    stg.jikim.AnimationIndex = 0;
                                }
                            }
                        }

                        // Bone matrices are read once, on the first part, after the animation step
                        // above.
                        if (meshcnt == 0)
                        model.CopyAbsoluteBoneTransformsTo(transforms);
                        XSIAnimationData data = model.Tag as XSIAnimationData;
                        if (meshcnt == 0 && data != null)
                        {
                            data.ComputeBoneTransforms(transforms);
                            bones = data.BoneTransforms;
                        }
                        stg.SASData.Model = transforms[mesh.ParentBone.Index];

                        // Scale 0.2, a rotation about X by jiki.role degrees, then rotpos and the
                        // camera's gamematrix; role 90 turns the ship a quarter turn about X.
                        if (!stg.drawreflect)
                        {
                            effect.Parameters["World"].SetValue(
                                stg.SASData.Model *
                               Matrix.CreateScale(0.2f, 0.2f, 0.2f) *
                                Matrix.CreateRotationX(MathHelper.ToRadians(stg.jiki.role)) *
                                Matrix.CreateTranslation(stg.jiki.rotpos) *
                                stg.camera.gamematrix
                                );
                        }
                        else
                        {
                            // Reflection pass: the mirror across stg.plane comes after the X
                            // rotation, and the position's Y is negated.
                            effect.Parameters["World"].SetValue(stg.SASData.Model *
                                Matrix.CreateScale(0.2f, 0.2f, 0.2f) *
                                    Matrix.CreateRotationX(MathHelper.ToRadians(stg.jiki.role)) *
                                Matrix.CreateReflection(stg.plane) *
                                Matrix.CreateTranslation(stg.jiki.rotpos.X,-stg.jiki.rotpos.Y,stg.jiki.rotpos.Z) *
                                stg.camera.gamematrix
                                );
                        }
                        effect.CommitChanges();
                        GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, part.BaseVertex, part.NumVertices, part.StartIndex, part.PrimitiveCount);
                        effect.CurrentTechnique.Passes[0].End();
                        effect.End();


                        meshcnt++;
                }
            }
        }


        /// <summary>
        /// Draws the boss model part by part for boss slot 0, stepping its animation at four times
        /// frame time, shaking it when hit, passing each part to stg.adbhit2 and skipping the
        /// geometry of parts whose life is used up. bpccnt numbers parts across all meshes from 1.
        /// </summary>
        public void DrawBoss(Model model, string technique, Matrix viewx, Matrix projectionx, GraphicsDevice GraphicsDevice, TimeSpan ElapsedTime)
        {

            //ボス用描画メソッド
            ElapsedTime = TimeSpan.FromTicks(stg.ggametime.ElapsedGameTime.Ticks * 4);
            // The step is four frames' worth of ticks, or zero while paused.
            if (stg.PAUSE) ElapsedTime = TimeSpan.Parse("0");
            int bpccnt = 0;
            // Reset, then incremented per mesh, so after the call it holds this model's mesh
            // count.
            stg.bosspartsnum = 0;

                ModelAsset bossmodel = stg.bsm.bossmodel;

                // The boss asset's animation is loaded with boss 0's saved time, stepped once per
                // call and saved back; past Duration it returns to animation 0.
                bossmodel.Animations[stg.bsm.boss[0].AnimationIndex].CurrentTime = stg.bsm.boss[0].CurrentTime;
                bossmodel.Animations[stg.bsm.boss[0].AnimationIndex].PlayBack(ElapsedTime, 1.0f);
                if (bossmodel.Animations[stg.bsm.boss[0].AnimationIndex].CurrentTime > bossmodel.Animations[stg.bsm.boss[0].AnimationIndex].Duration)
                {
                    stg.bsm.boss[0].AnimationIndex = 0;
                }
                stg.bsm.boss[0].CurrentTime = bossmodel.Animations[stg.bsm.boss[0].AnimationIndex].CurrentTime;


                model.CopyAbsoluteBoneTransformsTo(transforms);
                XSIAnimationData data = model.Tag as XSIAnimationData;
                bool userbone = false;
                // Cleared so a model without animation data never sends a palette left by an
                // earlier call.
                bones = null;

                if (data != null)
                {
                    data.ComputeBoneTransforms(transforms);
                    bones = data.BoneTransforms;
                    if (bones.Length > 0) userbone = true;
                }




                foreach (ModelMesh mesh in model.Meshes)
                {
                    stg.bosspartsnum++;

                    foreach (ModelMeshPart part in mesh.MeshParts)
                    {
                        bpccnt++;
                        Effect effect = part.Effect;

                        // Only the very first part sets the technique and shared parameters; the
                        // rest rely on their effect's existing state.
                        if (bpccnt == 1)
                        effect.CurrentTechnique = effect.Techniques[technique];
                        effect.Begin();
                        effect.CurrentTechnique.Passes[0].Begin();
                        GraphicsDevice.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
                        GraphicsDevice.VertexDeclaration = part.VertexDeclaration;
                        GraphicsDevice.Indices = mesh.IndexBuffer;

                        if (bpccnt == 1)
                        {
                            effect.Parameters["View"].SetValue(viewx);
                            effect.Parameters["Projection"].SetValue(projectionx);
                            effect.Parameters["Light1Position"].SetValue(stg.light.chlight[0].pos);
                            effect.Parameters["Light2Position"].SetValue(stg.light.chlight[1].pos);
                            effect.Parameters["Light1Color"].SetValue(stg.light.chlight[0].color);
                            effect.Parameters["Light2Color"].SetValue(stg.light.chlight[1].color);
                            //追加光源
                            effect.Parameters["Light3Position"].SetValue(stg.Light3Position2);
                            effect.Parameters["Light3Color"].SetValue(stg.light3color);

                            // In game type 0 on stage 7 the boss uses reflection map 1 instead of
                            // the stage's own map; every other case uses the current stage's map.
                            if ((int)stg.gametype == 0 && stg.currentstagerot == stg.ROTSTAGE.STAGE7)
                            effect.Parameters["ReflectionMap"].SetValue(stg.reflectionmap[1]);
                            else
                            effect.Parameters["ReflectionMap"].SetValue(stg.reflectionmap[(int)stg.currentstagerot]);
                            effect.Parameters["dFogCoord"].SetValue(stg.light.dfog);
                            effect.Parameters["hFogCoord"].SetValue(stg.light.hfog);
                            effect.Parameters["dFogColor"].SetValue(stg.light.dfogcolor);
                            effect.Parameters["hFogColor"].SetValue(stg.light.hfogcolor);
                            effect.Parameters["SkyColor"].SetValue(stg.light.chhemi_skycolor.color);
                            effect.Parameters["GroundColor"].SetValue(stg.light.chhemi_groundcolor.color);


                            if (stg.materialtest)
                            {
                                effect.Parameters["SpecularPower"].SetValue(stg.specularptest);
                                effect.Parameters["Shininess"].SetValue(stg.shininesstest);
                                effect.Parameters["Kr"].SetValue(stg.krtest);
                                effect.Parameters["Power"].SetValue(stg.powertest);
                            }

                    }

                    // Loops over a single slot, so only boss[0] is drawn here.
                    for (int jjj = 0; jjj < 1; jjj++)
                    {
                        if (stg.bsm.boss[jjj].alive > 0)
                        {
                            // The shake applies only while hitquake is positive and the game is
                            // not paused; it is added after the position, at hitquake × (getrndf −
                            // 0.5) × 0.05 per axis, half the enemies' scale.
                            if (stg.bsm.boss[0].hitquake > 0 && !stg.PAUSE)
                            worldxe = Matrix.CreateRotationY(MathHelper.ToRadians(180)) * Matrix.CreateTranslation(stg.bsm.boss[jjj].pos) * Matrix.CreateTranslation(new Vector3(stg.bsm.boss[0].hitquake * (stg.getrndf() - 0.5f) * 0.05f, stg.bsm.boss[0].hitquake * (stg.getrndf() - 0.5f) * 0.05f, stg.bsm.boss[0].hitquake * (stg.getrndf() - 0.5f) * 0.05f)) * stg.camera.gamematrix;
                            else
                                worldxe = Matrix.CreateRotationY(MathHelper.ToRadians(180)) * Matrix.CreateTranslation(stg.bsm.boss[jjj].pos) * stg.camera.gamematrix;


                            stg.SASData.Model = transforms[mesh.ParentBone.Index];
                            // Called for every part, destroyed or not, with the part's world
                            // transform, its mesh's bounding-sphere centre and the 0-based part
                            // index.
                            stg.adbhit2(stg.SASData.Model * worldxe, mesh.BoundingSphere.Center, bpccnt-1);

                            //2013.2.1 サブモデルに渡すのworldの行列は描画順（指定ファイルscale, rotY, translation, カメラ位置）で渡すように。
                            if (!userbone)
                            {

                                // Rigid boss meshes also pitch by stagecnt × 0.005 radians before
                                // placement, so stagecnt 200 gives 1 radian; skinned ones use
                                // worldxe alone.
                                effect.Parameters["World"].SetValue(stg.SASData.Model * Matrix.CreateFromYawPitchRoll(0, stg.stagecnt * 0.005f, 0) * worldxe);
                            }
                            else
                            {
                                effect.Parameters["World"].SetValue(worldxe);
                            }

                            if (userbone && (effect.Parameters["Bones"]) != null)
                            {

                                if (userbone)
                                {
                                    effect.Parameters["Bones"].SetValue(bones);
                                }
                            }

                            effect.CommitChanges();


                            // Parameters are committed for every part, but geometry is drawn only
                            // while partslife at the 0-based index is positive, so partslife needs
                            // an entry for every part of the model.
                            if (stg.bsm.boss[jjj].partslife[bpccnt - 1] > 0)
                            {
                                GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, part.BaseVertex, part.NumVertices, part.StartIndex, part.PrimitiveCount);

                            }
                        }
                    }

                    // Pass and effect end once per part, after the boss slot loop.
                    effect.CurrentTechnique.Passes[0].End();
                    effect.End();
                }
                }

        }
    }
}
