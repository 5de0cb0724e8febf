/*
 * Runs up to three stage bosses: spawning, per-frame movement, contact damage, attack scheduling,
 * the death sequence and drawing. birthcheck (arcade stage 7) and infinitebirth (endless waves)
 * each take the lowest slot whose alive is 0, reset it, and fill attackdata with rows of (frame
 * count, attack type) that end at a row whose frame count is 0. They also start two distortion
 * effects at the boss's screen position. update calls moving for each live slot, which walks that
 * table, spawns minions, starts and plays out the death countdown, and clears alive when it ends.
 * All slots draw the single shared bossmodel, so the model last assigned by a spawn is used for
 * every live boss.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace _3DSTG
{
    /// <summary>
    /// Owns a fixed pool of three Boss objects that is reused across runs; a slot counts as free
    /// when its alive field is 0.
    /// </summary>
    public class BossManager
    {
        #region 宣言

        /// <summary>
        /// ハードモデル
        /// </summary>
        public ModelAsset bossmodel;

        /// <summary>
        /// 無限WV用ボスフラグ
        /// </summary>
        public int bossescapeflag;

        /// <summary>
        /// ボスクラス
        /// </summary>
        public Boss[] boss = new Boss[3];

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BossManager()
        {
            // The Boss instances are created once here, and initialize later resets fields on
            // these same objects rather than replacing them.
            bossescapeflag = 0;
            for (int a = 0; a < 3; a++)
            {
                boss[a] = new Boss();
            }
        }
        #endregion

        #region ロード
        /// <summary>
        /// Each ModelAsset goes into the same field, so afterwards bossmodel holds the last one
        /// loaded; birthcheck and infinitebirth assign it again for the chosen rank or level.
        /// </summary>
        public void load(ContentManager content)
        {
            bossmodel = new ModelAsset("Content/Models/character/rot_boss1", stg.content);
            bossmodel = new ModelAsset("Content/Models/character/rot_boss2", stg.content);
            bossmodel = new ModelAsset("Content/Models/character/rot_boss3", stg.content);
            bossmodel = new ModelAsset("Content/Models/character/rot_boss4", stg.content);
            bossmodel = new ModelAsset("Content/Models/character/rot_boss5", stg.content);
        }
        #endregion

        #region イニシャライズ
        /// <summary>
        /// Marks all three slots dead and zeroes their counters, type, parts and animation time.
        /// Position, movement and the attack table are not touched here because both spawn methods
        /// write them.
        /// </summary>
        public void initialize()
        {
            for (int a = 0; a < 3; a++)
            {
                boss[a].alive = 0;
                boss[a].life = 0;
                boss[a].cnt = 0;
                boss[a].deadcnt = 0;
                boss[a].type = 0;
                boss[a].AnimationIndex = 0;
                // The parts arrays are indexed 0 to 39 here and in both spawn methods, so Boss
                // must size them to at least 40.
                for (int b = 0; b < 40; b++)
                {
                    boss[a].partslife[b] = 0;
                    boss[a].partspos[b] = Vector3.Zero;
                    boss[a].partsspos[b] = Vector3.Zero;
                }

                // TimeSpan.Parse reads "0" as zero days, which gives a zero TimeSpan for the
                // animation clock.
                boss[a].CurrentTime = TimeSpan.Parse("0");

            }
            // Clears the endless escape countdown so a run that ended during an escape does not
            // carry it into the next run.
            bossescapeflag = 0;
        }
        #endregion

        #region 出現チェック
        /// <summary>
        /// Acts only in arcade mode on stage 7, and only on a call made while zonecnt is exactly
        /// 100. A second call at that same value would spawn into another free slot.
        /// </summary>
        public void birthcheck()
        {
            if (stg.gametype == stg.GAMETYPE.ARCADE && stg.currentstagerot == stg.ROTSTAGE.STAGE7)
            {
                if (stg.zonecnt == 100)
                {
                    // The switch has no default, so a rank outside 1 to 5 leaves bossmodel at
                    // whatever was assigned last.
                    int a, b, c;

                    //ハードモデル
                    switch (stg.gsys.rank)
                    {
                        case 1: bossmodel = new ModelAsset("Content/Models/character/rot_boss1", stg.content); break;
                        case 2: bossmodel = new ModelAsset("Content/Models/character/rot_boss2", stg.content); break;
                        case 3: bossmodel = new ModelAsset("Content/Models/character/rot_boss3", stg.content); break;
                        case 4: bossmodel = new ModelAsset("Content/Models/character/rot_boss4", stg.content); break;
                        case 5: bossmodel = new ModelAsset("Content/Models/character/rot_boss5", stg.content); break;
                    }

                    // Takes the lowest slot with alive 0. The scan stops only at a free slot, so
                    // the caller must leave one of the three free.
                    for (a = 0; boss[a].alive != 0; a++) { }
                    boss[a].alive = 1;
                    // Life comes from column 0 of the bdatarot row for this rank. moving reads
                    // column 2 of the row for boss.type as the contact distance, and type is set
                    // to the same rank below.
                    boss[a].life = stg.gdata.bdatarot[stg.gsys.rank, 0];
                    boss[a].cnt = 0;
                    boss[a].deadcnt = 0;
                    // The boss starts at X 10, Y 0 with no velocity. pos.Z is not written, so it
                    // keeps the slot's earlier value.
                    boss[a].pos.X = 10;
                    boss[a].pos.Y = 0;
                    boss[a].move.Y = 0;
                    boss[a].move.X = 0;
                    boss[a].type = stg.gsys.rank;
                    boss[a].attackcnt = 0;
                    boss[a].attacktype = 0;
                    boss[a].attacknumber = 0;

                    // Column 0 of each row is how many frames the phase lasts and becomes
                    // attackcnt; column 1 becomes attacktype. For rank 1 the boss runs 600 frames
                    // of type 31, then 300 of type 23, and so on through row 4. Row 5, with 0
                    // frames, sends moving back to row 0. Ranks 1 and 2 get identical tables, as
                    // do ranks 4 and 5.
                    switch (stg.gsys.rank)
                    {
                        case 1:
                            boss[a].attackdata[0, 0] = 600; boss[a].attackdata[0, 1] = 31;
                            boss[a].attackdata[1, 0] = 300; boss[a].attackdata[1, 1] = 23;
                            boss[a].attackdata[2, 0] = 400; boss[a].attackdata[2, 1] = 27;
                            boss[a].attackdata[3, 0] = 800; boss[a].attackdata[3, 1] = 28;
                            boss[a].attackdata[4, 0] = 800; boss[a].attackdata[4, 1] = 32;
                            boss[a].attackdata[5, 0] = 0;
                            break;

                        case 2:
                            boss[a].attackdata[0, 0] = 600; boss[a].attackdata[0, 1] = 31;
                            boss[a].attackdata[1, 0] = 300; boss[a].attackdata[1, 1] = 23;
                            boss[a].attackdata[2, 0] = 400; boss[a].attackdata[2, 1] = 27;
                            boss[a].attackdata[3, 0] = 800; boss[a].attackdata[3, 1] = 28;
                            boss[a].attackdata[4, 0] = 800; boss[a].attackdata[4, 1] = 32;
                            boss[a].attackdata[5, 0] = 0;
                            break;

                        case 3:
                            boss[a].attackdata[0, 0] = 400; boss[a].attackdata[0, 1] = 31;
                            boss[a].attackdata[1, 0] = 250; boss[a].attackdata[1, 1] = 23;
                            boss[a].attackdata[2, 0] = 500; boss[a].attackdata[2, 1] = 24;
                            boss[a].attackdata[3, 0] = 500; boss[a].attackdata[3, 1] = 28;
                            boss[a].attackdata[4, 0] = 500; boss[a].attackdata[4, 1] = 29;
                            boss[a].attackdata[5, 0] = 800; boss[a].attackdata[5, 1] = 33;
                            boss[a].attackdata[6, 0] = 0;
                            break;

                        case 4:
                            boss[a].attackdata[0, 0] = 500; boss[a].attackdata[0, 1] = 32;
                            boss[a].attackdata[1, 0] = 250; boss[a].attackdata[1, 1] = 23;
                            boss[a].attackdata[2, 0] = 500; boss[a].attackdata[2, 1] = 25;
                            boss[a].attackdata[3, 0] = 450; boss[a].attackdata[3, 1] = 28;
                            boss[a].attackdata[4, 0] = 450; boss[a].attackdata[4, 1] = 29;
                            boss[a].attackdata[5, 0] = 800; boss[a].attackdata[5, 1] = 33;
                            boss[a].attackdata[6, 0] = 0;
                            break;

                        case 5:
                            boss[a].attackdata[0, 0] = 500; boss[a].attackdata[0, 1] = 32;
                            boss[a].attackdata[1, 0] = 250; boss[a].attackdata[1, 1] = 23;
                            boss[a].attackdata[2, 0] = 500; boss[a].attackdata[2, 1] = 25;
                            boss[a].attackdata[3, 0] = 450; boss[a].attackdata[3, 1] = 28;
                            boss[a].attackdata[4, 0] = 450; boss[a].attackdata[4, 1] = 29;
                            boss[a].attackdata[5, 0] = 800; boss[a].attackdata[5, 1] = 33;
                            boss[a].attackdata[6, 0] = 0;
                            break;
                    }


                    // Every one of the 40 parts starts with 100 life.
                    for (b = 0; b < 40; b++)
                    {
                        boss[a].partslife[b] = 100;
                    }

                    // Projects the world position into viewport coordinates so the distortion
                    // effects below start at the boss's screen position.
                    boss[a].spos = stg.camera.viewport.Project(boss[a].pos, stg.projection, stg.view, stg.camera.gamematrix);

                    // Claims the first distortion slot whose life is 0. This effect runs for 85
                    // frames with type 1.
                    for (c = 0; stg.efm.distortion[c].life != 0; c++) { }
                    stg.efm.distortion[c].spos = boss[a].spos;
                    stg.efm.distortion[c].size = 0;
                    stg.efm.distortion[c].life = 85;
                    stg.efm.distortion[c].type = 1;

                    // The search runs again only after the first slot has life 85, so it lands on
                    // a different slot for the 90-frame type-10 effect.
                    for (c = 0; stg.efm.distortion[c].life != 0; c++) { }
                    stg.efm.distortion[c].spos = boss[a].spos;
                    stg.efm.distortion[c].size = 0;
                    stg.efm.distortion[c].life = 90;
                    stg.efm.distortion[c].type = 10;
                }
            }
        }
        /// <summary>
        /// Endless-mode spawn with no mode or zone check of its own. level selects the model and
        /// table and becomes the boss type. Life is read from bdatarot row level + 5, while
        /// moving's contact distance still reads row level.
        /// </summary>
        public void infinitebirth(int level)
        {


            int a, b, c, d;

            //ハードモデル
            switch (level)
            {
                case 1: bossmodel = new ModelAsset("Content/Models/character/rot_boss1", stg.content); break;
                case 2: bossmodel = new ModelAsset("Content/Models/character/rot_boss2", stg.content); break;
                case 3: bossmodel = new ModelAsset("Content/Models/character/rot_boss3", stg.content); break;
                case 4: bossmodel = new ModelAsset("Content/Models/character/rot_boss4", stg.content); break;
                case 5: bossmodel = new ModelAsset("Content/Models/character/rot_boss5", stg.content); break;
            }

            // Same free-slot rule as birthcheck: one of the three slots must have alive 0 or the
            // scan cannot stop.
            for (a = 0; boss[a].alive != 0; a++) { }
            boss[a].alive = 1;
            boss[a].life = stg.gdata.bdatarot[level + 5, 0];
            boss[a].cnt = 0;
            boss[a].deadcnt = 0;
            boss[a].pos.X = 10;
            boss[a].pos.Y = 0;
            boss[a].move.Y = 0;
            boss[a].move.X = 0;
            boss[a].type = level;
            boss[a].attackcnt = 0;
            boss[a].attacktype = 0;
            boss[a].attacknumber = 0;

            // Phase order comes from stg.func.bossattackrandomize, whose returned values are used
            // as row indexes. The terminating row is written at a fixed index equal to the attack
            // count, so the rows in front of it are all filled only if the returned values cover 0
            // up to that count minus one.
            switch (level)
            {
                case 1:
                    // Level 1 has four 300-frame phases; with the terminator at row 4 the cycle is
                    // four phases plus one wrap frame.
                    int[] f1 = stg.func.bossattackrandomize(4);
                    boss[a].attackdata[f1[0], 0] = 300; boss[a].attackdata[f1[0], 1] = 31;
                    boss[a].attackdata[f1[1], 0] = 300; boss[a].attackdata[f1[1], 1] = 23;
                    boss[a].attackdata[f1[2], 0] = 300; boss[a].attackdata[f1[2], 1] = 27;
                    boss[a].attackdata[f1[3], 0] = 300; boss[a].attackdata[f1[3], 1] = 32;
                    boss[a].attackdata[4, 0] = 0;
                    break;

                case 2:
                    int[] f2 = stg.func.bossattackrandomize(4);
                    boss[a].attackdata[f2[0], 0] = 300; boss[a].attackdata[f2[0], 1] = 34;
                    boss[a].attackdata[f2[1], 0] = 300; boss[a].attackdata[f2[1], 1] = 23;
                    boss[a].attackdata[f2[2], 0] = 300; boss[a].attackdata[f2[2], 1] = 36;
                    boss[a].attackdata[f2[3], 0] = 300; boss[a].attackdata[f2[3], 1] = 32;
                    boss[a].attackdata[4, 0] = 0;
                    break;

                case 3:
                    // Level 3 adds a fifth phase that is shorter, at 200 frames, and the
                    // terminator moves to row 5.
                    int[] f3 = stg.func.bossattackrandomize(5);
                    boss[a].attackdata[f3[0], 0] = 300; boss[a].attackdata[f3[0], 1] = 31;
                    boss[a].attackdata[f3[1], 0] = 300; boss[a].attackdata[f3[1], 1] = 34;
                    boss[a].attackdata[f3[2], 0] = 300; boss[a].attackdata[f3[2], 1] = 24;
                    boss[a].attackdata[f3[3], 0] = 300; boss[a].attackdata[f3[3], 1] = 28;
                    boss[a].attackdata[f3[4], 0] = 200; boss[a].attackdata[f3[4], 1] = 30;
                    boss[a].attackdata[5, 0] = 0;
                    break;

                case 4:
                    // Level 4 also has five phases, with the fifth one 400 frames long.
                    int[] f4 = stg.func.bossattackrandomize(5);
                    boss[a].attackdata[f4[0], 0] = 300; boss[a].attackdata[f4[0], 1] = 36;
                    boss[a].attackdata[f4[1], 0] = 300; boss[a].attackdata[f4[1], 1] = 23;
                    boss[a].attackdata[f4[2], 0] = 300; boss[a].attackdata[f4[2], 1] = 25;
                    boss[a].attackdata[f4[3], 0] = 300; boss[a].attackdata[f4[3], 1] = 35;
                    boss[a].attackdata[f4[4], 0] = 400; boss[a].attackdata[f4[4], 1] = 30;
                    boss[a].attackdata[5, 0] = 0;
                    break;

                case 5:
                    // Level 5 has six 300-frame phases and ends at row 6.
                    int[] f5 = stg.func.bossattackrandomize(6);
                    boss[a].attackdata[f5[0], 0] = 300; boss[a].attackdata[f5[0], 1] = 30;
                    boss[a].attackdata[f5[1], 0] = 300; boss[a].attackdata[f5[1], 1] = 37;
                    boss[a].attackdata[f5[2], 0] = 300; boss[a].attackdata[f5[2], 1] = 25;
                    boss[a].attackdata[f5[3], 0] = 300; boss[a].attackdata[f5[3], 1] = 28;
                    boss[a].attackdata[f5[4], 0] = 300; boss[a].attackdata[f5[4], 1] = 35;
                    boss[a].attackdata[f5[5], 0] = 300; boss[a].attackdata[f5[5], 1] = 33;
                    boss[a].attackdata[6, 0] = 0;
                    break;
            }


            // Every part starts with 100 life, as in the arcade spawn.
            for (b = 0; b < 40; b++)
            {
                boss[a].partslife[b] = 100;
            }

            // The screen position is needed right away because the two distortion effects below
            // start there.
            boss[a].spos = stg.camera.viewport.Project(boss[a].pos, stg.projection, stg.view, stg.camera.gamematrix);

            // The first distortion is the 85-frame type 1, taken from the first slot with life 0.
            for (c = 0; stg.efm.distortion[c].life != 0; c++) { }
            stg.efm.distortion[c].spos = boss[a].spos;
            stg.efm.distortion[c].size = 0;
            stg.efm.distortion[c].life = 85;
            stg.efm.distortion[c].type = 1;

            // The search runs again after the first slot has life 85, so the 90-frame type-10
            // effect lands in a different slot.
            for (d = 0; stg.efm.distortion[d].life != 0; d++) { }
            stg.efm.distortion[d].spos = boss[a].spos;
            stg.efm.distortion[d].size = 0;
            stg.efm.distortion[d].life = 90;
            stg.efm.distortion[d].type = 10;

        }
        #endregion

        #region アップデート
        /// <summary>
        /// 更新
        /// </summary>
        public void update()
        {
            // Slots are processed in index order 0, 1, 2. Any boss with alive above 0 is updated,
            // including one in its death countdown.
            for(int a=0; a<3; a++)
            {
                if (boss[a].alive > 0) moving(boss[a]);
            }
        }
        #endregion

        #region ドロー
        /// <summary>
        /// ドロー
        /// </summary>
        public void draw(TimeSpan ElapsedTime, GraphicsDevice graphicsDevice)
        {
            // Draws every live slot. A slot that has finished dying has alive 0 and is skipped.
            for (int a = 0; a < 3; a++)
            {
                if (boss[a].alive > 0) draw(boss[a], ElapsedTime, graphicsDevice);
            }
        }
        #endregion

        #region ボスの動き
        /// <summary>
        /// Per-frame logic for one boss, in this order: move, project to the screen, test contact
        /// with the player, advance the attack table, spawn arcade minions, fire bullets, start or
        /// run escape and death, and free the slot at the end.
        /// </summary>
        public void moving(Boss boss)
        {
            // cnt stops during debugpause. draw uses cnt below 90 for the fade-in, so the fade-in
            // also holds while paused.
            if (stg.debugpause == false) boss.cnt++;
            //移動
            boss.pos.X += boss.move.X;
            // Velocity is added before projection, so the spos computed next matches this frame's
            // position.
            boss.pos.Y += boss.move.Y;

            // hitquake counts down only while the game is not paused.
            if (boss.hitquake > 0 && stg.PAUSE == false) boss.hitquake--;

            // The screen position is recomputed every frame. It feeds the contact test, the death
            // blur centre and the item drops.
            boss.spos = stg.camera.viewport.Project(boss.pos, stg.projection, stg.view, stg.camera.gamematrix);

            // Contact is tested in screen space against jiki.spos, with the threshold taken from
            // bdatarot column 2 for this boss type. Both positions are Vector3, so their third
            // components also count toward the distance. A boss with no life left does no contact
            // damage.
            if (stg.jiki.invincible == 0 && Vector3.Distance(boss.spos, stg.jiki.spos) < stg.gdata.bdatarot[boss.type, 2] && boss.life > 0)
            {
                // Only endless mode takes a life away; arcade mode shows a miss message further
                // down instead.
                if (stg.gametype == stg.GAMETYPE.ENDLESS) stg.jiki.life--;
                // Setting invincible to 5 makes the first test above false until it is brought
                // back to 0 elsewhere, which stops a hit on every frame of overlap.
                stg.jiki.invincible = 5;
                stg.gsys.misseffectcnt = 5;
                // Each hit costs 50 rank count, clamped at 0; for example, 30 becomes -20 and then
                // 0.
                stg.gsys.rankcount -= 50;
                if (stg.gsys.rankcount < 0) stg.gsys.rankcount = 0;
                stg.gsys.itemgetcnt -= 20;
                if (stg.gsys.itemgetcnt < 0) stg.gsys.itemgetcnt = 0;
                if (stg.gametype == stg.GAMETYPE.ARCADE) stg.itm.createmissmessage(0);

                //ゲージ減少
                if (stg.gsys.gauge_bomb < 10000) stg.gsys.gauge_bomb -= 100;
                // The bomb gauge loses 100 only while it is below 10000 and is then clamped; for
                // example, 50 becomes 0, while 12000 is left as it is.
                if (stg.gsys.gauge_bomb < 0) stg.gsys.gauge_bomb = 0;

                // The rest records the hit and gives feedback: miss counter, sound flag, miss
                // effect at the player, saved hit count, left vibration and a 5-frame camera
                // shake.
                stg.gsys.misscount++;
                stg.snd.missSE = true;
                stg.efm.createmiss(stg.jiki.rotpos, 10);
                stg.saveData.hidan++;
                stg.vib_left = 1;
                stg.camera.quakecnt = 5;
                stg.camera.quakepower = 0.5f;
            }


            // Stores the player's position shifted by -10 on X, the same distance as the spawn X.
            boss.jikiaim = stg.jiki.rotpos - new Vector3(10, 0, 0);

            // The phase countdown does not run during debugpause.
            if (boss.attackcnt > 0 && stg.debugpause == false) boss.attackcnt--;
            // In endless mode, a countdown that reaches 60 drops straight to 0, so each phase ends
            // 60 frames early. A 300-frame row is loaded, counts 299 down to 60 over 240 frames,
            // and the next row loads on that same frame.
            if (stg.gametype == stg.GAMETYPE.ENDLESS && boss.attackcnt == 60) boss.attackcnt = 0;
            // Loads the row at attacknumber and moves the index one past it. From here on,
            // attacknumber is one more than the row that is running, which is why the arcade
            // triggers below test for row + 1.
            if (boss.attackcnt == 0)
            {
                boss.attackcnt = boss.attackdata[boss.attacknumber, 0];
                boss.attacktype = boss.attackdata[boss.attacknumber, 1];
                boss.attacknumber++;
                // Reaching the terminating row leaves attackcnt at 0 for one frame, with
                // attacktype taken from that row's column 1. The next frame finds attackcnt still
                // 0 and loads row 0.
                if (boss.attackcnt == 0) boss.attacknumber = 0;
            }

            // Minion spawns happen in arcade mode only and stop once any boss death countdown has
            // begun. Each trigger tests the running row (attacknumber - 1) and the remaining count
            // modulo a period.
            if (stg.gametype == stg.GAMETYPE.ARCADE && stg.gsys.bossdeadcnt == 0)
            {
                // Type 1 running row 3 (800 frames) fires at counts 800, 750 and so on down to 50,
                // 16 times in all. At count 0 the next row has already loaded, so that count never
                // fires.
                if (boss.type == 1 && boss.attacknumber == 4 && boss.attackcnt % 50 == 0)
                {
                    stg.enm.setpattern(1, 10, stg.enm.returnzako(), 5, 0);
                    stg.enm.setpattern(1, 10, stg.enm.returnzako(), 7, 0);
                }

                if (boss.type == 2)
                {
                    if (boss.attacknumber == 4 && boss.attackcnt % 50 == 0)
                    {
                        stg.enm.setpattern(2, 10, stg.enm.returnzako(), 5, 0);
                        stg.enm.setpattern(2, 10, stg.enm.returnzako(), 7, 0);
                    }

                    // Type 2 running row 2 (400 frames) fires at counts 400, 300, 200 and 100.
                    if (boss.attacknumber == 3 && boss.attackcnt % 100 == 0)
                    {
                        stg.enm.setpattern(2, 0, stg.enm.returnzako(), 34, 0, 9);
                    }
                }

                if (boss.type == 3)
                {
                    if (boss.attacknumber == 4 && boss.attackcnt % 50 == 0)
                    {
                        stg.enm.setpattern(2, 10, stg.enm.returnzako(), 5, 0);
                        stg.enm.setpattern(2, 10, stg.enm.returnzako(), 7, 0);
                    }

                    // Type 3 running row 4 (500 frames) fires this pair once, at count 260.
                    if (boss.attacknumber == 5 && boss.attackcnt % 260 == 0)
                    {
                        stg.enm.setpattern(7, 0, stg.enm.returnzako(), 35, 0, 6);
                        stg.enm.setpattern(7, 0, stg.enm.returnzako(), 34, 0, 9);
                    }

                    // In the same row, the other pair fires at counts 390 and 130, halfway between
                    // the first pair's spawn points.
                    if (boss.attacknumber == 5 && boss.attackcnt % 260 == 130)
                    {
                        stg.enm.setpattern(11, 0, stg.enm.returnzako(), 36, 0, 7);
                        stg.enm.setpattern(11, 0, stg.enm.returnzako(), 37, 0, 8);
                    }


                    // Type 3 running row 1 (250 frames) fires at counts 250, 170, 90 and 10,
                    // because 250 modulo 80 is 10.
                    if (boss.attacknumber == 2 && boss.attackcnt % 80 == 10)
                    {
                        stg.enm.setpattern(1, 0, stg.enm.returnzako(), 36, 0, 20);
                        stg.enm.setpattern(1, 0, stg.enm.returnzako(), 37, 0, 21);
                    }
                }

                if (boss.type == 4)
                {
                    if (boss.attacknumber == 4 && boss.attackcnt % 50 == 0)
                    {
                        stg.enm.setpattern(3, 10, stg.enm.returnzako(), 5, 0);
                        stg.enm.setpattern(3, 10, stg.enm.returnzako(), 7, 0);
                    }

                    // Type 4 running row 4 (450 frames) fires this pair at counts 400 and 200.
                    if (boss.attacknumber == 5 && boss.attackcnt % 200 == 0)
                    {
                        stg.enm.setpattern(7, 0, stg.enm.returnzako(), 35, 0, 6);
                        stg.enm.setpattern(7, 0, stg.enm.returnzako(), 34, 0, 9);
                    }

                    // The other pair fires at counts 300 and 100.
                    if (boss.attacknumber == 5 && boss.attackcnt % 200 == 100)
                    {
                        stg.enm.setpattern(11, 0, stg.enm.returnzako(), 36, 0, 7);
                        stg.enm.setpattern(11, 0, stg.enm.returnzako(), 37, 0, 8);
                    }

                    if (boss.attacknumber == 2 && boss.attackcnt % 80 == 10)
                    {
                        stg.enm.setpattern(2, 0, stg.enm.returnzako(), 36, 0, 20);
                        stg.enm.setpattern(2, 0, stg.enm.returnzako(), 37, 0, 21);
                    }

                    // During row 5 (800 frames) a single enemy is created every 10 frames, but
                    // only while stagecnt is below 11070.
                    if (boss.attacknumber == 6 && boss.attackcnt % 10 == 0 && stg.stagecnt < 11070)
                    {
                        stg.enm.enemycreate(stg.enm.returnzako(), 42, 0);
                    }
                }

                if (boss.type == 5)
                {
                    if (boss.attacknumber == 4 && boss.attackcnt % 50 == 0)
                    {
                        stg.enm.setpattern(4, 10, stg.enm.returnzako(), 5, 0);
                        stg.enm.setpattern(4, 10, stg.enm.returnzako(), 7, 0);
                    }

                    // Type 5 running row 4 (450 frames) fires this pair at counts 360 and 180.
                    if (boss.attacknumber == 5 && boss.attackcnt % 180 == 0)
                    {
                        stg.enm.setpattern(7, 5, stg.enm.returnzako(), 35, 0, 6);
                        stg.enm.setpattern(7, 5, stg.enm.returnzako(), 34, 0, 22);
                    }

                    // The other pair fires at counts 450, 270 and 90, three times, because 450
                    // modulo 180 is 90.
                    if (boss.attacknumber == 5 && boss.attackcnt % 180 == 90)
                    {
                        stg.enm.setpattern(11, 5, stg.enm.returnzako(), 36, 0, 20);
                        stg.enm.setpattern(11, 5, stg.enm.returnzako(), 37, 0, 8);
                    }

                    if (boss.attacknumber == 2 && boss.attackcnt % 80 == 10)
                    {
                        stg.enm.setpattern(3, 0, stg.enm.returnzako(), 36, 0, 20);
                        stg.enm.setpattern(3, 0, stg.enm.returnzako(), 37, 0, 21);
                    }

                    // Same as type 4 but every 6 frames, so about 133 spawns over the 800-frame
                    // row while stagecnt is below 11070.
                    if (boss.attacknumber == 6 && boss.attackcnt % 6 == 0 && stg.stagecnt < 11070)
                    {
                        stg.enm.enemycreate(stg.enm.returnzako(), 42, 0);
                    }
                }

            }

            // Boss bullets stop as soon as any death countdown starts, even if life is left.
            if (boss.life > 0 && boss.deadcnt == 0 && stg.debugpause == false) stg.ebm.bossdanmaq(boss);

            // An arcade time limit: a boss still present while stagecnt is in the window from
            // 12820 up to 12920 begins the 290-frame death sequence without losing its life.
            // Contact damage still applies because life stays above 0.
            if (stg.gametype == stg.GAMETYPE.ARCADE && boss.deadcnt == 0 && stg.stagecnt >= 12820 && stg.stagecnt < 12920)
            {
                boss.deadcnt = 290;
                stg.gsys.bossdeadcnt = 290;
            }

            // A boss beaten in arcade mode starts the same 290-frame sequence and records its type
            // (1 to 5, stored at index type - 1). The five flags are then recounted into
            // jisseki[9]. A boss ended by the time limit already has deadcnt set, so it is never
            // recorded here.
            if (stg.gametype == stg.GAMETYPE.ARCADE && boss.life <= 0 && boss.deadcnt == 0)
            {
                boss.deadcnt = 290;
                stg.gsys.bossdeadcnt = 290;
                if (stg.saveData.bossbeatflagshort[boss.type - 1] == false) stg.saveData.bossbeatflagshort[boss.type - 1] = true;

                int cnt = 0;
                if (stg.saveData.bossbeatflagshort[0]) cnt++;
                if (stg.saveData.bossbeatflagshort[1]) cnt++;
                if (stg.saveData.bossbeatflagshort[2]) cnt++;
                if (stg.saveData.bossbeatflagshort[3]) cnt++;
                if (stg.saveData.bossbeatflagshort[4]) cnt++;
                stg.saveData.jisseki[9] = cnt;
            }
            // Endless bosses die over 190 frames. The beaten flag is set only when the no-damage
            // flag holds and zonecnt is under 500 + 100 × wavesector; for example, wavesector 2
            // requires a zonecnt under 700.
            if (stg.gametype == stg.GAMETYPE.ENDLESS && boss.life <= 0 && boss.deadcnt == 0)
            {
                boss.deadcnt = 190;
                stg.gsys.bossdeadcnt = 190;
                if (stg.gsys.inf_nodamage && stg.zonecnt < 500 + stg.gsys.wavesector * 100)
                {
                    stg.saveData.bossbeatflaginfinite[boss.type - 1] = true;
                    int cnt = 0;
                    if (stg.saveData.bossbeatflaginfinite[0]) cnt++;
                    if (stg.saveData.bossbeatflaginfinite[1]) cnt++;
                    if (stg.saveData.bossbeatflaginfinite[2]) cnt++;
                    if (stg.saveData.bossbeatflaginfinite[3]) cnt++;
                    if (stg.saveData.bossbeatflaginfinite[4]) cnt++;
                    stg.saveData.jisseki[20] = cnt;
                }
            }

            // An endless boss still present at zonecnt 1000 + 200 × wavesector (1400 for
            // wavesector 2) starts a 200-frame escape. bossescapeflag belongs to the manager, not
            // the slot, so every live slot's call decrements it and moves its own boss.
            if (stg.gametype == stg.GAMETYPE.ENDLESS && stg.zonecnt >= 1000 + stg.gsys.wavesector * 200 && boss.deadcnt == 0 && bossescapeflag == 0 && boss.life > 0) bossescapeflag = 200;
            // While escaping, the boss drifts 0.1 right per frame, 20 units over the full
            // countdown. At the end life and alive are cleared directly, skipping the death
            // sequence and its item drops.
            if (bossescapeflag > 0)
            {
                bossescapeflag--;
                boss.pos.X += 0.1f;
                if (bossescapeflag <= 0)
                {
                    boss.life = 0;
                    boss.alive = 0;
                }
            }
            // deadcnt is decremented before use, so the arcade sequence sees values 289 to 0 and
            // the endless one 189 to 0.
            if (boss.deadcnt > 0)
            {
                boss.deadcnt--;
                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    // The shake and blur grow as the countdown falls. In arcade mode, deadcnt 100
                    // gives (200 × 0.02) = 4 for shake, and deadcnt 0 gives 6 for shake and 9 for
                    // blur.
                    stg.camera.quakecnt = (int)((300 - boss.deadcnt) * 0.02f);
                    stg.camera.quakepower = (int)((300 - boss.deadcnt) * 0.02f);
                    stg.camera.blurpower = (int)((300 - boss.deadcnt) * 0.03f);
                }
                else
                {
                    // The endless ramp is based on 200 and rises faster; at deadcnt 0, shake is 5
                    // and blur is 7.
                    stg.camera.quakecnt = (int)((200 - boss.deadcnt) * 0.025f);
                    stg.camera.quakepower = (int)((200 - boss.deadcnt) * 0.025f);
                    stg.camera.blurpower = (int)((200 - boss.deadcnt) * 0.035f);
                }
                // The blur centre is in 0 to 1 screen fractions; for example, spos.X 640 on a
                // 1280-wide display gives 0.5.
                stg.camera.blurx = boss.spos.X / stg.DISPLAYWIDTH;
                stg.camera.blury = boss.spos.Y / stg.DISPLAYHEIGHT;

                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    // In arcade mode, each frame shifts the bloom settings. Over 290 frames the
                    // threshold falls by 0.58 and base intensity by 0.87, and this code does not
                    // restore them.
                    stg.gBloomThreshold -= 0.002f;
                    stg.gBloomIntensity += 0.002f;
                    stg.gBaseIntensity -= 0.003f;
                    stg.gBlurAmount += 0.002f;
                    stg.gBloomSaturation += 0.002f;
                }

                // Vibration alternates every 10 frames. On multiples of 20 both motors match; in
                // arcade mode at deadcnt 100 both are 0.4 + 200 × 0.002 = 0.8.
                if (boss.deadcnt % 20 == 0)
                {
                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                    {
                        stg.vib_right = 0.4f + ((300 - boss.deadcnt) * 0.002f);
                        stg.vib_left = 0.4f + ((300 - boss.deadcnt) * 0.002f);
                    }
                    else
                    {
                        stg.vib_right = 0.4f + ((200 - boss.deadcnt) * 0.002f);
                        stg.vib_left = 0.4f + ((200 - boss.deadcnt) * 0.002f);
                    }
                }
                // Ten frames later the left motor runs 0.2 higher; at deadcnt 90 in arcade mode,
                // right is 0.82 and left is 1.02.
                if (boss.deadcnt % 20 == 10)
                {
                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                    {
                        stg.vib_right = 0.4f + ((300 - boss.deadcnt) * 0.002f);
                        stg.vib_left = 0.6f + ((300 - boss.deadcnt) * 0.002f);
                    }
                    else
                    {
                        stg.vib_right = 0.4f + ((200 - boss.deadcnt) * 0.002f);
                        stg.vib_left = 0.6f + ((200 - boss.deadcnt) * 0.002f);
                    }
                }

                // The explosion period is (int)(deadcnt × 0.1) + 5, so it shortens from 30 frames
                // at deadcnt 250 to 7 at deadcnt 20. The plain and blue effects use remainders 0
                // and 3, so they alternate within each period.
                if (stg.stagecnt % ((int)(boss.deadcnt * 0.1f) + 5) == 0) stg.efm.create(boss.pos, 100);
                if (stg.stagecnt % ((int)(boss.deadcnt * 0.1f) + 5) == 3) stg.efm.createblueexplo(boss.pos, 100);

                // Passes boss.pos to stg.snd.updateenm before the cues below, which all play
                // through stg.snd.audioemitter.
                stg.snd.updateenm(boss.pos);

                // Between deadcnt 199 and 31, a random explosion cue plays when deadcnt divides by
                // deadcnt / 20 + 3. That means every 12 frames near 180 (180 / 20 = 9, + 3), and
                // every 5 near 40.
                if (boss.deadcnt < 200 && boss.deadcnt > 30 && boss.deadcnt % ((boss.deadcnt / 20) + 3) == 0)
                {
                    // The random value is scaled by 10.99 and truncated, so a value from 0 to 1
                    // picks one of the cases 0 to 10; any other result matches no case and plays
                    // nothing.
                    switch ((int)(stg.getrndf() * 10.99f))
                    {
                        case 0: stg.snd.soundBank.PlayCue("se_explosion8", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 1: stg.snd.soundBank.PlayCue("se_explosion10", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 2: stg.snd.soundBank.PlayCue("se_explosion9", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 3: stg.snd.soundBank.PlayCue("se_explosion7", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 4: stg.snd.soundBank.PlayCue("se_explosion6", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 5: stg.snd.soundBank.PlayCue("se_explosion5", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 6: stg.snd.soundBank.PlayCue("se_explosion2", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 7: stg.snd.soundBank.PlayCue("se_explosion8", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 8: stg.snd.soundBank.PlayCue("se_explosion9", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 9: stg.snd.soundBank.PlayCue("se_explosion10", stg.snd.audiolistener, stg.snd.audioemitter); break;
                        case 10: stg.snd.soundBank.PlayCue("exp5", stg.snd.audiolistener, stg.snd.audioemitter); break;
                    }
                }

                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    // The boss explosion cue plays 20 frames into each mode's sequence: at 270 of
                    // 290 in arcade mode and at 170 of 190 in endless mode.
                    if (boss.deadcnt == 270) stg.snd.soundBank.PlayCue("se_explosionboss1", stg.snd.audiolistener, stg.snd.audioemitter);
                }
                else
                {
                    if (boss.deadcnt == 170) stg.snd.soundBank.PlayCue("se_explosionboss1", stg.snd.audiolistener, stg.snd.audioemitter);
                }

                // The final blast plays 20 frames before the slot is freed. Items are dropped at
                // this point only in endless mode.
                if (boss.deadcnt == 20)
                {
                    stg.snd.soundBank.PlayCue("se_bigexplo", stg.snd.audiolistener, stg.snd.audioemitter);
                    stg.snd.soundBank.PlayCue("se_bigexploback", stg.snd.audiolistener, stg.snd.audioemitter);

                    //ボスアイテム
                    if (stg.gametype == stg.GAMETYPE.ENDLESS)
                    {
                        // Endless bosses drop one type-5 item. Waves 30, 80 and 130 add one more,
                        // and waves 40, 90 and 140 add two more.
                        stg.itm.create(boss.spos, 5);

                        if (stg.gsys.wave % 50 == 30 && stg.gsys.wave < 150) stg.itm.create(boss.spos, 5);
                        if (stg.gsys.wave % 50 == 40 && stg.gsys.wave < 150)
                        {
                            stg.itm.create(boss.spos, 5);
                            stg.itm.create(boss.spos, 5);
                        }

                        // Wave 50 adds four more type-5 items, and wave 100 adds one item each of
                        // types 0, 1, 3, 4 and 6.
                        if (stg.gsys.wave == 50)
                        {
                            stg.itm.create(boss.spos, 5);
                            stg.itm.create(boss.spos, 5);
                            stg.itm.create(boss.spos, 5);
                            stg.itm.create(boss.spos, 5);
                        }

                        if (stg.gsys.wave == 100)
                        {
                            stg.itm.create(boss.spos, 0);
                            stg.itm.create(boss.spos, 1);
                            stg.itm.create(boss.spos, 3);
                            stg.itm.create(boss.spos, 4);
                            stg.itm.create(boss.spos, 6);
                        }
                    }
                }

                // During the last 250 frames, bursts come every (int)(deadcnt × 0.02) + 2 frames:
                // 6 frames at deadcnt 200 and 2 below deadcnt 50. Each burst adds 3 explosion and
                // 3 smoke particles, a Projectile and 18 sparks, raising stg.particle by 24.
                if (boss.deadcnt < 250 && stg.stagecnt % ((int)(boss.deadcnt * 0.02f) + 2) == 0)
                {
                    for (int a = 0; a < 3; a++)
                    {
                        stg.explosionParticles.AddParticle(boss.pos, Vector3.Zero);
                        stg.explosionSmokeParticles.AddParticle(boss.pos, Vector3.Zero);
                        stg.particle += 2;
                    }
                    stg.projectiles.Add(new Projectile(stg.explosionParticles, stg.explosionSmokeParticles, stg.projectileTrailParticles, boss.pos, 1));

                    for (int a = 0; a < 18; a++)
                    {
                        stg.sparkParticles.AddParticle(boss.pos, Vector3.Zero);
                        stg.particle += 1;
                    }
                }
                // At 0 the slot is freed, so update and draw skip it from the next frame on.
                if (boss.deadcnt == 0)
                {
                    //倍率ボーナス
                    if (stg.saveData.showlasermultiplier && stg.gametype == stg.GAMETYPE.ENDLESS)
                    {
                        int cnt;
                        // When the endless multiplier display is on, it claims the first free
                        // multidraw entry for 60 frames. The multiplier, truncated to int, is
                        // shown at the boss position shifted by -2 on X and scattered in
                        // proportion to that multiplier.
                        for (cnt = 0; stg.efm.multidraw[cnt].life != 0; cnt++) { }
                        stg.efm.multidraw[cnt].life = 60;
                        stg.efm.multidraw[cnt].multi = (int)stg.gsys.infinitemultiplier;
                        // With multiplier 10 and getrndf between 0 and 1, X falls within ±1.5 of
                        // pos.X − 2, and Y and Z within ±3.5 of the boss position.
                        stg.efm.multidraw[cnt].pos.X = -2 + boss.pos.X + (stg.getrndf() - 0.5f) * (int)stg.gsys.infinitemultiplier * 0.3f;
                        stg.efm.multidraw[cnt].pos.Y = boss.pos.Y + (stg.getrndf() - 0.5f) * (int)stg.gsys.infinitemultiplier * 0.7f;
                        stg.efm.multidraw[cnt].pos.Z = boss.pos.Z + (stg.getrndf() - 0.5f) * (int)stg.gsys.infinitemultiplier * 0.7f;

                    }
                    boss.alive = 0;
                }
            }
        }
        #endregion

        #region ドロー
        /// <summary>
        /// ドロー
        /// </summary>
        public void draw(Boss boss, TimeSpan ElapsedTime, GraphicsDevice graphicsDevice)
        {
            // Repeats the live check so the method is also safe to call directly for a dead slot.
            if (boss.alive > 0)
            {
                // For the first 90 frames of cnt the boss is blended in using a blend factor from
                // getsin. Because of integer division, cnt / 2 changes every two frames, so the
                // factor does too.
                if (boss.cnt < 90)
                {
                    graphicsDevice.RenderState.AlphaBlendEnable = true;
                    graphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
                    graphicsDevice.RenderState.SourceBlend = Blend.BlendFactor;
                    graphicsDevice.RenderState.DestinationBlend = Blend.SourceAlpha;
                    // Types 4 and 5 use the inverse blend factor for the source, and type 4 also
                    // uses source colour for the destination, so their fade-in looks different
                    // from types 1 to 3.
                    if (boss.type == 4)
                    {
                        graphicsDevice.RenderState.SourceBlend = Blend.InverseBlendFactor;
                        graphicsDevice.RenderState.DestinationBlend = Blend.SourceColor;
                    }
                    if (boss.type == 5)
                    {
                        graphicsDevice.RenderState.SourceBlend = Blend.InverseBlendFactor;
                        graphicsDevice.RenderState.DestinationBlend = Blend.SourceAlpha;
                    }
                    graphicsDevice.RenderState.BlendFactor = new Color(stg.func.getsin(boss.cnt / 2), stg.func.getsin(boss.cnt / 2), stg.func.getsin(boss.cnt / 2), stg.func.getsin(boss.cnt / 2));
                }
                else
                {
                    // After the fade-in, the source is One and the destination Zero, so the model
                    // overwrites what is behind it. AlphaBlendEnable is not set in this branch and
                    // keeps the device's current value.
                    graphicsDevice.RenderState.AlphaBlendOperation = BlendFunction.Add;
                    graphicsDevice.RenderState.SourceBlend = Blend.One;
                    graphicsDevice.RenderState.DestinationBlend = Blend.Zero;
                }

                // The world matrix is identity and boss.pos is not passed to this call. Every slot
                // draws the same shared bossmodel.
                stg.shadowComponent.World = Matrix.Identity;
                stg.shadowComponent.Inverselit = false;
                stg.shadowComponent.DrawBoss(bossmodel.CrosswalkModel, "Render", stg.view, stg.projection, graphicsDevice, ElapsedTime);
                // Blending is switched off after each boss so later draws do not inherit the
                // fade-in blend states.
                graphicsDevice.RenderState.AlphaBlendEnable = false;
            }
        }
        #endregion
    }
}
