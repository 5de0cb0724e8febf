/*
 * Loads, animates and draws the background scenery for each stage: ground models, sky domes,
 * translucent layers and ambient particles. load must run before loadafter, because loadafter puts
 * the water shader and its textures on bg_stage3_suimen, which only load creates; bgmodelloaded
 * turns true when loadafter ends. Each per-frame method branches on stg.currentstagerot and
 * stg.gametype, reads scroll counters such as stagecnt and zonecnt from the shared stg state, and
 * hands models to stg.shadowComponent with stg.view and stg.projectionbg. draw rewrites meteorpos
 * on stage 2, and update and drawalphamodel then use it for trail sparks and the meteor glow.
 * Render-state and sampler changes are made directly on the device, and several branches set them
 * back after drawing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;



namespace _3DSTG
{
    public class Bg
    {
        public ModelAsset zako1;
        public ModelAsset kaitei1;
        public ModelAsset kaitei2;
        public ModelAsset suimen;
        public ModelAsset desert;
        /// <summary>
        /// Ground and set-piece models; DrawModelBG takes the ModelAsset itself, while
        /// DrawModelBGsky is handed its CrosswalkModel.
        /// </summary>
        public ModelAsset bg_stage1;
        public ModelAsset bg_stage2;
        public ModelAsset bg_stage3_suimen;
        public ModelAsset bg_stage4;
        public ModelAsset bg_stage5;
        public ModelAsset bg_stage6;
        public ModelAsset bg_stage6_building_center;
        public ModelAsset bg_stage6_building_north;
        public ModelAsset bg_stage6_building_west;
        public ModelAsset bg_stage6_building_east;
        public ModelAsset bg_stage6_building_south;
        public ModelAsset bg_stage8;
        public ModelAsset bg_stage8_lowhex;
        public ModelAsset bg_stage9;
        public ModelAsset bg_stage9_floor;
        public ModelAsset bg_stage9_streak;
        public ModelAsset bg_stage10_torii;

        /// <summary>
        /// Sky dome models drawn in drawsky; bg_stage1_sky2 and bg_stage7_sky2 are extra
        /// translucent layers drawn in drawalphamodel instead, and bg_stage6_sky_alpha is also
        /// drawn there.
        /// </summary>
        public ModelAsset bg_title_sky;
        public ModelAsset bg_stage1_sky;
        public ModelAsset bg_stage1_sky2;
        public ModelAsset bg_stage2_sky;
        public ModelAsset bg_stage3_sky;
        public ModelAsset bg_stage4_sky;
        public ModelAsset bg_stage5_sky;
        public ModelAsset bg_stage6_sky;
        public ModelAsset bg_stage6_sky_alpha;
        public ModelAsset bg_stage7_sky;
        public ModelAsset bg_stage7_sky2;
        public ModelAsset bg_stage8_sky;
        public ModelAsset bg_stage10_sky;

        public ModelAsset bg_stage5_pillar;
        public ModelAsset bg_grass;

        /// <summary>
        /// Stage 2 meteor body, drawn in draw, and its glow, drawn in drawalphamodel; both are
        /// placed at meteorpos.
        /// </summary>
        public ModelAsset meteor;
        public ModelAsset meteor_effect;
        /// <summary>
        /// Ground colour and normal textures that loadafter binds to the shared stg.seashader.
        /// </summary>
        public Texture2D suimenMap;
        public Texture2D suimennormalMap;

        /// <summary>
        /// Frames of background shake still to run; set from outside this class, counted down in
        /// draw, and turned into a vertical offset in bgquakevector that only the stage 2 ground
        /// uses.
        /// </summary>
        public int bgquakecnt;
        public Vector3 bgquakevector;

        /// <summary>
        /// Stage 2 meteor position, rewritten by draw on each unpaused stage 2 call; update and
        /// drawalphamodel read whatever the latest draw left here.
        /// </summary>
        public Vector3 meteorpos;

        /// <summary>
        /// Becomes true only at the end of loadafter, once every model and both water textures are
        /// in place; nothing in this class sets it back.
        /// </summary>
        public bool bgmodelloaded;

        /// <summary>
        /// Starts with no shake; every model field stays null until load and loadafter assign it.
        /// </summary>
        public Bg()
        {
            bgquakecnt = 0;
            bgquakevector = Vector3.Zero;
        }

        /// <summary>
        /// Second loading phase: assigns the remaining ground, sky and effect models, then wires
        /// the water shader. It reads bg_stage3_suimen, which only load assigns, so calling this
        /// first fails on a null reference.
        /// </summary>
        public void loadafter(ContentManager content)
        {
            {
                bg_stage1 = new ModelAsset("Content/Models/BG/rot_stage1", content);
                bg_stage2 = new ModelAsset("Content/Models/BG/rot_stage2", content);
                bg_stage4 = new ModelAsset("Content/Models/BG/rot_stage4", content);
                bg_stage5 = new ModelAsset("Content/Models/BG/rot_stage5", content);
                bg_stage8 = new ModelAsset("Content/Models/BG/rot_stage8", content);
                bg_stage8_lowhex = new ModelAsset("Content/Models/BG/rot_stage8_lowhex", content);
                bg_stage9 = new ModelAsset("Content/Models/BG/rot_stage9", content);
                bg_stage9_floor = new ModelAsset("Content/Models/BG/rot_stage9_floor", content);
                bg_stage9_streak = new ModelAsset("Content/Models/BG/rot_stage9_streak", content);
                bg_stage10_torii = new ModelAsset("Content/Models/BG/rot_stage10_torii", content);
                bg_grass = new ModelAsset("Content/Models/BG/rot_stage5_grass", content);


                bg_stage1_sky = new ModelAsset("Content/Models/BG/rot_stage1_sky", content);
                bg_stage1_sky2 = new ModelAsset("Content/Models/BG/rot_stage1_sky2", content);
                bg_stage2_sky = new ModelAsset("Content/Models/BG/rot_stage2_sky", content);
                bg_stage3_sky = new ModelAsset("Content/Models/BG/rot_stage3_sky", content);
                bg_stage4_sky = new ModelAsset("Content/Models/BG/rot_stage4_sky", content);
                bg_stage5_sky = new ModelAsset("Content/Models/BG/rot_stage5_sky", content);
                bg_stage7_sky = new ModelAsset("Content/Models/BG/rot_stage7_sky", content);
                bg_stage7_sky2 = new ModelAsset("Content/Models/BG/rot_stage7_sky2", content);
                bg_stage8_sky = new ModelAsset("Content/Models/BG/rot_stage8_sky", content);
                bg_stage10_sky = new ModelAsset("Content/Models/BG/rot_stage10_sky", content);

                bg_stage5_pillar = new ModelAsset("Content/Models/BG/rot_stage5_pillar", content);
                meteor = new ModelAsset("Content/Models/BG/meteor", content);
                meteor_effect = new ModelAsset("Content/Models/BG/meteor_effect", content);
            }

            {
                suimenMap = content.Load<Texture2D>("Content/Textures/texture/ground");
                suimennormalMap = content.Load<Texture2D>("Content/Textures/texture/ground_bump");

                // cnt counts effects across all meshes and parts and is never reset, so ColorMap
                // and NormalMap are written only once, on the first effect met in the first mesh.
                int cnt = 0;
                foreach (ModelMesh mesh in bg_stage3_suimen.CrosswalkModel.Meshes)
                {
                    foreach (ModelMeshPart part in mesh.MeshParts)
                    {
                        // Every part of the water model is switched to the single stg.seashader
                        // object, replacing the effect it was loaded with.
                        part.Effect = stg.seashader;
                        foreach (Effect effect in mesh.Effects)
                        {
                            cnt++;
                            if (cnt == 1)
                            {
                                effect.Parameters["ColorMap"].SetValue(suimenMap);
                            }
                            if (cnt == 1)
                            {
                                effect.Parameters["NormalMap"].SetValue(suimennormalMap);
                            }
                        }

                    }
                }

            }

            bgmodelloaded = true;
        }

        /// <summary>
        /// First loading phase: assigns the water surface that loadafter needs, every model the
        /// title screen draws here (the stage 6 city and stage 6 sky), plus the title sky and the
        /// stage 6 alpha sky.
        /// </summary>
        public void load(ContentManager content)
        {
            {
                bg_stage3_suimen = new ModelAsset("Content/Models/BG/rot_stage3_suimen", content);
                bg_stage6 = new ModelAsset("Content/Models/BG/rot_stage6", content);
                bg_stage6_building_center = new ModelAsset("Content/Models/BG/rot_stage6_building_center", content);
                bg_stage6_building_north = new ModelAsset("Content/Models/BG/rot_stage6_building_north", content);
                bg_stage6_building_east = new ModelAsset("Content/Models/BG/rot_stage6_building_east", content);
                bg_stage6_building_west = new ModelAsset("Content/Models/BG/rot_stage6_building_west", content);
                bg_stage6_building_south = new ModelAsset("Content/Models/BG/rot_stage6_building_south", content);
                bg_title_sky = new ModelAsset("Content/Models/BG/rot_title_sky", content);
                bg_stage6_sky = new ModelAsset("Content/Models/BG/rot_stage6_sky", content);
                bg_stage6_sky_alpha = new ModelAsset("Content/Models/BG/rot_stage6_sky_alpha", content);
            }
        }
        /// <summary>
        /// Per-frame emitter for ambient effects: mist, falling projectiles and meteor trail sparks
        /// on stage 2, and mist on stage 4. It only adds entries to the shared stg particle systems
        /// and projectile list; nothing here moves or removes them.
        /// </summary>
        public void update()
        {
            // Stage 2 effects run in arcade until stagecnt reaches 2750 and in endless until
            // zonecnt reaches 1600; at stagecnt 2750 the arcade meteor from draw sits near (400,
            // 600, -65).
            if ((stg.currentstagerot == stg.ROTSTAGE.STAGE2 && stg.stagecnt < 2750 && stg.gametype == stg.GAMETYPE.ARCADE) || (stg.gametype == stg.GAMETYPE.ENDLESS && stg.currentstagerot == stg.ROTSTAGE.STAGE2 && stg.zonecnt <1600))
            {
                /* mist */
                if (stg.gamecnt % 3 == 0)
                {
                    // Far mist on every third gamecnt: if getrndf returns 0 to 1, these start at x
                    // 2000 to 2100 and height -340 to -300, one in each side band (z -2500 to -500
                    // and 500 to 2500), all drifting at -2500 along x.
                    stg.mistParticles.AddParticle(new Vector3(stg.getrndf() * 100 + 2000, stg.getrndf() * 40 - 340, stg.getrndf() * 2000 - 1000 - 1500), new Vector3(-2500, 0, 0));
                    stg.mistParticles.AddParticle(new Vector3(stg.getrndf() * 100 + 2000, stg.getrndf() * 40 - 340, stg.getrndf() * 2000 - 1000 + 1500), new Vector3(-2500, 0, 0));
                }
                if (stg.gamecnt % 3 == 0)
                {
                    // Nearer, lower mist across the middle, moving at -1000 along x, so it passes
                    // slower than the far stream.
                    stg.mistParticles.AddParticle(new Vector3(stg.getrndf() * 100 + 1200, stg.getrndf() * 20 - 240, stg.getrndf() * 1400 - 700), new Vector3(-1000, 0, 0));
                    stg.mistParticles.AddParticle(new Vector3(stg.getrndf() * 100 + 1200, stg.getrndf() * 20 - 220, stg.getrndf() * 2000 - 1000), new Vector3(-1000, 0, 0));
                }


                // Every 70 stage counts three projectiles start high up: rnd.Next(-3000, 3000) +
                // 3000 gives x from 0 to 5999 because the upper bound is exclusive; z is pushed
                // 3000 to either side or left centred, and the third starts near twice the height
                // of the other two.
                if (stg.stagecnt % 70 == 0)
                {
                    stg.projectiles.Add(new Projectile(stg.explosionParticles, stg.explosionSmokeParticles, stg.meteorTrailParticles, new Vector3(stg.rnd.Next(-3000, 3000) + 3000, stg.getrndf() * 40 + 2000, stg.rnd.Next(-2000, 2000) - 3000), 1, 1));
                    stg.projectiles.Add(new Projectile(stg.explosionParticles, stg.explosionSmokeParticles, stg.meteorTrailParticles, new Vector3(stg.rnd.Next(-3000, 3000) + 3000, stg.getrndf() * 40 + 2000, stg.rnd.Next(-2000, 2000) + 3000), 1, 1));
                    stg.projectiles.Add(new Projectile(stg.explosionParticles, stg.explosionSmokeParticles, stg.meteorTrailParticles, new Vector3(stg.rnd.Next(-3000, 3000) + 3000, stg.getrndf() * 40 + 4000, stg.rnd.Next(-2000, 2000)), 1, 1));
                }
                // Three trail sparks per call, in arcade only, since endless has no moving meteor
                // to trail.
                for (int i = 0; i < 3; i++)
                {
                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                    {
                        // Picks a point 300 units out: the angle of 90 to 269 degrees keeps the
                        // cos term at or below zero, and x_pos and y_pos feed the Y and Z
                        // components, not X and Y. A random yaw then swings it about the Y axis;
                        // angle 180 with yaw 180 turns (0, 0, -300) into about (0, 0, 300).
                        double angle = MathHelper.ToRadians(stg.rnd.Next(90, 270));
                        float y_pos = (float)Math.Cos(angle);
                        float x_pos = (float)Math.Sin(angle);
                        Vector3 metPos = Vector3.Transform(new Vector3(0, x_pos * 300, y_pos * 300), Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(stg.rnd.Next(-360, 360) + 180), 0, 0));
                        // Shifts the ring by -30 in x and -50 in y before centring it on
                        // meteorpos.
                        metPos.X -= 30;
                        metPos.Y -= 50;
                        metPos += meteorpos;
                        // Each spark gets jitter of -10 to 9 per axis and a velocity near (2000,
                        // 2200, 0) with -20 to 19 of noise, so the trail streams up and along +x.
                        stg.meteorTrailParticles.AddParticle(new Vector3(metPos.X + stg.rnd.Next(-10, 10), metPos.Y + stg.rnd.Next(-10, 10), metPos.Z + stg.rnd.Next(-10, 10)), new Vector3(stg.rnd.Next(-20, 20) + 2000, stg.rnd.Next(-20, 20) + 2200, stg.rnd.Next(-20, 20)));
                    }
                }
            }

            {

                // Stage 4 mist runs for the whole stage in both modes, with the far side bands
                // wider apart (centred at z ±2500) and higher (y -90 to -50) than on stage 2.
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE4)
                {
                    /* mist */
                    if (stg.gamecnt % 3 == 0)
                    {
                        stg.mistParticles.AddParticle(new Vector3(stg.getrndf() * 100 + 2000, stg.getrndf() * 40 - 90, stg.getrndf() * 2000 - 1000 - 2500), new Vector3(-2500, 0, 0));
                        stg.mistParticles.AddParticle(new Vector3(stg.getrndf() * 100 + 2000, stg.getrndf() * 40 - 90, stg.getrndf() * 2000 - 1000 + 2500), new Vector3(-2500, 0, 0));
                    }
                    if (stg.gamecnt % 3 == 0)
                    {
                        // Only one near stream here, against two on stage 2.
                        stg.mistParticles.AddParticle(new Vector3(stg.getrndf() * 100 + 1200, stg.getrndf() * 20 - 190, stg.getrndf() * 1400 - 700), new Vector3(-1000, 0, 0));
                    }
                }
            }
        }

        /// <summary>
        /// Draws translucent background layers for the current stage; each branch sets up blending
        /// itself, and the device keeps whatever state the last matching branch leaves.
        /// </summary>
        public void drawalphamodel(GraphicsDevice graphics)
        {
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE1 || stg.currentstagerot == stg.ROTSTAGE.STAGE7)
            {
                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    // Cloud blend: source weighted by its alpha plus 70% of what is already drawn
                    // (BlendFactor 0.7), with depth writes off so the two cloud shells do not hide
                    // each other.
                    graphics.RenderState.AlphaTestEnable = false;
                    graphics.RenderState.AlphaBlendEnable = true;
                    graphics.RenderState.DepthBufferWriteEnable = false;
                    graphics.RenderState.BlendFunction = BlendFunction.Add;
                    graphics.RenderState.BlendFactor = new Microsoft.Xna.Framework.Graphics.Color(0.7f, 0.7f, 0.7f, 0.7f);
                    graphics.RenderState.SourceBlend = Blend.SourceAlpha;
                    graphics.RenderState.DestinationBlend = Blend.BlendFactor;
                    // One cloud model drawn twice: at 0.79 scale, then at 0.59 scale turned 0.35
                    // rad about Y, giving two layers at different radii.
                    stg.shadowComponent.DrawModelBGsky(bg_stage1_sky2.CrosswalkModel, "Render", stg.world * Matrix.CreateScale(0.79f, 0.79f, 0.79f), stg.view, stg.projectionbg);
                    stg.shadowComponent.DrawModelBGsky(bg_stage1_sky2.CrosswalkModel, "Render", stg.world * Matrix.CreateScale(0.59f, 0.59f, 0.59f) * Matrix.CreateRotationY(0.35f), stg.view, stg.projectionbg);
                    // Leaves additive blending (SourceAlpha, One) with depth writes back on for
                    // whatever draws next.
                    graphics.RenderState.AlphaTestEnable = false;
                    graphics.RenderState.AlphaBlendEnable = true;
                    graphics.RenderState.DepthBufferWriteEnable = true;
                    graphics.RenderState.BlendFunction = BlendFunction.Add;
                    graphics.RenderState.SourceBlend = Blend.SourceAlpha;
                    graphics.RenderState.DestinationBlend = Blend.One;
                }
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE6)
            {
                // Ordinary alpha blending (SourceAlpha, InverseSourceAlpha) with depth writes kept
                // on for the stage 6 translucent sky.
                graphics.RenderState.AlphaTestEnable = false;
                graphics.RenderState.AlphaBlendEnable = true;
                graphics.RenderState.DepthBufferWriteEnable = true;
                graphics.RenderState.BlendFunction = BlendFunction.Add;
                graphics.RenderState.SourceBlend = Blend.SourceAlpha;
                graphics.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
                stg.shadowComponent.DrawModelBGsky(bg_stage6_sky_alpha.CrosswalkModel, "Render", stg.world, stg.view, stg.projectionbg);
            }
            // With the arcade branch above, stage 1 gets the clouds in both modes; arcade stage 7
            // reuses them, while endless stage 7 gets its own sky2 layer below.
            if (stg.gametype == stg.GAMETYPE.ENDLESS)
            {
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE1)
                {
                    graphics.RenderState.AlphaTestEnable = false;
                    graphics.RenderState.AlphaBlendEnable = true;
                    graphics.RenderState.DepthBufferWriteEnable = false;
                    graphics.RenderState.BlendFunction = BlendFunction.Add;
                    graphics.RenderState.BlendFactor = new Microsoft.Xna.Framework.Graphics.Color(0.7f, 0.7f, 0.7f, 0.7f);
                    graphics.RenderState.SourceBlend = Blend.SourceAlpha;
                    graphics.RenderState.DestinationBlend = Blend.BlendFactor;
                    stg.shadowComponent.DrawModelBGsky(bg_stage1_sky2.CrosswalkModel, "Render", stg.world * Matrix.CreateScale(0.79f, 0.79f, 0.79f), stg.view, stg.projectionbg);
                    stg.shadowComponent.DrawModelBGsky(bg_stage1_sky2.CrosswalkModel, "Render", stg.world * Matrix.CreateScale(0.59f, 0.59f, 0.59f) * Matrix.CreateRotationY(0.35f), stg.view, stg.projectionbg);
                    graphics.RenderState.AlphaTestEnable = false;
                    graphics.RenderState.AlphaBlendEnable = true;
                    graphics.RenderState.DepthBufferWriteEnable = true;
                    graphics.RenderState.BlendFunction = BlendFunction.Add;
                    graphics.RenderState.SourceBlend = Blend.SourceAlpha;
                    graphics.RenderState.DestinationBlend = Blend.One;
                }
				if (stg.currentstagerot == stg.ROTSTAGE.STAGE7)
				{
					graphics.RenderState.AlphaTestEnable = false;
					graphics.RenderState.AlphaBlendEnable = true;
					graphics.RenderState.DepthBufferWriteEnable = true;
					graphics.RenderState.BlendFunction = BlendFunction.Add;
					graphics.RenderState.SourceBlend = Blend.SourceAlpha;
					graphics.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
					// Same translation as the endless stage 7 sky in drawsky, so both layers
					// scroll together: x = 20000 - 10 * zonecnt, e.g. zonecnt 1000 gives 10000.
					stg.shadowComponent.DrawModelBGsky(bg_stage7_sky2.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(stg.zonecnt * -10 + 20000, 0, 0), stg.view, stg.projectionbg);
				}
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE2 && stg.gametype == stg.GAMETYPE.ARCADE)
            {
                // Meteor glow blend: source weighted by its own colour plus destination weighted
                // by destination alpha, without depth writes; only depth writes are restored
                // afterwards, so alpha blending stays on.
                graphics.RenderState.AlphaBlendEnable = true;
                graphics.RenderState.BlendFunction = BlendFunction.Add;
                graphics.RenderState.SourceBlend = Blend.SourceColor;
                graphics.RenderState.DestinationBlend = Blend.DestinationAlpha;
                graphics.RenderState.DepthBufferWriteEnable = false;
                stg.shadowComponent.DrawModelBG(meteor_effect, "Render", stg.world * Matrix.CreateTranslation(meteorpos), stg.view, stg.projectionbg);
                graphics.RenderState.DepthBufferWriteEnable = true;
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE5)
            {
                // Grass is drawn double-sided with culling off and a mip bias of -2, which picks
                // sharper mip levels; bias 0 and counter-clockwise culling return right after.
                graphics.RenderState.AlphaBlendEnable = true;
                graphics.RenderState.CullMode = CullMode.None;
                graphics.SamplerStates[0].MipMapLevelOfDetailBias = -2;
                // Same x translation as the stage 5 ground in draw, so the grass stays on it.
                stg.shadowComponent.DrawModelBG(bg_grass, "Grass", stg.world * Matrix.CreateTranslation(stg.zonecnt / 250 * 10000, 0, 0), stg.view, stg.projectionbg);
                graphics.SamplerStates[0].MipMapLevelOfDetailBias = 0;
                graphics.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            }

            if (stg.currentstagerot == stg.ROTSTAGE.STAGE9)
            {
                // Light streaks are added on top (SourceAlpha, One) without depth writes and with
                // culling off; the floor then uses ordinary alpha blending with depth writes and
                // culling back on, and its mip bias of -1.5 goes back to 0 afterwards.
                graphics.RenderState.AlphaBlendEnable = true;
                graphics.RenderState.DepthBufferWriteEnable = false;
                graphics.RenderState.BlendFunction = BlendFunction.Add;
                graphics.RenderState.SourceBlend = Blend.SourceAlpha;
                graphics.RenderState.DestinationBlend = Blend.One;
                graphics.RenderState.CullMode = CullMode.None;
                {
                    // Streak, floor and the bg_stage9 model in draw share one translation, x =
                    // 13000 - 12 * zonecnt at y -600; zonecnt 500 gives x 7000.
                    stg.shadowComponent.DrawModelBGsky(bg_stage9_streak.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(stg.zonecnt * -12 + 13000, -600, 0), stg.view, stg.projectionbg);
                }
                graphics.RenderState.SourceBlend = Blend.SourceAlpha;
                graphics.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
                graphics.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                graphics.RenderState.DepthBufferWriteEnable = true;
                graphics.SamplerStates[0].MipMapLevelOfDetailBias = -1.5f;
                {
                    stg.shadowComponent.DrawModelBGsky(bg_stage9_floor.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(stg.zonecnt * -12 + 13000, -600, 0), stg.view, stg.projectionbg);
                }
                graphics.SamplerStates[0].MipMapLevelOfDetailBias = 0;
            }
        }

        /// <summary>
        /// Draws the opaque background for the current stage and also advances per-call state: the
        /// shake counter drops by one per unpaused call, and on stage 2 meteorpos is recomputed.
        /// </summary>
        public void draw(GraphicsDevice graphics)
        {
            // Each unpaused call lowers bgquakecnt and sets a random vertical offset of (getrndf()
            // - 0.5) times the remaining count, so the jolt fades as the count runs out; pausing
            // zeroes the offset but keeps the count, so shaking resumes afterwards.
            if (bgquakecnt > 0 && !stg.PAUSE)
            {
                bgquakecnt--;
                bgquakevector.Y = (stg.getrndf() - 0.5f) * bgquakecnt;
            }
            else
            {
                bgquakevector = Vector3.Zero;
            }

            // Resets the component's World and turns on Inverselit before any background draw in
            // this method.
            stg.shadowComponent.World = Matrix.Identity;
            stg.shadowComponent.Inverselit = true;

            // The title screen shows the stage 6 city, skipped in server mode; buildings use the
            // "Building" technique and the base uses "Render".
            if (stg.currentstagerot == stg.ROTSTAGE.TITLE && !stg.servermode)
            {
                {
                    stg.shadowComponent.DrawModelBG(bg_stage6_building_north, "Building", stg.world, stg.view, stg.projectionbg);
                    stg.shadowComponent.DrawModelBG(bg_stage6_building_east, "Building", stg.world, stg.view, stg.projectionbg);
                    stg.shadowComponent.DrawModelBG(bg_stage6_building_west, "Building", stg.world, stg.view, stg.projectionbg);
                    stg.shadowComponent.DrawModelBG(bg_stage6_building_south, "Building", stg.world, stg.view, stg.projectionbg);
                    stg.shadowComponent.DrawModelBG(bg_stage6_building_center, "Building", stg.world, stg.view, stg.projectionbg);
                    stg.shadowComponent.DrawModelBG(bg_stage6, "Render", stg.world, stg.view, stg.projectionbg);
                }
            }

            // The stage 1 ground also serves arcade stage 7; endless stage 7 draws no ground here.
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE1 || (stg.currentstagerot == stg.ROTSTAGE.STAGE7 && stg.gametype == stg.GAMETYPE.ARCADE))
            {
				{
					stg.shadowComponent.DrawModelBG(bg_stage1, "Render", stg.world, stg.view, stg.projectionbg);
				}
            }

            if (stg.currentstagerot == stg.ROTSTAGE.STAGE2)
            {
                // meteorpos is only rewritten while unpaused, so pausing freezes it.
                if (!stg.PAUSE)
                {
                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                    {
                        // Arcade meteor follows a straight line from stagecnt: start (5900, 6100,
                        // -1440), then -2, -2 and +0.5 per count with small jitter; stagecnt 1000
                        // gives about (3900, 4100, -940).
                        meteorpos.X = 5900 - stg.stagecnt * 2 + (stg.getrndf() - .5f) * 5;
                        meteorpos.Y = 6100 - stg.stagecnt * 2 + (stg.getrndf() - .5f) * 5;
                        meteorpos.Z = -1440 + stg.stagecnt * .5f + (stg.getrndf() - .5f) * 5;
                    }
                    else
                    {
                        // Endless keeps the meteor hovering near (1900, 2100, -1440).
                        meteorpos.X = 1900 + (stg.getrndf() - .5f) * 5;
                        meteorpos.Y = 2100 + (stg.getrndf() - .5f) * 5;
                        meteorpos.Z = -1440 + (stg.getrndf() - .5f) * 5;
                    }
                }

                // Scrolling ground: x wraps every 500 zonecnt, from 100 at zonecnt 0 down to
                // -19860 at 499, then back to 100; the Y offset carries the shake.
                stg.shadowComponent.DrawModelBG(bg_stage2, "Render", stg.world * Matrix.CreateTranslation(stg.zonecnt % 500 * -40 + 100, -200 + bgquakevector.Y, 0), stg.view, stg.projectionbg);
                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    stg.shadowComponent.DrawModelBG(meteor, "Render", stg.world * Matrix.CreateTranslation(meteorpos), stg.view, stg.projectionbg);
                }
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE4)
            {
                {
                    // Same 500-count wrap as stage 2, starting at -7000: zonecnt 0 gives -7000 and
                    // 499 gives -26960.
                    stg.shadowComponent.DrawModelBG(bg_stage4, "Render", stg.world * Matrix.CreateTranslation(stg.zonecnt % 500 * -40 - 7000, -200, 0), stg.view, stg.projectionbg);
                }
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE5)
            {
                {
                    // Ground x = zonecnt / 250 * 10000, so with an integer zonecnt it jumps by
                    // 10000 every 250 counts; the pillars stay fixed.
                    stg.shadowComponent.DrawModelBG(bg_stage5, "Render", stg.world * Matrix.CreateTranslation(stg.zonecnt / 250 * 10000, 0, 0), stg.view, stg.projectionbg);
                    stg.shadowComponent.DrawModelBG(bg_stage5_pillar, "Render", stg.world, stg.view, stg.projectionbg);
                }
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE6)
            {
                stg.shadowComponent.DrawModelBG(bg_stage6_building_north, "Building", stg.world, stg.view, stg.projectionbg);
                stg.shadowComponent.DrawModelBG(bg_stage6_building_east, "Building", stg.world, stg.view, stg.projectionbg);
                stg.shadowComponent.DrawModelBG(bg_stage6_building_west, "Building", stg.world, stg.view, stg.projectionbg);
                stg.shadowComponent.DrawModelBG(bg_stage6_building_south, "Building", stg.world, stg.view, stg.projectionbg);
                stg.shadowComponent.DrawModelBG(bg_stage6_building_center, "Building", stg.world, stg.view, stg.projectionbg);
                    stg.shadowComponent.DrawModelBG(bg_stage6, "Render", stg.world, stg.view, stg.projectionbg);
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE8)
            {
                // Two copies of each layer form floor and ceiling: the second is turned 180
                // degrees about Z and mirrored above. They drift apart by 0.1 per zonecnt, so
                // zonecnt 1000 puts the floor at y -150 and the ceiling at 150.
                int offset = 0;
                stg.shadowComponent.DrawModelBG(bg_stage8, "Render", stg.world * Matrix.CreateTranslation(offset, -50 - stg.zonecnt * 0.1f, 0), stg.view, stg.projectionbg);
                stg.shadowComponent.DrawModelBG(bg_stage8, "Render", stg.world * Matrix.CreateRotationZ(MathHelper.Pi) * Matrix.CreateTranslation(offset, 50 + stg.zonecnt * 0.1f, 0), stg.view, stg.projectionbg);
                stg.shadowComponent.DrawModelBG(bg_stage8_lowhex, "Render", stg.world * Matrix.CreateTranslation(offset, -50 - stg.zonecnt * 0.1f, 0), stg.view, stg.projectionbg);
                stg.shadowComponent.DrawModelBG(bg_stage8_lowhex, "Render", stg.world * Matrix.CreateRotationZ(MathHelper.Pi) * Matrix.CreateTranslation(offset, 50 + stg.zonecnt * 0.1f, 0), stg.view, stg.projectionbg);
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE9)
            {
                // Mip bias -2 for this model only, reset to 0 right after.
                graphics.SamplerStates[0].MipMapLevelOfDetailBias = -2;
                stg.shadowComponent.DrawModelBGsky(bg_stage9.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(stg.zonecnt * -12 + 13000, -600, 0), stg.view, stg.projectionbg);
                graphics.SamplerStates[0].MipMapLevelOfDetailBias = 0;
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE10)
            {
                // Torii gate at x = 5000 - 10 * zonecnt and a fixed height of -338.
                stg.shadowComponent.DrawModelBG(bg_stage10_torii, "Render", stg.world * Matrix.CreateTranslation(stg.zonecnt * -10 + 5000, -138 - 200, 0), stg.view, stg.projectionbg);
            }
        }

        /// <summary>
        /// Draws the sky model for the current stage; some branches sharpen textures with a
        /// negative mip bias and set it back to 0 after the draw.
        /// </summary>
        public void drawsky(GraphicsDevice graphics)
        {
            // The title uses the stage 6 sky and returns at once, skipping every stage check
            // below.
            if (stg.currentstagerot == stg.ROTSTAGE.TITLE && !stg.servermode)
            {
                stg.shadowComponent.DrawModelBGsky(bg_stage6_sky.CrosswalkModel, "Render", stg.world, stg.view, stg.projectionbg);
                return;
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE1)
            {
                graphics.SamplerStates[0].MipMapLevelOfDetailBias = -1.5f;
                stg.shadowComponent.DrawModelBGsky(bg_stage1_sky.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(0, 0, 0), stg.view, stg.projectionbg);
                graphics.SamplerStates[0].MipMapLevelOfDetailBias = 0;
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE2)
            {
                // Sky height comes from stg.debugskyheight.
                stg.shadowComponent.DrawModelBGsky(bg_stage2_sky.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(0, stg.debugskyheight, 0), stg.view, stg.projectionbg);
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE3)
            {
                stg.shadowComponent.DrawModelBGsky(bg_stage3_sky.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(0, -400, 0), stg.view, stg.projectionbg);
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE4)
            {
                stg.shadowComponent.DrawModelBGsky(bg_stage4_sky.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(0, +200, 0), stg.view, stg.projectionbg);
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE5)
            {
                // Unlike the ground scrolls, this sky moves toward +x, 40 units per zonecnt.
                stg.shadowComponent.DrawModelBGsky(bg_stage5_sky.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(0000 + stg.zonecnt * 40, 0, 0), stg.view, stg.projectionbg);
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE6)
            {
                stg.shadowComponent.DrawModelBGsky(bg_stage6_sky.CrosswalkModel, "Render", stg.world, stg.view, stg.projectionbg);
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE7)
            {
				// Arcade stage 7 reuses the stage 1 sky, as it does the stage 1 ground and clouds;
				// endless scrolls its own sky like the sky2 layer in drawalphamodel.
				if (stg.gametype == stg.GAMETYPE.ARCADE)
				{
					graphics.SamplerStates[0].MipMapLevelOfDetailBias = -1.5f;
					stg.shadowComponent.DrawModelBGsky(bg_stage1_sky.CrosswalkModel, "Render", stg.world, stg.view, stg.projectionbg);
					graphics.SamplerStates[0].MipMapLevelOfDetailBias = 0; 
				}
			    if (stg.gametype == stg.GAMETYPE.ENDLESS)
			    {
					stg.shadowComponent.DrawModelBGsky(bg_stage7_sky.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(stg.zonecnt * -10 + 20000, 0, 0), stg.view, stg.projectionbg);
			    }
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE8)
            {
                stg.shadowComponent.DrawModelBGsky(bg_stage8_sky.CrosswalkModel, "Render", stg.world, stg.view, stg.projectionbg);
            }
            if (stg.currentstagerot == stg.ROTSTAGE.STAGE10)
            {
                stg.shadowComponent.DrawModelBGsky(bg_stage10_sky.CrosswalkModel, "Render", stg.world * Matrix.CreateTranslation(0, -400, 0), stg.view, stg.projectionbg);
            }
        }

        /// <summary>
        /// Only resets the shadow component's World to identity; no background geometry is drawn
        /// into the shadow map here.
        /// </summary>
        public void drawshadowmap()
        {
            stg.shadowComponent.World = Matrix.Identity;
        }

        public void drawreflectionmap()
        {

        }

    }

}
