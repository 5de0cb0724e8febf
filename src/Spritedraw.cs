/*
 * Draws the game's 2D sprite layer each frame from the shared stg state. That layer covers item
 * icons, shots and lasers, explosion rings and glows, enemy bullets, particles, and the radial
 * gauges around the ship and on the HUD. Draw opens five SpriteBatch passes, some additive and
 * some with default blending, so the order of the passes decides what lands on top of what. Draw
 * also changes state: it frees enemy bullets whose cnt has passed deadcnt and lowers
 * stg.bulletindisplay to match, and it clamps stg.gsys.rankcount and stg.gsys.infinitemultiplier.
 * LoadContent must run before Draw because it creates the batch, and the user interface overlay is
 * drawn last, after every batch has ended.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace _3DSTG
{
    /// <summary>
    /// A drawable game component with no update logic of its own. Everything it shows is read from
    /// static stg members at draw time, so the picture reflects whatever those members held when
    /// Draw was called.
    /// </summary>
    public class Spritedraw : Microsoft.Xna.Framework.DrawableGameComponent
    {
        // 3D位置を2D画面位置に変換して描画のためのSpriteBatchを用意する
        SpriteBatch spriteBatch;

        float sin;

        /// <summary>
        /// Scratch screen position, reused for each projected 3D item; only its X and Y are used,
        /// as pixel coordinates.
        /// </summary>
        Vector3 spos;

        public Spritedraw(Game game)
            : base(game)
        {
            // A null game is rejected with an ArgumentNullException that names the parameter.
            if (game == null)
            {
                // エラー処理
                throw new ArgumentNullException("game");
            }
        }

        protected override void LoadContent()
        {
            // The batch needs the graphics device, which is ready by LoadContent. Every pass in
            // Draw uses this field, so calling Draw before LoadContent would dereference a null
            // batch.
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        public override void Draw(GameTime gameTime)
        {
            sin = (float)Math.Sin(MathHelper.ToRadians((float)stg.gamecnt * 10));//0から1を行き来するだけのサインカーブ
            sin = (sin / 2f) + 0.5f;//-1～1を、0から1に変換

            spriteBatch.Begin(SpriteBlendMode.Additive);//効果を掛けてアイテムエフェクトを表示
            // First pass, additive: a rotating tinted halo behind each live item. Rotation is
            // life*3 degrees, so an item at life 120 has turned a full 360. The 64,64 origin
            // centres the sprite on the item, and the int casts snap it to whole pixels.
            for (int i = 0; i < stg.MAXITEM; i++)
            {
                if (stg.itm.item[i].life > 0)
                {
                    spriteBatch.Draw(stg.laseroriginpic, new Vector2((int)stg.itm.item[i].pos.X,(int)stg.itm.item[i].pos.Y), new Rectangle(0, 0, 128, 128), new Color(90, 90, 180), MathHelper.ToRadians(stg.itm.item[i].life * 3), new Vector2(64, 64), 0.8f, 0, 1f);
                }
            }
            spriteBatch.End();
            // Second pass, default blending: item icons over their halos, then the pic 1 enemy
            // bullets.
            spriteBatch.Begin();
            // ri persists across items. A type outside 0 to 6 keeps the rectangle left by the
            // previous item, or the top-left cell if no earlier item set one.
            Rectangle ri = new Rectangle(0,0,128,128);
            for (int i = 0; i < stg.MAXITEM; i++)
            {
                if (stg.itm.item[i].life > 0)
                {
                    // The item sheet is two 128-pixel cells wide. Type t reads column t mod 2 and
                    // row t / 2, so type 5 reads the cell at (128, 256) and type 6 reads the cell
                    // at (0, 384).
                    if (stg.itm.item[i].type == 0) ri = new Rectangle(0 * 128, 0, 128, 128);
                    if (stg.itm.item[i].type == 1) ri = new Rectangle(1 * 128, 0, 128, 128);
                    if (stg.itm.item[i].type == 2) ri = new Rectangle(0 * 128, 1 * 128, 128, 128);
                    if (stg.itm.item[i].type == 3) ri = new Rectangle(1 * 128, 1 * 128, 128, 128);
                    if (stg.itm.item[i].type == 4) ri = new Rectangle(0 * 128, 2 * 128, 128, 128);
                    if (stg.itm.item[i].type == 5) ri = new Rectangle(1 * 128, 2 * 128, 128, 128);
                    if (stg.itm.item[i].type == 6) ri = new Rectangle(0 * 128, 3 * 128, 128, 128);

                    // Blinking depends on remaining life. Above 300 the icon shows every frame.
                    // Above 180 it shows when stagecnt mod 15 is 5 to 14, which is 10 of every 15
                    // frames. At 180 or below it shows when stagecnt mod 7 is 3 to 6, which is 4
                    // of every 7 frames, so the blink speeds up near the end. The scale pulses
                    // around 0.7 by 0.04 times stg.func.getsin.
                    if (stg.itm.item[i].life > 300f)
                    {
                        spriteBatch.Draw(stg.userinterface.itempic, new Vector2((int)stg.itm.item[i].pos.X, (int)stg.itm.item[i].pos.Y), ri, Color.White, 0, new Vector2(64, 64), 0.7f+stg.func.getsin(stg.stagecnt*10)*0.04f, 0, 1f);
                    }
                    else if (stg.itm.item[i].life > 180f)
                    {
                        if (stg.stagecnt % 15 > 4)
                        {
                            spriteBatch.Draw(stg.userinterface.itempic, new Vector2((int)stg.itm.item[i].pos.X, (int)stg.itm.item[i].pos.Y), ri, Color.White, 0, new Vector2(64, 64), 0.7f + stg.func.getsin(stg.stagecnt * 10) * 0.04f, 0, 1f);
                        }
                    }
                    else
                    {
                        if (stg.stagecnt % 7 > 2)
                        {
                            spriteBatch.Draw(stg.userinterface.itempic, new Vector2((int)stg.itm.item[i].pos.X, (int)stg.itm.item[i].pos.Y), ri, Color.White, 0, new Vector2(64, 64), 0.7f + stg.func.getsin(stg.stagecnt * 10) * 0.04f, 0, 1f);
                        }
                    }
                }
            }

            // pic 1 bullets are drawn here with default blending and again in the additive pass
            // below. Whichever check first sees cnt past deadcnt frees the bullet, and the later
            // pass then skips it because life is 0.
            if (stg.gamemode == stg.GAMEMODE.INGAME)
            {
                for (int i = 0; i < stg.MAXBULLET; i++)
                {
                    if (stg.ebm.ebullet[i].life > 0 && stg.ebm.ebullet[i].cnt > 0 && stg.ebm.ebullet[i].pic == 1)
                    {
                        // A bullet is drawn opaque until 20 counts before deadcnt and then fades.
                        // With deadcnt 100, cnt 79 is solid and cnt 85 gives alpha (100 - 85) / 20
                        // = 0.75.
                        if (stg.ebm.ebullet[i].cnt < stg.ebm.ebullet[i].deadcnt - 20)
                        {
                            // Offset by 64 on each axis so the texture is centred on spos,
                            // matching the 64,64 origin this texture gets in the particle pass.
                            spriteBatch.Draw(stg.ebullet2pic, new Vector2(stg.ebm.ebullet[i].spos.X - 64f, stg.ebm.ebullet[i].spos.Y - 64f), Color.White);
                        }
                        else
                        {
                            float alpha = (stg.ebm.ebullet[i].deadcnt - stg.ebm.ebullet[i].cnt) / 20f;
                            spriteBatch.Draw(stg.ebullet2pic, new Vector2(stg.ebm.ebullet[i].spos.X - 64f, stg.ebm.ebullet[i].spos.Y - 64f), new Color(new Vector4(1, 1, 1, alpha)));
                            // Once cnt passes deadcnt, the slot is freed during drawing and the
                            // on-screen bullet count drops by one. The bullet has still been drawn
                            // this frame.
                            if (stg.ebm.ebullet[i].cnt > stg.ebm.ebullet[i].deadcnt)
                            {
                                stg.ebm.ebullet[i].life = 0;
                                stg.bulletindisplay--;
                            }
                        }
                    }
                }
            }
            spriteBatch.End();

            // Third pass, additive: laser emitters, shots, explosion and charge effects, item
            // glows, the hyper glow, and all the radial gauges.
            spriteBatch.Begin(SpriteBlendMode.Additive);

            // Emitter flares fade in with alpha lasercnt / 25, reaching full at 25. Double shot
            // adds a flare 30 pixels left of the ship. Laser boost replaces the single right-hand
            // flare with a pair 30 pixels above and below.
            if (stg.gsys.lasercnt > 0)
            {
                if (stg.gsys.doubleshotcnt > 0)
                {
                    spriteBatch.Draw(stg.laseroriginpic,new Vector2((int)stg.jiki.spos.X -30, (int)stg.jiki.spos.Y),new Rectangle(0,0,128,128),new Color(1f,1f,1f,stg.gsys.lasercnt/25f),0,new Vector2(64,64),1,0,1);
                }
                if (stg.gsys.laserboostcnt > 0)
                {
                    spriteBatch.Draw(stg.laseroriginpic, new Vector2((int)stg.jiki.spos.X +30, (int)stg.jiki.spos.Y+30), new Rectangle(0, 0, 128, 128), new Color(1f, 1f, 1f, stg.gsys.lasercnt / 25f), 0, new Vector2(64, 64), 1, 0, 1);
                    spriteBatch.Draw(stg.laseroriginpic, new Vector2((int)stg.jiki.spos.X + 30, (int)stg.jiki.spos.Y - 30), new Rectangle(0, 0, 128, 128), new Color(1f, 1f, 1f, stg.gsys.lasercnt / 25f), 0, new Vector2(64, 64), 1, 0, 1);
                }
                else
                {
                    spriteBatch.Draw(stg.laseroriginpic, new Vector2((int)stg.jiki.spos.X +30, (int)stg.jiki.spos.Y), new Rectangle(0, 0, 128, 128), new Color(1f, 1f, 1f, stg.gsys.lasercnt / 25f), 0, new Vector2(64, 64), 1, 0, 1);
                }
            }
            for (int i = 0; i < stg.MAXSHOT; i++)
            {
                if (stg.shm.shot[i].life > 0)
                {
                    if (stg.shm.shot[i].type == 0)
                    {
                        // A normal shot is drawn offset by 32 and 8 pixels from its screen
                        // position.
                        spriteBatch.Draw(stg.shotpic, new Vector2(stg.shm.shot[i].spos.X - 32f, stg.shm.shot[i].spos.Y - 8f), Color.White);
                        if (stg.shm.shot[i].cnt == 1)
                        {
                            // While paused, t stays 0, so the muzzle flash holds one frame and
                            // stg.rnd is not advanced. Otherwise one of six fusepic frames is
                            // picked. The flash appears only on a shot's first count.
                            int t = 0;
                            if (!stg.PAUSE)
                            {
                                t = stg.rnd.Next(6);
                            }
                            spriteBatch.Draw(stg.fusepic[t], new Rectangle((int)stg.shm.shot[i].spos.X - 60, (int)stg.shm.shot[i].spos.Y - 64, 200, 128), new Rectangle(0, 0, 256, 128), Color.White);
                        }
                    }
                    if (stg.shm.shot[i].type == 1)
                    {
                        // The laser beam widens with the charge count. Its height is 32 + (1 -
                        // cos(lasercnt * 4.5 degrees)) * 150: lasercnt 20 gives 182 and lasercnt
                        // 40 gives 332. Subtracting half the height from Y keeps the beam centred
                        // on the shot, and it spans 128 pixels either side of X.
                        spriteBatch.Draw(stg.laser2pic, new Rectangle((int)stg.shm.shot[i].spos.X - 128, ((int)stg.shm.shot[i].spos.Y - (32 + (int)((1 - Math.Cos(MathHelper.ToRadians(stg.gsys.lasercnt * 4.5f))) * 150)) / 2), 256, 32 + (int)((1 - Math.Cos(MathHelper.ToRadians(stg.gsys.lasercnt * 4.5f))) * 150)), Color.White);
                    }
                }
            }

            // Counts the dying enemies drawn so far this frame. Each later one's glow is 3 alpha
            // steps dimmer than the one before.
            int enemykouka = 0;
            for (int i = 0; i < stg.MAXENEMY; i++)
            {
                if (stg.enm.enemy[i].alive > 0 && stg.enm.enemy[i].deadcnt > 0)
                {
                    // The ring shrinks as deadcnt rises, with size cos(deadcnt * 3 degrees) * 360.
                    // deadcnt 10 gives about 311 pixels and deadcnt 30 gives 0. The rectangle's
                    // position is the centre because the origin is the middle of the 128-pixel
                    // source.
                    spriteBatch.Draw(stg.ringpic, new Rectangle((int)stg.enm.enemy[i].spos.X, (int)stg.enm.enemy[i].spos.Y, (int)(Math.Cos(MathHelper.ToRadians(stg.enm.enemy[i].deadcnt * 3)) * 360), (int)(Math.Cos(MathHelper.ToRadians(stg.enm.enemy[i].deadcnt * 3)) * 360)), new Rectangle(0, 0, 128, 128), new Color((byte)255, (byte)255, (byte)255, (byte)(stg.enm.enemy[i].deadcnt * 3)), 0, new Vector2(64, 64), 0, 0);
                    float k = 0;
                    // Glow alpha is deadcnt*2 minus 3 per earlier dying enemy, clamped to 0..255.
                    // For the third such enemy at deadcnt 50, that is 100 - 6 = 94. The glow's
                    // size is (360 - deadcnt² / 5) * 2, so deadcnt 20 gives 560 pixels.
                    k = stg.enm.enemy[i].deadcnt*2 - enemykouka* 3;
                    k=MathHelper.Clamp(k,0,255);
                    spriteBatch.Draw(stg.glowpic, new Rectangle((int)stg.enm.enemy[i].spos.X, (int)stg.enm.enemy[i].spos.Y, ((360-stg.enm.enemy[i].deadcnt*stg.enm.enemy[i].deadcnt/5)*2), ((360 - stg.enm.enemy[i].deadcnt * stg.enm.enemy[i].deadcnt / 5) * 2)), new Rectangle(0, 0, 256, 256), new Color((byte)255, (byte)255, (byte)255, (byte)k), 0, new Vector2(128, 128), 0, 0);
                    enemykouka++;
                }
            }

            // Boss death draws up to three ringpic2 rings that shrink as deadcnt rises, each with
            // its own cutoff. The 15-per-step ring and the glow stop at 90, the 30-per-step ring
            // at 170, and the 50-per-step ring at 110. At deadcnt 1 the ring sizes are 1350, 5100
            // and 5500 pixels, and the glow is 720 - deadcnt² / 5.
            if (stg.bsm.boss[0].deadcnt > 0 && stg.bsm.boss[0].deadcnt < 90)
            {
                spriteBatch.Draw(stg.ringpic2, new Rectangle((int)stg.bsm.boss[0].spos.X, (int)stg.bsm.boss[0].spos.Y, (int)(91 - stg.bsm.boss[0].deadcnt) * 15, (int)(91 - stg.bsm.boss[0].deadcnt) * 15), new Rectangle(0, 0, 512, 512), new Color(255, 255, 255, (float)(stg.bsm.boss[0].deadcnt * 2) + 128), 0, new Vector2(256, 256), 0, 0);
                spriteBatch.Draw(stg.glowpic, new Rectangle((int)stg.bsm.boss[0].spos.X, (int)stg.bsm.boss[0].spos.Y, (720 - stg.bsm.boss[0].deadcnt * stg.bsm.boss[0].deadcnt / 5), (720 - stg.bsm.boss[0].deadcnt * stg.bsm.boss[0].deadcnt / 5)), new Rectangle(0, 0, 256, 256), new Color(255, 255, 255, (float)(stg.bsm.boss[0].deadcnt * 2) + 128), 0, new Vector2(128, 128), 0, 0);
            }
            if (stg.bsm.boss[0].deadcnt > 0 && stg.bsm.boss[0].deadcnt < 170)
            {
                spriteBatch.Draw(stg.ringpic2, new Rectangle((int)stg.bsm.boss[0].spos.X, (int)stg.bsm.boss[0].spos.Y, (int)(171 - stg.bsm.boss[0].deadcnt) * 30, (int)(171 - stg.bsm.boss[0].deadcnt) * 30), new Rectangle(0, 0, 512, 512), new Color(255, 255, 255, (float)(stg.bsm.boss[0].deadcnt * 2) + 64), 0, new Vector2(256, 256), 0, 0);
            }
            if (stg.bsm.boss[0].deadcnt > 0 && stg.bsm.boss[0].deadcnt < 110)
            {
                spriteBatch.Draw(stg.ringpic2, new Rectangle((int)stg.bsm.boss[0].spos.X, (int)stg.bsm.boss[0].spos.Y, (int)(111 - stg.bsm.boss[0].deadcnt) * 50, (int)(111 - stg.bsm.boss[0].deadcnt) * 50), new Rectangle(0, 0, 512, 512), new Color((byte)255, (byte)255, (byte)255, (byte)(stg.bsm.boss[0].deadcnt * 2)), 0, new Vector2(256, 256), 0, 0);
            }

            // Laser charge adds a blue ring of cos(lasercnt * 3 degrees) * 360 and a glow of (260
            // - lasercnt² / 5) * 2 around the ship. At lasercnt 10 these are about 311 and 480
            // pixels, with ring alpha 40 and glow alpha 20.
            if (stg.gsys.lasercnt > 0)
            {
                spriteBatch.Draw(stg.ringpic, new Rectangle((int)stg.jiki.spos.X, (int)stg.jiki.spos.Y, (int)(Math.Cos(MathHelper.ToRadians(stg.gsys.lasercnt * 3)) * 360), (int)(Math.Cos(MathHelper.ToRadians(stg.gsys.lasercnt * 3)) * 360)), new Rectangle(0, 0, 128, 128), new Color((byte)85, (byte)145, (byte)255, (byte)(stg.gsys.lasercnt * 4)), 0, new Vector2(64, 64), 0, 0);
                spriteBatch.Draw(stg.glowpic, new Rectangle((int)stg.jiki.spos.X, (int)stg.jiki.spos.Y, (260 - stg.gsys.lasercnt * stg.gsys.lasercnt / 5) * 2, (260 - stg.gsys.lasercnt * stg.gsys.lasercnt / 5) * 2), new Rectangle(0, 0, 256, 256), new Color((byte)85, (byte)145, (byte)255, (byte)(stg.gsys.lasercnt*2)), 0, new Vector2(128, 128), 0, 0);
            }
            // While the boss is alive and its cnt is under 90, its entry effect draws a ring of
            // (91 - cnt) * 20 pixels and a glow of 900 - cnt² / 9. At cnt 30 those are 1220 and
            // 800.
            if (stg.bsm.boss[0].life > 0 && stg.bsm.boss[0].cnt < 90)
            {
                spriteBatch.Draw(stg.ringpic2, new Rectangle((int)stg.bsm.boss[0].spos.X, (int)stg.bsm.boss[0].spos.Y, (int)(91 - stg.bsm.boss[0].cnt) * 20, (int)(91 - stg.bsm.boss[0].cnt) * 20), new Rectangle(0, 0, 512, 512), new Color((byte)255, (byte)255, (byte)255, (byte)(stg.bsm.boss[0].cnt * 2)), 0, new Vector2(256, 256), 0, 0);
                spriteBatch.Draw(stg.glowpic, new Rectangle((int)stg.bsm.boss[0].spos.X, (int)stg.bsm.boss[0].spos.Y, (900 - stg.bsm.boss[0].cnt * stg.bsm.boss[0].cnt / 9), (900 - stg.bsm.boss[0].cnt * stg.bsm.boss[0].cnt / 9)), new Rectangle(0, 0, 256, 256), new Color(255, 255, 255, (float)(stg.bsm.boss[0].cnt * 2) + 128), 0, new Vector2(128, 128), 0, 0);
            }
            if (stg.gamemode == stg.GAMEMODE.INGAME)
            {
                // When stg.day equals stg.valentineday, items get a dim purple jikiglowpic at 4x
                // scale instead of itemglowpic.
                if (stg.day == stg.valentineday)
                {
                    for (int i = 0; i < stg.gameObjectCount_item; i++)
                    {
                        if (stg.gameObjects_item[i].LifeTime > 0)
                        {
                            // Items live in 3D, so each live one is projected to screen space
                            // through the camera viewport, with camera.gamematrix as the world
                            // matrix.
                            spos = stg.camera.viewport.Project(stg.gameObjects_item[i].Position, stg.projection, stg.view, stg.camera.gamematrix);
                            // Glow alpha falls as the item count grows: 1 - 0.0008 * count, so 500
                            // items give 0.6 each.
                            spriteBatch.Draw(stg.jikiglowpic, new Vector2(spos.X,spos.Y), new Rectangle(0, 0, 64, 64), new Color(0.2f,0.1f,0.2f, (1f-0.0008f*stg.gameObjectCount_item)), 0, new Vector2(32, 32), 4f, 0, 1f);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < stg.gameObjectCount_item; i++)
                    {
                        if (stg.gameObjects_item[i].LifeTime > 0)
                        {
                            spos = stg.camera.viewport.Project(stg.gameObjects_item[i].Position, stg.projection, stg.view, stg.camera.gamematrix);
                            spriteBatch.Draw(stg.itemglowpic, new Vector2(spos.X - 16f, spos.Y - 16f), new Color(1, 1, 1, (1f - 0.0008f * stg.gameObjectCount_item)));
                        }
                    }
                }
            }
            // A warm glow sits under the ship while hyper is active and the ship is alive.
            if (stg.gamemode == stg.GAMEMODE.INGAME && stg.gsys.hypercnt > 0 && stg.jiki.life > 0)
            {
                spriteBatch.Draw(stg.jikiglowpic, new Vector2(stg.jiki.spos.X, stg.jiki.spos.Y), new Rectangle(0, 0, 64, 64), new Color((byte)155,(byte)105, (byte)50), 0, new Vector2(32, 32), 3f, 0, 1f);
            }

            if (stg.gamemode == stg.GAMEMODE.INGAME)
            {
            // The ship gauges are drawn only while the ship is alive. The rank and multiplier
            // dials below sit outside this block and keep showing after death.
            if (stg.jiki.life>0){
                //レーザー
                Color co = Color.White;
                // The laser gauge is a fan of 80x8 bars rotated about the ship centre (origin
                // zero), 7.5 degrees apart. There are gauge_laser / 208 bars, so 10000 gives 48
                // bars, a full circle. Below 5000 all bars are grey, and at exactly 10000 all take
                // the cycling colour. In between, the first 25 bars are coloured and the rest
                // grey: 7000 gives 33 bars, 25 coloured and 8 grey.
                if (stg.gsys.gauge_laser < 5000)
                {
                    for (int i = 0; i < (stg.gsys.gauge_laser / 208); i++)
                    {
                        spriteBatch.Draw(stg.lasergauge,new Vector2(stg.jiki.spos.X, stg.jiki.spos.Y),new Rectangle(0, 0, 80, 8),new Color((byte)80, (byte)80, (byte)80), MathHelper.ToRadians(i * 7.5f), Vector2.Zero, 1f, 0, 1f);
                    }
                }
                else if (stg.gsys.gauge_laser == 10000)
                {
                    co = stg.func.getcolor4(stg.stagecnt * 10);
                    for (int i = 0; i < (stg.gsys.gauge_laser / 208); i++)
                    {
                        spriteBatch.Draw(stg.lasergauge, new Vector2(stg.jiki.spos.X, stg.jiki.spos.Y), new Rectangle(0, 0, 80, 8), co, MathHelper.ToRadians(i * 7.5f), Vector2.Zero, 1f, 0, 1f);
                    }
                }
                else
                {
                    for (int i = 0; i < (stg.gsys.gauge_laser / 208); i++)
                    {
                        if (i < 25)
                        {
                            co = stg.func.getcolor4(stg.stagecnt * 10);
                        }
                        else
                        {
                            co = new Color((byte)80, (byte)80, (byte)80);
                        }
                        spriteBatch.Draw(stg.lasergauge, new Vector2(stg.jiki.spos.X, stg.jiki.spos.Y), new Rectangle(0, 0, 80, 8), co, MathHelper.ToRadians(i * 7.5f), Vector2.Zero, 1f, 0, 1f);
                    }
                }
                //ハイパー
                if (stg.gsys.hypercnt == 0)
                {
                    // With hyper idle, the bomb gauge is a fan of gauge_bomb / 83 bars 3 degrees
                    // apart, so 10000 gives 120 bars, a full circle. The bars cycle colour once
                    // the gauge is full and are dark grey before that.
                    if (stg.gsys.gauge_bomb >= 10000)
                    {
                        co = stg.func.getcolor4(stg.stagecnt * 32);
                    }
                    else
                    {
                        co = new Color((byte)50,(byte)50,(byte)50);
                    }
                    for (int i = 0; i < (stg.gsys.gauge_bomb / 83); i++)
                    {
                        //180/60

                        spriteBatch.Draw(stg.hypergauge, new Vector2(stg.jiki.spos.X, stg.jiki.spos.Y), new Rectangle(0, 0, 80, 8), co, 
                            MathHelper.ToRadians(i * 3), Vector2.Zero, 1f, 0, 1f);
                    }
                }
                // During hyper, co is not set again, so the drain ring uses the colour left by the
                // laser gauge above.
                if (stg.gsys.hypercnt > 0)
                {
                    // Bar length is normally 1.7. Above a threshold, 90 + maxhyperuseon1play*60 in
                    // arcade and 150 otherwise, the length becomes 0.63 per count beyond it. With
                    // a threshold of 150, hypercnt 151 gives 0.63 and 153 gives 1.89, longer than
                    // normal.
                    float scalexx = 1.7f;
                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                    {
                        if (stg.gsys.hypercnt > 90 + stg.maxhyperuseon1play * 60)
                        {
                            scalexx = 0.63f * (stg.gsys.hypercnt - (90 + stg.maxhyperuseon1play * 60));
                        }
                    }
                    else
                    {
                        if (stg.gsys.hypercnt > 150)
                        {
                            scalexx = 0.63f * (stg.gsys.hypercnt - 150);
                        }
                    }
                    // The ring has 120 slots of 3 degrees. Slot i shows while hypercnt / (120 +
                    // maxhyperuseon1play*60) exceeds i/120. With maxhyperuseon1play 1 and hypercnt
                    // 90, the ratio is 90/180 = 0.5, so 60 slots show.
                    for (int i = 0; i < 120; i++)
                    {
                        if ((float)stg.gsys.hypercnt / (180 + stg.maxhyperuseon1play * 60-60) > i / 120f)
                        {
                            spriteBatch.Draw(stg.hypergauge, new Vector2(stg.jiki.spos.X, stg.jiki.spos.Y), new Rectangle(0, 0, 80, 8), co, MathHelper.ToRadians(i * 3), Vector2.Zero, scalexx, 0, 1f);
                            //3*120=360、
                        }
                    }
                }
            }
                // Arcade rank dial. rankcount is clamped to 4999 in the shared state itself. Only
                // the part within the current thousand is shown, as rankcount mod 1000 / 33 bars
                // 12 degrees apart, starting straight up. 999 gives 30 bars, a full circle, and
                // 2500 gives 15, a half circle. uiquake shakes the dial's position.
                if (stg.saveData.showrank && stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    if (stg.gsys.rankcount >= 5000)
                    {
                        stg.gsys.rankcount = 4999;
                    }
                    for (int i = 0; i < (stg.gsys.rankcount % 1000 / 33); i++)//33おき
                    {
                        spriteBatch.Draw(stg.rankgauge, new Vector2(1100, 600) + stg.userinterface.uiquake, new Rectangle(0, 0, 80, 16), stg.userinterface.uicolor3,
                            MathHelper.ToRadians(i * 12 - 90f), new Vector2(0f, 8), 1f, 0, 1f);
                    }
                }
                // Endless multiplier dial. The multiplier is clamped to 16 in the shared state
                // before drawing.
                if (stg.saveData.showrank && stg.gametype == stg.GAMETYPE.ENDLESS)
                {
                    if (stg.gsys.infinitemultiplier > 16f)
                    {
                        stg.gsys.infinitemultiplier = 16f;
                    }
                    // The whole-number part gives multiplier*2 long bars 9.6 degrees apart,
                    // starting from -150 degrees. A multiplier of 2.37 gives i < 4.74, so 5 bars.
                    // The cap of 16 gives 32 bars spanning 307.2 degrees.
                    for (int i = 0; i < stg.gsys.infinitemultiplier * 2; i++)
                    {
                        spriteBatch.Draw(stg.rankgauge, new Vector2(1110, 600) + stg.userinterface.uiquake, new Rectangle(0, 0, 80, 16), stg.userinterface.uicolor3,
                            MathHelper.ToRadians(i * 9.6f - 150f), new Vector2(0f, 8), new Vector2(1f,0.7f),0,  1f);
                    }
                    // (multiplier*100) mod 100 is the first two decimals; halved, 2.37 gives 18.5.
                    // Since i is compared with that float, bars 0 to 18 are drawn, 6 degrees
                    // apart.
                    for (int i = 0; i < (stg.gsys.infinitemultiplier * 100) % 100 / 2; i++)
                    {
                        spriteBatch.Draw(stg.rankgauge2, new Vector2(1110, 600) + stg.userinterface.uiquake, new Rectangle(0, 0, 64,16), stg.userinterface.uicolor3,
                            MathHelper.ToRadians(i * 6 - 150f), new Vector2(0f, 8), new Vector2(1f,0.4f),0,1f);
                    }
                    // (multiplier*1000) mod 100 takes the second and third decimals. 2.37 gives
                    // 70, so 35 narrower bars go on top of the previous ring.
                    for (int i = 0; i <( stg.gsys.infinitemultiplier * 1000) % 100 / 2; i++)
                    {
                        spriteBatch.Draw(stg.rankgauge2, new Vector2(1110, 600) + stg.userinterface.uiquake, new Rectangle(0, 0, 64, 16), stg.userinterface.uicolor3,
                            MathHelper.ToRadians(i * 6 - 150f), new Vector2(0f, 8), new Vector2(0.85f,0.3f),0, 1f);
                    }
                }
                //スコア
                if (stg.saveData.showscore && stg.gametype == stg.GAMETYPE.ENDLESS)
                {
                    // Endless power-up timers. Each counter becomes counter / 8 bars 7.2 degrees
                    // apart, starting straight up, so 50 bars (a counter of 400) close the circle.
                    // The five dials sit 110 pixels apart at y 620.
                    if (stg.gsys.shotboostcnt > 0)
                    {
                        for (int i = 0; i < stg.gsys.shotboostcnt/8; i++)
                        {
                            spriteBatch.Draw(stg.rankgauge2, new Vector2(130, 620) + stg.userinterface.uiquake, new Rectangle(0, 0, 64, 16), stg.userinterface.uicolor3,
                            MathHelper.ToRadians(i * 7.2f - 90f), new Vector2(0f, 8), new Vector2(0.9f, 0.5f),0, 1f);
                        }
                    }
                    if (stg.gsys.laserboostcnt > 0)
                    {
                        for (int i = 0; i < stg.gsys.laserboostcnt / 8; i++)
                        {
                            spriteBatch.Draw(stg.rankgauge2, new Vector2(240, 620) + stg.userinterface.uiquake, new Rectangle(0, 0, 64, 16), stg.userinterface.uicolor3,
                            MathHelper.ToRadians(i * 7.2f - 90f), new Vector2(0f, 8), new Vector2(0.9f, 0.5f), 0, 1f);
                        }

                    }
                    if (stg.gsys.doubleshotcnt > 0)
                    {
                        for (int i = 0; i < stg.gsys.doubleshotcnt / 8; i++)
                        {
                            spriteBatch.Draw(stg.rankgauge2, new Vector2(350, 620) + stg.userinterface.uiquake, new Rectangle(0, 0, 64, 16), stg.userinterface.uicolor3,
                            MathHelper.ToRadians(i * 7.2f - 90f), new Vector2(0f, 8), new Vector2(0.9f, 0.5f), 0, 1f);
                        }

                    }
                    if (stg.gsys.reflectforcecnt > 0)
                    {
                        for (int i = 0; i < stg.gsys.reflectforcecnt / 8; i++)
                        {
                            spriteBatch.Draw(stg.rankgauge2, new Vector2(460, 620) + stg.userinterface.uiquake, new Rectangle(0, 0, 64, 16), stg.userinterface.uicolor3,
                            MathHelper.ToRadians(i * 7.2f - 90f), new Vector2(0f, 8), new Vector2(0.9f, 0.5f), 0, 1f);
                        }
                    }
                    if (stg.gsys.slowcnt > 0)
                    {
                        for (int i = 0; i < stg.gsys.slowcnt / 8; i++)
                        {
                            spriteBatch.Draw(stg.rankgauge2, new Vector2(570, 620) + stg.userinterface.uiquake, new Rectangle(0, 0, 64, 16), stg.userinterface.uicolor3,
                            MathHelper.ToRadians(i * 7.2f - 90f), new Vector2(0f, 8), new Vector2(0.9f, 0.5f), 0, 1f);
                        }
                    }
                    if (stg.saveData.showscore && stg.gametype == stg.GAMETYPE.ENDLESS)
                    {
                        // Life bar: the source width is life * 1.28 pixels, so life 50 reads 64
                        // pixels. The bar is then stretched 1.2 wide and squashed to 0.2 high.
                        spriteBatch.Draw(stg.lifegauge2, new Vector2(215, 84) + stg.userinterface.uiquake, new Rectangle(0, 0, (int)(stg.jiki.life * 1.28f), 16), Color.White, 0, new Vector2(0f, 8), new Vector2(1.2f, 0.2f), 0, 1f);
                    }
                }
            }
            spriteBatch.End();
            // Fourth pass, additive: ship shield and reflect effects, then enemy bullets and 2D
            // particles.
            spriteBatch.Begin(SpriteBlendMode.Additive);
            if (stg.gamemode == stg.GAMEMODE.INGAME)
            {
                if (stg.jiki.life > 0)
                {
                    //shield
                    spriteBatch.Draw(stg.jikiglowpic, new Vector2(stg.jiki.spos.X-32f, stg.jiki.spos.Y-32f), Color.White);
                    // The reflect shield shows while reflectforcecnt is above 10, pulsing in scale
                    // around 1.7.
                    if (stg.gsys.reflectforcecnt > 10)
                    {
                        spriteBatch.Draw(stg.reflectshieldpic, new Vector2(stg.jiki.spos.X, stg.jiki.spos.Y), new Rectangle(0, 0, 128, 128), Color.White, 0, new Vector2(64, 64), 1.7f+stg.func.getsin(stg.stagecnt*70)*0.03f, 0, 1f);
                    }
                    // After reflect ends, reflectfinishcnt drives a shield that fades while it
                    // grows. Alpha is reflectfinishcnt*17 and scale is 1.7 + (15 -
                    // reflectfinishcnt) * 0.3. A count of 15 gives alpha 255 at scale 1.7, and 5
                    // gives 85 at 4.7.
                    if (stg.efm.reflectfinishcnt > 0)
                    {
                        spriteBatch.Draw(stg.reflectshieldpic, new Vector2(stg.jiki.spos.X, stg.jiki.spos.Y), new Rectangle(0, 0, 128, 128), new Color((byte)255, (byte)255, (byte)255, (byte)(stg.efm.reflectfinishcnt * 17)), 0, new Vector2(64, 64), 1.7f + (15-stg.efm.reflectfinishcnt) * 0.3f, 0, 1f);
                    }
                }
                // Bullet sprite depends on pic. Pic 1 and pic 4 use their own textures, offset 64.
                // In arcade every other pic, and in endless pic 2, use ebulletpic offset 12.
                // Endless bullets with any other pic are left for the last pass. Every branch
                // repeats the same 20-count fade and frees expired slots the same way.
                for (int i = 0; i < stg.MAXBULLET; i++)
                {
                    if (stg.ebm.ebullet[i].life > 0 && stg.ebm.ebullet[i].cnt > 0)
                    {
                        if (stg.ebm.ebullet[i].pic == 1)
                        {
                            if (stg.ebm.ebullet[i].cnt < stg.ebm.ebullet[i].deadcnt - 20)
                            {
                                spriteBatch.Draw(stg.ebullet2pic, new Vector2(stg.ebm.ebullet[i].spos.X - 64f, stg.ebm.ebullet[i].spos.Y - 64f), Color.White);
                            }
                            else
                            {
                                float alpha = (stg.ebm.ebullet[i].deadcnt - stg.ebm.ebullet[i].cnt) / 20f;
                                spriteBatch.Draw(stg.ebullet2pic, new Vector2(stg.ebm.ebullet[i].spos.X - 64f, stg.ebm.ebullet[i].spos.Y - 64f), new Color(new Vector4(1, 1, 1, alpha)));
                                if (stg.ebm.ebullet[i].cnt > stg.ebm.ebullet[i].deadcnt)
                                {
                                    stg.ebm.ebullet[i].life = 0;
                                    stg.bulletindisplay--;
                                }
                            }
                        }
                        else if (stg.ebm.ebullet[i].pic == 4)
                        {
                            if (stg.ebm.ebullet[i].cnt < stg.ebm.ebullet[i].deadcnt - 20)
                            {
                                spriteBatch.Draw(stg.ebullet3pic, new Vector2(stg.ebm.ebullet[i].spos.X - 64f, stg.ebm.ebullet[i].spos.Y - 64f), Color.White);
                            }
                            else
                            {
                                float alpha = (stg.ebm.ebullet[i].deadcnt - stg.ebm.ebullet[i].cnt) / 20f;
                                spriteBatch.Draw(stg.ebullet3pic, new Vector2(stg.ebm.ebullet[i].spos.X - 64f, stg.ebm.ebullet[i].spos.Y - 64f), new Color(new Vector4(1, 1, 1, alpha)));
                                if (stg.ebm.ebullet[i].cnt > stg.ebm.ebullet[i].deadcnt)
                                {
                                    stg.ebm.ebullet[i].life = 0;
                                    stg.bulletindisplay--;
                                }
                            }
                        }
                        else if (stg.gametype == stg.GAMETYPE.ARCADE || stg.ebm.ebullet[i].pic == 2)
                        {
                            if (stg.ebm.ebullet[i].cnt < stg.ebm.ebullet[i].deadcnt - 20)
                            {
                                spriteBatch.Draw(stg.ebulletpic, new Vector2(stg.ebm.ebullet[i].spos.X-12f, stg.ebm.ebullet[i].spos.Y-12f), Color.White);
                            }
                            else
                            {
                                float alpha = (stg.ebm.ebullet[i].deadcnt - stg.ebm.ebullet[i].cnt)/20f;
                                spriteBatch.Draw(stg.ebulletpic, new Vector2(stg.ebm.ebullet[i].spos.X-12f, stg.ebm.ebullet[i].spos.Y-12f), new Color(new Vector4(1,1,1,alpha)));
                                if (stg.ebm.ebullet[i].cnt > stg.ebm.ebullet[i].deadcnt)
                                {
                                    stg.ebm.ebullet[i].life = 0;
                                    stg.bulletindisplay--;
                                }
                            }
                        }
                    }
                }

                //パーティクル
                for (int i = 0; i < stg.MAXPARTICLE2D; i++)
                {
                    // Particles show only for life 1 to 29. Alpha is life * 0.033, so life 29
                    // gives about 0.96, and the particle fades out as life falls. Type 0 uses the
                    // orange texture; any other type reuses ebullet2pic.
                    if (stg.efm.particle2d[i].life > 0 && stg.efm.particle2d[i].life < 30)
                    {
                        if (stg.efm.particle2d[i].type == 0)
                        {
                            spriteBatch.Draw(stg.particle_orange, new Vector2(stg.efm.particle2d[i].spos.X, stg.efm.particle2d[i].spos.Y), new Rectangle(0, 0, 64, 64), new Color(1, 1, 1, stg.efm.particle2d[i].life * 0.033f), 0, new Vector2(32, 32), 1f - stg.func.getcos(stg.efm.particle2d[i].life * 3), 0, 0);
                        }
                        else
                        {
                            spriteBatch.Draw(stg.ebullet2pic, new Vector2(stg.efm.particle2d[i].spos.X, stg.efm.particle2d[i].spos.Y), new Rectangle(0, 0, 128, 128), new Color(1, 1, 1, stg.efm.particle2d[i].life * 0.033f), 0, new Vector2(64, 64), 1f - stg.func.getcos(stg.efm.particle2d[i].life * 3), 0, 0);
                        }
                    }
                }
            }

            spriteBatch.End();
            // Last pass, default blending, endless only. pic 3 bullets use ebullet_revpic, and any
            // pic outside 1 to 4 uses ebullet_infpic, with the same fade and expiry rules.
            spriteBatch.Begin();
            if(stg.gamemode == stg.GAMEMODE.INGAME && stg.gametype == stg.GAMETYPE.ENDLESS)
            {
                for (int i = 0; i < stg.MAXBULLET; i++)
                {
                    if (stg.ebm.ebullet[i].life > 0 && stg.ebm.ebullet[i].cnt > 0 && stg.ebm.ebullet[i].pic != 1)
                    {
                        if (stg.ebm.ebullet[i].pic == 3)
                        {
                            if (stg.ebm.ebullet[i].cnt < stg.ebm.ebullet[i].deadcnt - 20)
                            {
                                spriteBatch.Draw(stg.ebullet_revpic, new Vector2(stg.ebm.ebullet[i].spos.X - 12f, stg.ebm.ebullet[i].spos.Y - 12f), Color.White);
                            }
                            else
                            {
                                float alpha = (stg.ebm.ebullet[i].deadcnt - stg.ebm.ebullet[i].cnt) / 20f;
                                spriteBatch.Draw(stg.ebullet_revpic, new Vector2(stg.ebm.ebullet[i].spos.X - 12f, stg.ebm.ebullet[i].spos.Y - 12f), new Color(new Vector4(1, 1, 1, alpha)));
                                if (stg.ebm.ebullet[i].cnt > stg.ebm.ebullet[i].deadcnt)
                                {
                                    stg.ebm.ebullet[i].life = 0;
                                    stg.bulletindisplay--;
                                }
                            }
                        }
                        else if (stg.ebm.ebullet[i].pic != 2 && stg.ebm.ebullet[i].pic != 4)
                        {
                            if (stg.ebm.ebullet[i].cnt < stg.ebm.ebullet[i].deadcnt - 20)
                            {
                                spriteBatch.Draw(stg.ebullet_infpic, new Vector2(stg.ebm.ebullet[i].spos.X - 12f, stg.ebm.ebullet[i].spos.Y - 12f), Color.White);
                            }
                            else
                            {
                                float alpha = (stg.ebm.ebullet[i].deadcnt - stg.ebm.ebullet[i].cnt) / 20f;
                                spriteBatch.Draw(stg.ebullet_infpic, new Vector2(stg.ebm.ebullet[i].spos.X - 12f, stg.ebm.ebullet[i].spos.Y - 12f), new Color(new Vector4(1, 1, 1, alpha)));
                                if (stg.ebm.ebullet[i].cnt > stg.ebm.ebullet[i].deadcnt)
                                {
                                    stg.ebm.ebullet[i].life = 0;
                                    stg.bulletindisplay--;
                                }
                            }
                        }
                    }
                }
            }
            spriteBatch.End();
            // The overlay is drawn after the last End, on top of everything this component has
            // drawn.
            stg.userinterface.DrawOverlay();
        }
    }
}
