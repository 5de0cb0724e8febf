/*
 * Spawns, steps and retires the enemies of a shooting game, driven once per frame from the shared
 * stg object. birthcheck reads the game type, stage, zonecnt, wave counters and rank, then either
 * creates enemies at once through enemycreate or queues groups through setpattern, and it drains
 * that queue into enemycreate on later calls. update hands each live pool slot to moving, which
 * applies velocity, tests ramming against the ship, asks movefunc for the per-type path, fires
 * through stg.ebm and culls enemies that leave the play box. dead starts a 30-frame countdown that
 * moving turns into item and object drops before the slot is freed. stg.enemyindisplay rises with
 * each spawn and falls with each slot that moving frees.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{//**************************************************************************
    /// <summary>
    /// Owns the fixed enemy pool and the spawn-pattern queue. It spawns waves by stage and game
    /// mode, steps every live enemy each frame, and runs the death sequence with item drops and
    /// rank scoring.
    /// </summary>
    public class EnemyManager
    {
        /// <summary>
        /// Filled by load, one model per content path listed there.
        /// </summary>
        public ModelAsset zako1, zako2, zako3, middle1, middle2, middle3, middle4, itemcarrier;
        /// <summary>
        /// Fixed pool of 150 slots. A slot with alive equal to 0 is free and gets reused by
        /// enemycreate; nothing is ever removed from the array.
        /// </summary>
        public Enemy[] enemy = new Enemy[stg.MAXENEMY];
        /// <summary>
        /// Pending spawn patterns. A slot with life equal to 0 is free; setpattern fills the first
        /// free one and birthcheck drains it.
        /// </summary>
        public Enemypattern[] enemypattern = new Enemypattern[20];
        /// <summary>
        /// Index of the slot most recently filled by setpattern. It is reset to 0 and rescanned on
        /// every call.
        /// </summary>
        public int      epatno;
        /// <summary>
        /// Scratch rotation shared by the circling move types in movefunc. It is rebuilt before
        /// each use, so no value carries over between enemies.
        /// </summary>
        public Matrix ypr;
        /// <summary>
        /// Named move kinds. movefunc switches on the raw int movetype, and its case numbers do not
        /// all match this enum's order.
        /// </summary>
        public enum MV
        {
            /// <summary>
            /// Members take the values 0 upward in the order written, with no explicit numbers.
            /// </summary>
            NOMOVE,
            RANDOM_STRAIGHT_SLOW, RANDOM_STRAIGHT_FAST, RANDOM_STOP_RETURN,
            RANDOM_STOP_RETURN_LONG,
            STRAIGHT_UP_SLOW, STRAIGHT_UP_FAST, STRAIGHT_DOWN_SLOW,STRAIGHT_DOWN_FAST,  //**5,6,7,8
            STRAIGHT_SPECIAL, STRAIGHT_SPECIAL2,  STRAIGHT_SPECIAL_FAR,
            CENTER_STOP_RETURN,
            UP_TO_DOWN_SLOW, UP_TO_DOWN_FAST, UP_TO_DOWN_SLOW_BACK,
            DOWN_TO_UP_SLOW, DOWN_TO_UP_FAST, DOWN_TO_UP_SLOW_BACK,
            SPIRAL_SLOW,
            SPIRAL_FAST1, SPIRAL_FAST2, SPIRAL_FAST3, SPIRAL_FAST4, SPIRAL_FAST5,  SPIRAL_FAST6, SPIRAL_FAST_VAR, SPIRAL_FAST_VAR2,
            SPIRAL, SPIRAL2,
            IN_STOP_AIM_SPECIAL_RIGHT,//**30
            IN_STOP_AIM_SPECIAL_UP,IN_STOP_AIM_SPECIAL_DOWN,IN_STOP_AIM_SPECIAL_LEFT,
            IN_STOP_AIM_SPECIAL_LEFT2,IN_STOP_AIM_SPECIAL_RIGHT2,IN_STOP_AIM_SPECIAL_UP2,IN_STOP_AIM_SPECIAL_DOWN2,
            IN_STOP_AIM_SPECIAL_LEFT_INF,IN_STOP_AIM_SPECIAL_RIGHT_INF,IN_STOP_AIM_SPECIAL_UP_INF,IN_STOP_AIM_SPECIAL_DOWN_INF,//**38,39,40,41,
            RANDOM_STRAIGHT_VERYFAST,
            GOTO_SCREEN_CENTER,RANDOM_2_JIKI,JIKI_AIM,
            RAPIDIN_STOP_AIM_SPECIAL_LEFT_INF,RAPIDIN_STOP_AIM_SPECIAL_RIGHT_INF,

            /// <summary>
            /// MAX is 48, one past the last named kind; movefunc has a case for each number from 0
            /// to 47.
            /// </summary>
            MAX,
        }
         //*****************************************************************************************
        public EnemyManager()
        {
            // Every slot is filled once here so later code can index any element without a null
            // check.
            for (int i = 0; i < stg.MAXENEMY; i++) enemy[i] = new Enemy();
            // The count 20 must stay equal to the size given to enemypattern and to the loop
            // bounds in initialize and birthcheck, which all use the same literal.
            for (int i = 0; i < 20; i++) enemypattern[i] = new Enemypattern();
        }
        //*****************************************************************************************
        public void load(ContentManager content)
        {
            // Each asset is built from a content path through the given ContentManager; calling
            // load again replaces all eight fields with new ModelAsset objects.
            zako1 = new ModelAsset("Content/Models/character/rot_zako1", content);
            zako2 = new ModelAsset("Content/Models/character/rot_zako2", content);
            zako3 = new ModelAsset("Content/Models/character/rot_zako3", content);
            middle1 = new ModelAsset("Content/Models/character/rot_middle1", content);
            middle2 = new ModelAsset("Content/Models/character/rot_middle2", content);
            middle3 = new ModelAsset("Content/Models/character/rot_middle3", content);
            middle4 = new ModelAsset("Content/Models/character/rot_middle4", content);
            itemcarrier = new ModelAsset("Content/Models/character/rot_itemcarrier", content);
       }
        //*****************************************************************************************
        public void initialize()
        {
            // Puts every pool slot and pattern slot back to the free state so a new run starts
            // with no enemies or queued waves.
            for (int i = 0; i < stg.MAXENEMY; i++)
            {
              // alive 0 is the free mark that enemycreate scans for and that update checks before
              // it calls moving.
              enemy[i].life=0;
              enemy[i].alive = 0;
              enemy[i].life = 0;
              enemy[i].cnt = 0;
              enemy[i].deadcnt = 0;
              enemy[i].type = 0;
              enemy[i].var = 0;
              enemy[i].AnimationIndex = 0;
              // Parsing "0" yields a zero TimeSpan, so animation restarts from its beginning.
              enemy[i].CurrentTime= TimeSpan.Parse("0"); 
            }
            // life 0 frees a pattern slot for setpattern and makes birthcheck skip it; pause, type
            // and the other pattern fields are left as they are because setpattern writes all of
            // them again.
            for (int i = 0; i < 20; i++)
            {
                enemypattern[i].life = 0;
                enemypattern[i].cnt = 0;
                enemypattern[i].spcnt = 0;
            }
        }
        //*****************************************************************************************
        public void update()
        {
            // Only slots with alive above 0 are stepped. Dying enemies keep alive at 1 while
            // deadcnt counts down, so their drop sequence also runs from here.
            for (int i = 0; i < stg.MAXENEMY; i++) if (enemy[i].alive>0)moving(enemy[i]);
        }
        //*****************************************************************************************
        public void draw(TimeSpan ElapsedTime)
        { 
        }
        //*****************************************************************************************
        public void moving(Enemy enemy)
        {
            // cnt starts at 0 in enemycreate, so the first call sees cnt equal to 1. Every move
            // type in movefunc does its setup on that frame.
            enemy.cnt++;

            // Motion is applied before movefunc runs, so a velocity set by movefunc takes effect
            // on the next frame. Dead enemies (life 0) freeze in place while their drop sequence
            // plays.
            if (enemy.life > 0)
            {
                //*** polation ***
                enemy.pos.X += enemy.move.X;
                enemy.pos.Y += enemy.move.Y;
                enemy.pos.Z += enemy.move.Z;
            }

            // The hit-flash counter only runs down while the game is unpaused.
            if (enemy.hitquake > 0 && stg.PAUSE == false) enemy.hitquake--;

            // Projected screen position in pixels. It feeds the ship collision test, the frame-in
            // check and the death bonus distance.
            enemy.spos = stg.camera.viewport.Project(enemy.pos,
                                                    stg.projection,
                                                    stg.view,
                                                     stg.camera.gamematrix);

            // Vector from this enemy to the ship. The homing and aiming move types normalize it,
            // so only its direction matters there.
            enemy.jikiaim = stg.jiki.rotpos - enemy.pos;
            //****************************************
            // jiki collision
            //****************************************
            if (stg.debugpause == false && stg.debugcamera == false && stg.jiki.invincible <= 0
                     && enemy.life > 0 && Vector3.Distance(enemy.spos, stg.jiki.spos) < stg.gdata.edatarot[enemy.type, 2])
            {
                // Ramming costs the enemy one life. dead runs only when this takes life to 0 or
                // below, so tougher types survive the contact.
                enemy.life--;

                // dead receives the projected position, which it uses as the blur centre; the
                // penalties below apply whether or not the contact was fatal.
                if (enemy.life <= 0) dead(enemy, enemy.spos);   // **DEAD**

                //*** damage ***
                if (stg.gametype == stg.GAMETYPE.ENDLESS) stg.jiki.life -= 5;
                // While invincible stays above 0 this whole block is skipped, so setting 30 keeps
                // the same contact from being charged again on the frames right after.
                stg.jiki.invincible = 30;
                stg.gsys.misseffectcnt = 5;
                // Penalties are clamped at 0. For example, a rankcount of 150 becomes 0, not -50.
                stg.gsys.rankcount -= 200;
                if (stg.gsys.rankcount < 0) stg.gsys.rankcount = 0;
                stg.gsys.itemgetcnt -= 100;
                if (stg.gsys.itemgetcnt < 0) stg.gsys.itemgetcnt = 0;
                if (stg.gametype == stg.GAMETYPE.ARCADE) stg.itm.createmissmessage(1);
                // The bomb gauge is only reduced while it is below 10000, so a gauge at or above
                // 10000 keeps its value through a hit.
                if (stg.gsys.gauge_bomb < 10000) stg.gsys.gauge_bomb -= 100;
                if (stg.gsys.gauge_bomb < 0) stg.gsys.gauge_bomb = 0;

                // misscount and the saved hidan tally each rise by one per charged contact, and in
                // endless mode the no-damage flag is cleared.
                stg.gsys.misscount++;
                if (stg.gametype == stg.GAMETYPE.ENDLESS) stg.gsys.inf_nodamage = false;
                stg.snd.missSE = true;
                stg.efm.createmiss(stg.jiki.rotpos, 150);
                stg.saveData.hidan += 1;


                //*** controller vibration ***
                stg.vib_left = 1.0f;
                // When the contact also killed the enemy, dead has already set quakecnt and
                // quakepower for its type; these lines overwrite them with 5 and 0.5, while the
                // blur values dead set are kept. vib_left likewise ends at 1.0 after the kill's
                // own vibration values.
                stg.camera.quakecnt = 5; //**5
                stg.camera.quakepower = 0.5f;
            }

            //*****************************
            // moving route
            //*****************************
            if (enemy.life > 0) movefunc(enemy);

            //*****************************
            // shot
            //*****************************
            if (enemy.life > 0) stg.ebm.danmaq(enemy);

            //*****************************
            // enemyspace fadeout
            //*****************************
            if(enemy.life>0 && enemy.cnt >10)
            {
                // Once an enemy has been seen on screen, it is removed as soon as its world
                // position leaves the box X -35..35, Y -50..50. Escaping this way costs 50 rank,
                // clamped at 0.
                if (enemy.framein == true)
                {
                    // For example, a framed-in enemy at X -35.1 or Y 50.5 is removed on this
                    // frame, while one at X 34 and Y -49 keeps flying.
                    if (enemy.pos.X < -35 || enemy.pos.X > 35.0f || enemy.pos.Y > 50.0f || enemy.pos.Y < -50.0f)
                    {
                        // This exit frees the slot at once: there is no death countdown, so no
                        // drops, sound, kill count or time-based rank award follow.
                        enemy.alive = 0;
                        enemy.life = 0;
                        stg.gsys.rankcount -= 50;
                        if (stg.gsys.rankcount < 0) stg.gsys.rankcount = 0;

                        // enemyindisplay drives the refill spawns in birthcheck. Each path that
                        // frees a slot decrements it once to balance the increment in enemycreate.
                        stg.enemyindisplay--;
                    }
                }
                else
                {
                    // framein turns true once the projected position enters the 1280x720 screen
                    // plus a 10-pixel margin.
                    if (enemy.spos.X > -10 && enemy.spos.X < stg.DISPLAYWIDTH + 10 && enemy.spos.Y < stg.DISPLAYHEIGHT + 10 && enemy.spos.Y > -10) enemy.framein=true;
                    // An enemy that never appeared on screen is only dropped when it passes X -35,
                    // and it costs no rank.
                    if (enemy.pos.X < -35)
                    {
                            enemy.alive = 0;
                            enemy.life = 0;
                            stg.enemyindisplay--;
                    }
                }
            }

            //*****************************
            // dead enemy effect
            //*****************************
            if(enemy.deadcnt>0)
            {
                // deadcnt is 30 on the first pass after dead and counts down. For a small type
                // with bonus 6, items drop on the even counts 30 to 22, five drops, plus on the
                // odd counts 29 to 21 while hypercnt is above 0, and objects drop on 30, 27, 24
                // and 21.
                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    // Types 0..2 are the small enemies (see returnzako). Larger types use a window
                    // that starts 4 frames earlier and drop objects every second frame instead of
                    // every third.
                    if (enemy.type < 3)
                    {
                        // The bonus is at most 10, at zero distance, which lowers the threshold to
                        // 16 and lets items drop from 30 down to 17. A bonus of -4, from a
                        // distance of about 1400 pixels, raises it to 30, and no item drops
                        // because deadcnt is never set above 30.
                        if (enemy.deadcnt > 26-enemy.bonus)
                        {
                            if (stg.gsys.hypercnt > 0 && enemy.deadcnt % 2 == 1) stg.CreateGameObjects_item(enemy.pos);
                            if (enemy.deadcnt % 2 == 0) stg.CreateGameObjects_item(enemy.pos);
                        }
                        if (enemy.deadcnt > 20 && enemy.deadcnt % 3 == 0)  stg.CreateGameObjects(enemy.pos, 0);
                    }
                    else
                    {
                        // For a larger type with bonus 6 the threshold is 16, so items drop on the
                        // even counts 30 down to 18, seven drops, and objects drop on 30, 28, 26,
                        // 24 and 22.
                        if (enemy.deadcnt > 22-enemy.bonus)
                        {
                            if (stg.gsys.hypercnt > 0 && enemy.deadcnt % 2 == 1) stg.CreateGameObjects_item(enemy.pos);
                            if (enemy.deadcnt % 2 == 0) stg.CreateGameObjects_item(enemy.pos);
                        }
                        if (enemy.deadcnt > 20 && enemy.deadcnt % 2 == 0) stg.CreateGameObjects(enemy.pos, 0);
                    }
                }
                else  //*** ENDLESS
                {
                    // In endless mode, nothing drops while stagewarpcnt is non-zero, but the
                    // countdown still runs.
                    if (stg.stagewarpcnt == 0)
                    {
                        // The item windows match the arcade ones; object drops differ: larger
                        // types use every third frame here instead of every second, and both sizes
                        // thin out further after wave 50.
                        if (enemy.type < 3)
                        {
                            if (enemy.deadcnt > 26 - enemy.bonus)
                            {
                                if (stg.gsys.hypercnt > 0 && enemy.deadcnt % 2 == 1) stg.CreateGameObjects_item(enemy.pos);
                                if (enemy.deadcnt % 2 == 0) stg.CreateGameObjects_item(enemy.pos);
                            }

                            // After wave 50 the object drop rate is thinned: every 6th frame for
                            // small types and every 5th frame for larger ones.
                            if (stg.gsys.wave > 50)
                            {
                                if (enemy.deadcnt > 20 && enemy.deadcnt % 6 == 0) stg.CreateGameObjects(enemy.pos, 0);    //**6
                            }
                            else
                            {
                                if (enemy.deadcnt > 20 && enemy.deadcnt % 3 == 0) stg.CreateGameObjects(enemy.pos, 0);
                            }
                        }
                        else
                        {
                            if (enemy.deadcnt > 22 - enemy.bonus)
                            {
                                if (stg.gsys.hypercnt > 0 && enemy.deadcnt % 2 == 1) stg.CreateGameObjects_item(enemy.pos);
                                if (enemy.deadcnt % 2 == 0) stg.CreateGameObjects_item(enemy.pos);
                            }
                            if (stg.gsys.wave > 50)
                            {
                                if (enemy.deadcnt > 20 && enemy.deadcnt % 5 == 0) stg.CreateGameObjects(enemy.pos, 0);   //**5
                            }
                            else
                            {
                                if (enemy.deadcnt > 20 && enemy.deadcnt % 3 == 0) stg.CreateGameObjects(enemy.pos, 0);
                            }
                        }
                    }
                }

                // deadcnt is decremented after the drops, so the last drop frame sees deadcnt 1,
                // and deadcnt 0 frees the slot on that same call.
                enemy.deadcnt--;
                // The score step runs once, on the call where deadcnt reaches 0; alive stays 1
                // until then, so the slot is not reused during the countdown.
                if(enemy.deadcnt==0)
                {
                    //***点数***  
                    int jikankan = (int)((150 - enemy.cnt) * 0.3f);
                    // cnt has kept counting through the 30-frame countdown, so it is about 30
                    // above its value at the kill. (150 - cnt) * 0.3 is truncated toward zero: cnt
                    // 80 adds 21, cnt 150 adds 0, cnt 180 gives -9, and cnt 200 gives -15, which
                    // is raised to -10.
                    if (jikankan < -10) jikankan = -10;
                    stg.gsys.rankcount += jikankan;
                    // The distance bonus from dead is added on top and can be negative, which is
                    // why the clamp to 0 comes after both additions.
                    stg.gsys.rankcount += enemy.bonus;
                    if (stg.gsys.rankcount < 0) stg.gsys.rankcount = 0;

                    enemy.alive = 0;
                    stg.enemyindisplay--;
                    // jisseki[2] grows only here, when the countdown completes; enemies that leave
                    // the play box never reach it.
                    stg.saveData.jisseki[2]++;
                }
            }
       }
        //*****************************************************************************************
        public void draw(Enemy enemy, TimeSpan ElapsedTime)
        {
            if (enemy.alive <= 0) return;          

         }
        //*****************************************************************************************
        public void dead(Enemy enemy,Vector3 ep)
        {
            // dead leaves life untouched, so the caller must already have taken it to 0 or below;
            // that is what makes moving skip motion, collision, pathing and firing while the
            // countdown runs. deadcnt 30 with alive still 1 keeps update calling moving for this
            // slot until deadcnt reaches 0.
            enemy.deadcnt = 30;
            // Viewport.Project puts depth in Z, between 0 and 1 for points inside the view range,
            // so this distance is close to the plain pixel distance between enemy and ship.
            enemy.distance = Vector3.Distance(enemy.spos, stg.jiki.spos);
            // Proximity bonus from screen distance in pixels. A distance of 400 gives
            // (1000-400)*0.01 = 6 and a distance of 100 gives 9. Past 1000 pixels the bonus goes
            // negative, which shortens the item window in moving.
            enemy.bonus = (int)((1000 - (int)enemy.distance) * 0.01f);
            // ejdist keeps the largest bonus seen so far.
            if (enemy.bonus > stg.ejdist) stg.ejdist = enemy.bonus;

            // Camera shake and blur are only set when bombcnt is 0, so a kill during a bomb leaves
            // the camera effect alone.
            if (stg.gsys.bombcnt == 0)
            {
                // Small types get a short, light shake with no blur; types 3 and up get 10 frames
                // at full power with blur.
                if (enemy.type < 3)
                {
                    stg.camera.quakecnt = 6;
                    stg.camera.quakepower = 0.5f;
                    stg.camera.blurpower = 0.0f;
                }
                else
                {
                    stg.camera.quakecnt = 10;
                    stg.camera.quakepower = 1.0f;
                    stg.camera.blurpower = 1.0f;
                }
                // Blur centre is the screen position scaled to 0..1 over a 1280x720 frame.
                stg.camera.blurx = ep.X/stg.DISPLAYWIDTH;
                stg.camera.blury= ep.Y / stg.DISPLAYHEIGHT;
            }

            // enemydestroyed counts at the kill itself, whereas saveData.jisseki[2] in moving
            // counts only when the countdown finishes.
            stg.gsys.enemydestroyed++;
            // Larger types get a screen distortion ring, but only before wave 51. The scan takes
            // the first distortion slot with life 0, so one must be free.
            if (enemy.type >= 3 && stg.gsys.wave < 51)
            {
                int i=0;
                while (stg.efm.distortion[i].life != 0) i++;
                stg.efm.distortion[i].spos = enemy.spos;;
                stg.efm.distortion[i].size = 0;
                // life 85 marks the slot as taken, so the next scan for a free distortion slot
                // moves past it.
                stg.efm.distortion[i].life = 85;
                stg.efm.distortion[i].type = 1;
            }

            //*** sound ***
            stg.snd.updateenm(enemy.pos);
            // Types 0..10 each have an explosion cue; any other type plays no sound.
            switch (enemy.type)
            {
                // Cues repeat across types: 0 and 7 share one, 1 and 9 share one, and 2 and 8
                // share one.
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
                default: break;
            }
            //*** Vibration ***
             if(enemy.type <3)
             {
                 // Values are assigned, not added, so two kills on one frame give the same
                 // strength as one; when the kill came from contact, the ramming block in moving
                 // sets vib_left to 1.0 after this.
                 stg.vib_right = 0.5f;
                 stg.vib_left = 0.5f;
             }
             else
             {
                 stg.vib_right = 0.5f;
                 stg.vib_left = 0.8f;
             }

             // After wave 50 in endless mode, particle and effect counts drop from 13/110 to 5/20.
             if (stg.gametype == stg.GAMETYPE.ENDLESS && stg.gsys.wave>50)
             {
                 for (int l = 0; l < 5; l++)
                 {
                     stg.sparkParticles.AddParticle(enemy.pos, Vector3.Zero);
                     // stg.particle is raised once per AddParticle call, keeping a running count
                     // next to the particle system.
                     stg.particle++;
                 }
                 stg.efm.create(enemy.pos, 20);
            }
            else
            {
                // Outside late endless waves, 13 sparks and a create value of 110 are used for
                // every type.
                for (int l = 0; l < 13; l++)
                {
                    stg.sparkParticles.AddParticle(enemy.pos, Vector3.Zero);
                    stg.particle++;
                }
                stg.efm.create(enemy.pos, 110);
            }

            // Counter-fire on death applies in endless mode only, once wavetens is above 4.
            if (stg.gametype == stg.GAMETYPE.ENDLESS && stg.gsys.wavetens > 4) stg.ebm.revengedanmaq(enemy);
        }
        //*****************************************************************************************
        public void enemycreate(int type,int move,int attack)
        {
            // The search starts at slot 0 every time and takes the first slot with alive 0. Slots
            // in their death countdown still have alive 1 and are passed over, so a kill keeps its
            // slot for 30 frames. The loop has no bound, so a free slot must exist when this is
            // called.
            int i = 0;
            while (enemy[i].alive != 0) i++;
            enemy[i].alive = 1;
            // Starting life comes from edatarot[type, 0], so type must be a valid row of that
            // table.
            enemy[i].life = stg.gdata.edatarot[type, 0];
            // type indexes edatarot for life here and for the ramming radius in moving, and type
            // below 3 selects the small-enemy branches in moving and dead.
            enemy[i].type = type;
            enemy[i].movetype = move;
            enemy[i].attacktype = attack;
            // Clearing framein makes a reused slot prove again that it is on screen before the
            // tighter cull applies.
            enemy[i].framein = false;
            enemy[i].cnt = 0;
            enemy[i].deadcnt = 0;
            enemy[i].shotcnt = 0;
            enemy[i].var = 0.0f;
            // The start point (25, 0, 0) and leftward drift last only until the first moving call
            // for move types that set pos and move when cnt is 1; movetypes 0 and 9 to 11 do not
            // set pos, so they keep X 25 with Y and Z 0.
            enemy[i].pos = new Vector3(25.0f, 0, 0);
            enemy[i].move.Y = 0;
            enemy[i].move.X = -0.02f;
            stg.enemyindisplay++;
            // inf_enemyappeared rises on every spawn in either game mode.
            stg.gsys.inf_enemyappeared++;
        }
        //*****************************************************************************************
        public void enemycreate(int type, int move, int attack,int special,int cnt)
        {
             int i = 0;
            while (enemy[i].alive != 0) i++;
            enemy[i].alive = 1;
            enemy[i].life = stg.gdata.edatarot[type, 0];
            enemy[i].type = type;
            enemy[i].movetype = move;
            enemy[i].attacktype = attack;
            enemy[i].framein = false;
            enemy[i].cnt = 0;
            enemy[i].deadcnt = 0;
            enemy[i].shotcnt = 0;
            // var is the 0-based index used by the circle formations. Move types 26/27 turn var
            // 0,1,2,3 into Y offsets 0,-2,2,-4.
            enemy[i].var = cnt - 1;
            // Formation spawns start still: move is zero, so the first moving call adds nothing
            // and movefunc then sets the velocity on cnt 1. A special with no case in
            // specialposition places the enemy at the origin.
            enemy[i].pos = specialposition(special, cnt);
            enemy[i].move = Vector3.Zero;
            stg.enemyindisplay++;
            stg.gsys.inf_enemyappeared++;
        }
        //*****************************************************************************************
        public void setpattern(int life, int pause, int type, int move, int attack)
        {
            epatno = 0;
            while (enemypattern[epatno].life != 0) epatno++;
            // life is the member count. A life of 0 leaves the slot free, so nothing spawns and
            // the next setpattern call reuses it.
            enemypattern[epatno].life = life;
            // cnt and spcnt restart, so a paced pattern's first member appears pause calls after
            // it is queued, with index 1.
            enemypattern[epatno].pause = pause;
            enemypattern[epatno].cnt = 0;
            enemypattern[epatno].spcnt = 0;
            enemypattern[epatno].type = type;
            enemypattern[epatno].move = move;
            enemypattern[epatno].attack = attack;
            // special 0 makes birthcheck use the plain spawn; any other value uses formation
            // placement.
            enemypattern[epatno].special = 0;
        }
        //*****************************************************************************************
        public void setpattern(int life, int pause, int type, int move, int attack,int special)
        {
            epatno = 0;
            while (enemypattern[epatno].life != 0) epatno++;
            // Same as the five-argument form except that special is stored; birthcheck then uses
            // the formation overload of enemycreate, passing special and the member index.
            enemypattern[epatno].life = life;
            enemypattern[epatno].pause = pause;
            enemypattern[epatno].cnt = 0;
            enemypattern[epatno].spcnt = 0;
            enemypattern[epatno].type = type;
            enemypattern[epatno].move = move;
            enemypattern[epatno].attack = attack;
            enemypattern[epatno].special = special;
        }
        //*****************************************************************************************
        Vector3 specialposition(int special,int spcnt)
        {
            Vector3 pos=Vector3.Zero;

            // Arcade takes the rank and endless the wave tens count; any other game type leaves
            // level 0, which the clamp below raises to 1.
            int level=0;
            if (stg.gametype == stg.GAMETYPE.ARCADE) level = stg.gsys.rank;
            if (stg.gametype == stg.GAMETYPE.ENDLESS) level = stg.gsys.wavetens;
            // Difficulty is clamped to 1..10. In the line layouts the step is 2 + (5-level)*0.25:
            // level 1 gives 3.0, level 5 gives 2.0, and level 10 gives 0.75, so harder play packs
            // the line tighter.
            if (level > 10) level = 10; if (level == 0) level = 1;

            switch (special)
            {
                // With birthcheck counting spcnt from 1, level 5 puts members at Y 8, 6, 4, 2 and
                // so on, with X fixed at 20 and no camera rotation.
                case 1: pos = new Vector3(20.0f, 10.0f - (spcnt * (2.0f + (5 - level) * 0.25f)), 0.0f); break;
                // Layouts that go through camera.ypr follow the current camera orientation, so the
                // line enters from the same screen edge whatever the view.
                case 2: pos = Vector3.Transform(new Vector3(20.0f, 10.0f - (spcnt * (2.0f + (5 - level) * 0.25f)), 0.0f), stg.camera.ypr); break;
                // The line is tilted about the X axis by zonecnt / 5 degrees, so members placed
                // later in the stage come in at a larger angle.
                case 3: pos = Vector3.Transform(new Vector3(20.0f, 10.0f - (spcnt * (2.0f + (5 - level) * 0.25f)), 0.0f),
                                               Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(stg.zonecnt / 5), 0)); break;
                // spcnt / 2 is integer division, so members 2 and 3 pass the same second argument.
                case 5: pos = stg.func.PositionInCircle(spcnt * 12, spcnt / 2); break;
                // In endless mode these edge lines always use level 1, the widest spacing, no
                // matter the wave.
                case 6: if (stg.gametype == stg.GAMETYPE.ENDLESS) level = 1;
                        pos = Vector3.Transform(new Vector3(22.0f, 10.0f - (spcnt * (2.0f + (5 - level) * 0.25f)), 0.0f), stg.camera.ypr); break;
                case 7: if (stg.gametype == stg.GAMETYPE.ENDLESS) level = 1;
                        // Cases 7, 8, 20 and 21 step along X with 6 - level instead of 5 - level,
                        // so at endless level 1 the step is 2 + 5 * 0.25 = 3.25, against 3.0 for
                        // the Y lines.
                        pos = Vector3.Transform(new Vector3(15.5f - (spcnt * (2.0f + (6 - level) * 0.25f)), -14f, 0.0f), stg.camera.ypr); break;
                case 8: if (stg.gametype == stg.GAMETYPE.ENDLESS) level = 1;
                        pos = Vector3.Transform(new Vector3(15.5f - (spcnt * (2.0f + (6 - level) * 0.25f)), 14f, 0.0f), stg.camera.ypr); break;
                case 9: if (stg.gametype == stg.GAMETYPE.ENDLESS) level = 1;
                        pos = Vector3.Transform(new Vector3(-22.0f, 10.0f - (spcnt * (2.0f + (5 - level) * 0.25f)), 0.0f), stg.camera.ypr); break;
                // The first argument grows by 10 per member here; cases 24, 25, 29 and 30 step it
                // by 90, 36, 36 and 18.
                case 11: pos = stg.func.PositionInCircleFar(spcnt * 10, 25); break;
                case 12: pos = stg.func.PositionInCircleFar(spcnt * 10, 45); break;
                // Cases 15 to 18 ignore spcnt, so every member of such a pattern starts at the
                // same point.
                case 15: pos = stg.func.PositionInCircleFar(0, 45); break;
                case 16: pos = stg.func.PositionInCircleFar(90, 45); break;
                case 17: pos = stg.func.PositionInCircleFar(180, 45); break;
                case 18: pos = stg.func.PositionInCircleFar(270, 45); break;
                case 19: if (stg.gametype == stg.GAMETYPE.ENDLESS) level = 1;
                         // Cases 19 and 22 mirror 6 and 9: the line starts at Y -10 and climbs by
                         // the step for each member.
                         pos = Vector3.Transform(new Vector3(22.0f, -10.0f + (spcnt * (2.0f + (5 - level) * 0.25f)), 0.0f), stg.camera.ypr); break;
                case 20: if (stg.gametype == stg.GAMETYPE.ENDLESS) level = 1;
                         pos = Vector3.Transform(new Vector3(-15.5f + (spcnt * (2.0f + (6 - level) * 0.25f)), -14f, 0.0f), stg.camera.ypr); break;
                case 21: if (stg.gametype == stg.GAMETYPE.ENDLESS) level = 1;
                         pos = Vector3.Transform(new Vector3(-15.5f + (spcnt * (2.0f + (6 - level) * 0.25f)), 14f, 0.0f), stg.camera.ypr); break;
                case 22: if (stg.gametype == stg.GAMETYPE.ENDLESS) level = 1;
                         pos = Vector3.Transform(new Vector3(-22.0f, -10.0f + (spcnt * (2.0f + (5 - level) * 0.25f)), 0.0f), stg.camera.ypr); break;
                case 23: pos = Vector3.Transform(stg.func.PositionInCircleZaxis(spcnt * 18, 20), stg.camera.ypr); break;
                case 24: pos = stg.func.PositionInCircleFar(spcnt * 90, 25); break;
                case 25: pos = stg.func.PositionInCircleFar(spcnt * 36, 25); break;
                // Spacing is a fixed 4 with no level term: spcnt 1 to 6 gives Y -8, -4, 0, 4, 8
                // and 12 before the camera rotation.
                case 26: pos = Vector3.Transform(new Vector3(-22.0f, -12.0f + (spcnt * 4.0f), 0.0f), stg.camera.ypr); break;
                case 27: pos = Vector3.Transform(new Vector3(22.0f, -12.0f + (spcnt * 4.0f), 0.0f), stg.camera.ypr); break;
                // The integer division 8/(5+level/3) is 1 for every level from 1 to 10, so the
                // spacing here is always 2.5.
                case 28: pos = Vector3.Transform(new Vector3(-22f, 10.0f - (float)spcnt * (float)(8 / (5 + level / 3)) * 2.5f, 0.0f), stg.camera.ypr); break;
                case 29: pos = stg.func.PositionInCircleFar(spcnt * 36, 10); break;
                case 30: pos = stg.func.PositionInCircleFar(spcnt * 18, 10); break;

                // Any other special value, including 4, 10, 13 and 14, leaves pos at the origin.
                default: break;
            }


            return pos;
        }
        //*****************************************************************************************
        public void birthcheck()
        {
            // Stage scripts in arcade mode scale by stagerank, while specialposition and movefunc
            // use rank or wavetens instead.
            int level = stg.gsys.stagerank;
            int wave = stg.gsys.wavetens;
            // Endless spawn interval in frames. wavetens 2 gives 18, clamped to 16; 15 gives 5,
            // clamped to 8.
            int spcalc = 20 - wave;
            if (spcalc > 16) spcalc = 16;
            if (spcalc < 8) spcalc = 8;
            // wave is clamped to 3..10 after spcalc is taken, so spcalc still sees the raw
            // wavetens.
            if (wave > 10) wave = 10;
            if (wave <= 3) wave = 3;

            // Queued patterns are drained before the stage scripts run, so a pattern set on this
            // call spawns its first member on the next call at the earliest.
            for (int i = 0; i < 20; i++)  //** enemypatternをチェック **//
            {
                if (enemypattern[i].life > 0)
                {
                    // Pause 0 is a burst: every member spawns this frame with spcnt 1..life, and
                    // the entry is freed.
                    if (enemypattern[i].pause == 0)
                    {
                        // Every burst member is created on this one call, so a burst of 36 fills
                        // 36 pool slots at once.
                        for (int j = 0; j < enemypattern[i].life; j++)
                        {
                            enemypattern[i].spcnt += 1;
                            if (enemypattern[i].special == 0) enemycreate(enemypattern[i].type, enemypattern[i].move, enemypattern[i].attack);
                            else enemycreate(enemypattern[i].type, enemypattern[i].move, enemypattern[i].attack, enemypattern[i].special, enemypattern[i].spcnt);
                        }
                        enemypattern[i].life = 0;
                    }
                    else
                    {
                        // For example, life 3 with pause 7 spawns at cnt 7, 14 and 21, and the
                        // slot is free from cnt 21 on. life is lowered before the spawn, so the
                        // final member frees the slot on its own call.
                        enemypattern[i].cnt++;
                        // With pause n, one member spawns every n frames. The entry is freed when
                        // life reaches 0, and spcnt gives each member its index.
                        if (enemypattern[i].cnt % enemypattern[i].pause == 0)
                        {
                            enemypattern[i].life--;
                            enemypattern[i].spcnt += 1;
                            if (enemypattern[i].special == 0) enemycreate(enemypattern[i].type, enemypattern[i].move, enemypattern[i].attack);
                            else enemycreate(enemypattern[i].type, enemypattern[i].move, enemypattern[i].attack, enemypattern[i].special, enemypattern[i].spcnt);
                        }
                    }
                }
            }

            if (stg.gametype == stg.GAMETYPE.ARCADE)
            {
                // Arcade stages run one script each, chosen by currentstagerot; endless mode below
                // runs a separate set.
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE1)
                {
                    // When enemybirthflag is false the stage script adds nothing, though queued
                    // patterns above still drain.
                    if (stg.enemybirthflag)
                    {
                        // Interval shrinks as stagerank rises. Rank 2 gives one spawn every 11
                        // frames between zonecnt 100 and 400.
                        if (stg.zonecnt > 100 && stg.zonecnt < 400 && stg.zonecnt % (15 - level * 2) == 0) enemycreate(returnzako(), 1, 5);

                        // stagerank 2 gives 12 members, one every 7 calls, so each stream lasts 84
                        // calls.
                        if (stg.zonecnt == 400) setpattern(10 + level, 7, returnzako(), 14, 0);
                        if (stg.zonecnt == 500) setpattern(10 + level, 7, returnzako(), 17, 0);

                        // Type 6 is a larger type, so its kill gets the stronger shake and, before
                        // wave 51, the distortion ring in dead. Move 12 flies in from (20, 0, 0),
                        // stops and leaves after frame 360.
                        if (stg.zonecnt == 600) enemycreate(6, 12, 11);

                        if (stg.zonecnt > 600 && stg.zonecnt < 800)
                        {
                            // At stagerank 2 these fire every 30 and every 74 calls within zonecnt
                            // 601 to 799.
                            if (stg.zonecnt % (40 - level * 5) == 0) enemycreate(returnzako(), 2, 5);
                            if (stg.zonecnt % (80 - level * 3) == 0) enemycreate(returnmiddle(), 1, 7);
                        }
                        // Two patterns start on the same frame; setpattern puts them in separate
                        // free slots.
                        if (stg.zonecnt == 900) setpattern(6 + level, 10, returnzako(), 14, 0);
                        if (stg.zonecnt == 900) setpattern(6 + level, 10, returnzako(), 17, 0);

                        if (stg.zonecnt > 1000 && stg.zonecnt < 1250)
                        {
                            // At stagerank 2 the intervals here are 24 and 70.
                            if (stg.zonecnt % (30 - level * 3) == 0) enemycreate(returnzako(), 2, 5);
                            if (stg.zonecnt % (80 - level * 5) == 0) enemycreate(returnmiddle(), 1, 7);
                        }

                        // Refill: once the screen empties after zonecnt 200, level+3 small enemies
                        // are spawned at once.
                        if (stg.enemyindisplay == 0 && stg.zonecnt > 200)
                        {
                            // All level + 3 are created on one call; enemyindisplay rises with
                            // each, so the refill only fires again after the screen has emptied
                            // again.
                            for (int i = 0; i < level+3; i++) enemycreate(returnzako(), 2, 5);
                        }
                    }
                }
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE2)
                {
                    if (stg.enemybirthflag)
                    {
                        // stagerank 2 gives one every 20 calls; the divisor 30 - level * 5 reaches
                        // 0 at stagerank 6, so this script needs stagerank 5 or less.
                        if (stg.zonecnt > 0 && stg.zonecnt < 200 && stg.zonecnt % (30 - level * 5) == 0) enemycreate(returnzako(), 1, 5);
                        if (stg.zonecnt > 200 && stg.zonecnt < 450 && stg.zonecnt % (70 - level * 8) == 0) enemycreate(returnmiddle(), 1, 8);

                        // Move types 5 and 7 start at Y +9 and -9 in camera space and fly left at
                        // 0.2, so these two streams run along the top and bottom together.
                        if (stg.zonecnt == 500) setpattern(5 + level, 10, returnzako(), 5, 0);
                        if (stg.zonecnt == 500) setpattern(5 + level, 10, returnzako(), 7, 0);

                        // Special 1 stacks the burst as a column at X 20 from Y 10 downward, and
                        // move 9 adds only a drift of 0.10 to the left, so the column slides in as
                        // one.
                        if (stg.zonecnt == 650) setpattern(4 + level, 0, returnzako(), 9, 5, 1);
                        if (stg.zonecnt == 750) setpattern(4 + level, 0, returnzako(), 9, 5, 1);

                        if (stg.zonecnt > 800 && stg.zonecnt < 1100)
                        {
                            // This one interval uses gsys.rank instead of stagerank.
                            if (stg.zonecnt % (30 - stg.gsys.rank * 3) == 0) enemycreate(returnzako(), 1, 5);
                        }
                        if (stg.zonecnt == 1050)
                        {
                            enemycreate(6, 12, 9);
                        }
                        if (stg.enemyindisplay == 0 && stg.zonecnt > 200)
                        {
                            // This refill queues a pattern rather than spawning directly, and it
                            // queues again on every frame the screen is still empty before the
                            // burst is drained.
                            setpattern(6 + level, 0, returnzako(),27, 5,3);
                        }
                    }
                }
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE3)
                {
                    if (stg.enemybirthflag)
                    {
                        // Move 20 rides a radius-8 ring about the X axis, turning 2 degrees a
                        // call, while closing from X 20 at 0.1 per call.
                        if (stg.zonecnt > 0 && stg.zonecnt < 250 && stg.zonecnt % (33 - level * 5) == 0) enemycreate(returnzako(), 20, 5);
                        if (stg.zonecnt == 300) enemycreate(6, 12, 9);
                        if (stg.zonecnt == 500) setpattern(8 + level, 10, returnzako(), 5, 0);
                        if (stg.zonecnt == 500) setpattern(8 + level, 10, returnzako(), 7, 0);
                        if (stg.zonecnt > 550 && stg.zonecnt < 800 && stg.zonecnt % (55 - level * 6) == 0) enemycreate(returnmiddle(), 1, 8);
                        if (stg.zonecnt > 900 && stg.zonecnt < 1250)
                        {
                            // Moves 20 and 22 share the angle but start at Y +8 and -8, so the two
                            // spawns of one call sit on opposite sides of the ring.
                            if (stg.zonecnt % (35 - level * 5) == 0) enemycreate(returnzako(), 20, 5);
                            if (stg.zonecnt % (35 - level * 5) == 0) enemycreate(returnzako(), 22, 5);
                        }
                        if (stg.enemyindisplay == 0 && stg.zonecnt > 400)
                        {
                            // Only level enemies are added here, and none at all when stagerank is
                            // 0.
                            for (int i = 0; i < level; i++) enemycreate(returnzako(), 2, 5);
                        }
                    }
                }
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE4)
                {
                    if (stg.enemybirthflag)
                    {
                        if (stg.zonecnt > 0 && stg.zonecnt < 200 && stg.zonecnt % (35 - level * 5) == 0) enemycreate(returnzako(), 3, 5);
                        if (stg.zonecnt > 200 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % (50 - level * 5) == 0) enemycreate(returnzako(), 2, 5);
                            if (stg.zonecnt % (80 - level * 5) == 0) enemycreate(returnmiddle(), 4, 7);
                        }
                        // Move 27 rewrites X, Y and Z on its first frame, so the special-3 spawn
                        // point only stands for that frame's projection and collision test.
                        if (stg.zonecnt == 600) setpattern(6 + level, 0, returnzako(), 27, 4, 3);
                        if (stg.zonecnt == 700) setpattern(6 + level, 0, returnzako(), 27, 4, 3);
                        if (stg.zonecnt == 800) enemycreate(6, 12, 15);

                        if (stg.zonecnt == 900) setpattern(5 + level, 10, returnzako(), 14, 0);
                        if (stg.zonecnt == 950) setpattern(5 + level, 10, returnzako(), 17, 0);
                        // This and the next line queue two streams on one call while the streams
                        // from 900 and 950 may still be draining, so several paced patterns can
                        // drain side by side.
                        if (stg.zonecnt == 1000) setpattern(5 + level, 10, returnzako(), 14, 0);
                        if (stg.zonecnt == 1000) setpattern(5 + level, 10, returnzako(), 17, 0);

                        // Each edge line gets the move that carries it inward: special 6 at X 22
                        // with move 30 heading -X, 7 at Y -14 with 31 heading up, 8 at Y 14 with
                        // 32 heading down, and 9 at X -22 with 33 heading +X. All four brake, hold
                        // and aim at the ship on frame 120.
                        if (stg.zonecnt == 1050) setpattern(4 + level, 0, returnzako(), 30, 0, 6);
                        if (stg.zonecnt == 1050) setpattern(8 + level, 0, returnzako(), 31, 0, 7);
                        if (stg.zonecnt == 1050) setpattern(8 + level, 0, returnzako(), 32, 0, 8);
                        if (stg.zonecnt == 1050) setpattern(4 + level, 0, returnzako(), 33, 0, 9);

                        if (stg.enemyindisplay == 0 && stg.zonecnt > 400)
                        {
                            for (int i = 0; i < level; i++) enemycreate(returnzako(), 2, 5);
                            // Unlike stage 1, this refill adds one larger type besides level small
                            // ones.
                            enemycreate(returnmiddle(), 4, 7);
                        }

                    }
                }

                if (stg.currentstagerot == stg.ROTSTAGE.STAGE5)
                {
                    if (stg.enemybirthflag)
                    {
                        if (stg.zonecnt > 0 && stg.zonecnt < 200 && stg.zonecnt % (25 - level * 4) == 0) enemycreate(returnzako(), 1, 5);
                        if (stg.zonecnt > 200 && stg.zonecnt < 700)
                        {
                            if (stg.zonecnt % (35 - level * 4) == 0) enemycreate(returnzako(), 2, 5);
                            if (stg.zonecnt % (60 - level * 4) == 0) enemycreate(returnmiddle(), 4, 7);
                        }
                        // 36 members appear at once, special 12 passing 10, 20, up to 360 as the
                        // first argument.
                        if (stg.zonecnt == 800) setpattern(36, 0, returnzako(), 9, 0, 12);

                        // 2 + level / 2 is integer division, so stagerank 2 and 3 both give 3
                        // members per line.
                        if (stg.zonecnt == 900) setpattern(2 + level / 2, 10, returnzako(), 5, 0);
                        if (stg.zonecnt == 900) setpattern(2 + level / 2, 10, returnzako(), 7, 0);
                        if (stg.zonecnt == 1000) setpattern(2 + level / 2, 10, returnzako(), 5, 0);
                        if (stg.zonecnt == 1000) setpattern(2 + level / 2, 10, returnzako(), 7, 0);
                        if (stg.zonecnt == 1100) setpattern(2 + level / 2, 10, returnzako(), 5, 0);
                        if (stg.zonecnt == 1100) setpattern(2 + level / 2, 10, returnzako(), 7, 0);

                        if (stg.zonecnt > 900 && stg.zonecnt < 1200)
                        {
                            if (stg.zonecnt % (40 - level * 4) == 0) enemycreate(returnzako(), 1, 5);
                        }
                        if (stg.zonecnt == 1100) { enemycreate(6, 12, 9); }

                        if (stg.enemyindisplay == 0 && stg.zonecnt > 400)
                        {
                            for (int i = 0; i < level; i++) enemycreate(returnzako(), 2, 5);
                            enemycreate(returnmiddle(), 4, 7);
                        }
                    }
                }
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE6)
                {
                    if (stg.enemybirthflag)
                    {
                        // Move 24 spins at 4 degrees a call on a radius-8 ring while closing at
                        // 0.3, and attack 0 is passed through to stg.ebm.danmaq.
                        if (stg.zonecnt > 0 && stg.zonecnt < 200 && stg.zonecnt % (30 - level * 4) == 0) enemycreate(returnzako(), 24, 0);
                        if (stg.zonecnt == 200) enemycreate(6, 12, 15);
                        if (stg.zonecnt > 300 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % (35 - level * 5) == 0) enemycreate(returnzako(), 3, 5);
                            // This fires 10 calls into each cycle of 150 - level * 8, and the
                            // member count uses gsys.rank rather than stagerank. At stagerank 2
                            // the cycle is 134, so zonecnt 278 and 412 match and only 412 lies in
                            // 301 to 499; in the next window 546, 680 and 814 match.
                            if (stg.zonecnt % (150 - level * 8) == 10) setpattern(4 + stg.gsys.rank, 0, returnzako(), 34, 0, 9);
                        }
                        if (stg.zonecnt > 500 && stg.zonecnt < 900)
                        {
                            if (stg.zonecnt % (50 - level * 5) == 0) enemycreate(returnzako(), 2, 5);
                            if (stg.zonecnt % (80 - level * 5) == 0) enemycreate(returnmiddle(), 4, 7);
                            if (stg.zonecnt % (150 - level * 8) == 10) setpattern(4 + stg.gsys.rank, 0, returnzako(), 34, 0, 9);
                        }
                        // The four paced streams alternate lower and upper starting corners 30
                        // calls apart, each with 2 + level / 2 members.
                        if (stg.zonecnt == 950) setpattern(2 + level / 2, 10, returnzako(), 17, 0);
                        if (stg.zonecnt == 980) setpattern(2 + level / 2, 10, returnzako(), 14, 0);
                        if (stg.zonecnt == 1010) setpattern(2 + level / 2, 10, returnzako(), 17, 0);
                        if (stg.zonecnt == 1040) setpattern(2 + level / 2, 10, returnzako(), 14, 0);

                        // Four bursts of move 27 come 50 calls apart, each rebuilt into a rotating
                        // fan by movefunc.
                        if (stg.zonecnt == 1100) setpattern(6 + level, 0, returnzako(), 27, 5, 3);
                        if (stg.zonecnt == 1150) setpattern(6 + level, 0, returnzako(), 27, 5, 3);
                        if (stg.zonecnt == 1200) setpattern(6 + level, 0, returnzako(), 27, 5, 3);
                        if (stg.zonecnt == 1250) setpattern(6 + level, 0, returnzako(), 27, 5, 3);

                        if (stg.enemyindisplay == 0 && stg.zonecnt > 400)
                        {
                            for (int i = 0; i < level; i++) enemycreate(returnzako(), 2, 5);
                            enemycreate(returnmiddle(), 4, 7);
                        }
                    }
                }
            }

            //***　ENDLESS  ***//
            if (stg.gametype == stg.GAMETYPE.ENDLESS)
            {
                if (stg.enemybirthflag)
                {
                    // Between waves 81 and 119, a type 7 enemy appears on every wave; outside that
                    // range only odd waves get one.
                    if (stg.gsys.wave > 80 && stg.gsys.wave < 120) { if (stg.zonecnt == 10) enemycreate(7, 1, 0); }
                    else if (stg.gsys.wave % 2 == 1) { if (stg.zonecnt == 10) enemycreate(7, 1, 0); }

                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE1)   //**  standard  **
                    {
                        // spcalc runs from 16 down to 8 as wavetens rises, so this stream spawns
                        // every 16 to 8 calls through zonecnt 499.
                        if (stg.zonecnt > 0 && stg.zonecnt < 500 && stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 2, 5);
                        if (stg.zonecnt == 500) { enemycreate(6, 12, 14); }

                        // wavesector picks one of five scripts inside each stage.
                        if (stg.gsys.wavesector == 0)
                        {
                            // With wave clamped to 3..10, these streams carry 13 to 20 members at
                            // one every 7 calls.
                            if (stg.zonecnt == 300) setpattern(10 + wave, 7, returnzako(), 14, 5);
                            if (stg.zonecnt == 400) setpattern(10 + wave, 7, returnzako(), 17, 5);
                        }
                        if (stg.gsys.wavesector == 1)
                        {
                            // Sector 1 starts the top and bottom lines together with 11 to 18
                            // members each.
                            if (stg.zonecnt == 300) setpattern(8 + wave, 10, returnzako(), 5, 5);
                            if (stg.zonecnt == 300) setpattern(8 + wave, 10, returnzako(), 7, 5);
                        }
                        if (stg.gsys.wavesector == 2)
                        {
                            if (stg.zonecnt == 20) enemycreate(6, 12, 11);
                            if (stg.zonecnt == 300) setpattern(10 + wave, 7, returnzako(), 14, 5);
                            if (stg.zonecnt == 300) setpattern(10 + wave, 7, returnzako(), 17, 5);
                        }
                        if (stg.gsys.wavesector == 3)
                        {
                            if (stg.zonecnt == 200) setpattern(8 + wave, 10, returnzako(), 5, 5);
                            if (stg.zonecnt == 200) setpattern(8 + wave, 10, returnzako(), 7, 5);
                            if (stg.zonecnt == 300) setpattern(10 + wave, 7, returnzako(), 14, 5);
                            if (stg.zonecnt == 400) setpattern(10 + wave, 7, returnzako(), 17, 5);
                        }
                        if (stg.gsys.wavesector == 4)
                        {
                            if (stg.zonecnt == 200) setpattern(8 + wave, 10, returnzako(), 5, 5);
                            if (stg.zonecnt == 200) setpattern(8 + wave, 10, returnzako(), 7, 5);
                            if (stg.zonecnt == 300) setpattern(10 + wave, 7, returnzako(), 14, 5);
                            if (stg.zonecnt == 400) setpattern(10 + wave, 7, returnzako(), 17, 5);
                            // Sector 4 adds a type 6 at zonecnt 100, on top of the one every
                            // sector of this stage gets at 500.
                            if (stg.zonecnt == 100) enemycreate(6, 12, 14);
                        }
                    }

                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE2)   //** speed **
                    {
                        // spcalc 16 gives one every 48 calls and spcalc 8 one every 24; unlike
                        // stage 1 there is no zonecnt window.
                        if (stg.gsys.wavesector == 0) { if (stg.zonecnt % (spcalc * 3) == 0) enemycreate(returnmiddle(), 4, 7);}
                        if (stg.gsys.wavesector == 1) { if (stg.zonecnt % (spcalc * 2) == 0) enemycreate(returnmiddle(), 4, 7);}
                        // With spcalc 8 this triggers at zonecnt 80 of each 120-frame cycle; with
                        // 16, every 240.
                        if (stg.gsys.wavesector == 2) { if (stg.zonecnt % (spcalc * 15) == 80) stg.enm.setpattern(5, 0, stg.enm.returnmiddle(), 46, 20, 26);  }
                        if (stg.gsys.wavesector == 3)
                        {
                            // The windows leave 230 to 370 free of these spawns, around the
                            // pattern queued at 300.
                            if ((stg.zonecnt > 0 && stg.zonecnt < 230) || (stg.zonecnt > 370 && stg.zonecnt < 600))
                            { if (stg.zonecnt % (spcalc * 2) == 0) enemycreate(returnmiddle(), 4, 7); }
                            // Special 27 places the members at X 22 and move 47 sends them left,
                            // mirroring sector 2, which pairs special 26 at X -22 with move 46
                            // heading right.
                            if (stg.zonecnt == 300) stg.enm.setpattern(5, 0, stg.enm.returnmiddle(), 47, 20, 27);
                        }
                        if (stg.gsys.wavesector == 4)
                        {
                            if (stg.zonecnt > 200 && stg.zonecnt < 600) {  if (stg.zonecnt % (spcalc * 3) == 0) enemycreate(returnmiddle(), 4, 7);}
                            // For the first 199 calls a middle type on move 20 joins every 20
                            // calls, passing attack 4.
                            if (stg.zonecnt > 0 && stg.zonecnt < 200) { if (stg.zonecnt % 20 == 0) enemycreate(returnmiddle(), 20, 4); }
                        }
                    }

                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE3)   //** spiral **
                    {
                        if (stg.zonecnt > 0 && stg.zonecnt < 200)
                        {
                            // wave is at least 3 here, so the divisor runs from 9 down to 5 as the
                            // wave clamps at 10.
                            if (stg.zonecnt % (10 - wave / 2) == 0) enemycreate(returnzako(), 20, 12);
                            if (stg.zonecnt % (10 - wave / 2) == 0) enemycreate(returnzako(), 22, 12);
                            // A type 6 arrives at zonecnt 100 and again at 500, once in each
                            // spiral window.
                            if (stg.zonecnt == 100) enemycreate(6, 12, 4);
                        }
                        if (stg.zonecnt > 400 && stg.zonecnt < 600)
                        {
                            if (stg.zonecnt % (10 - wave / 2) == 0) enemycreate(returnzako(), 20, 12);
                            if (stg.zonecnt % (10 - wave / 2) == 0) enemycreate(returnzako(), 22, 12);
                            if (stg.zonecnt == 500) enemycreate(6, 12, 4);
                        }
                        if (stg.gsys.wavesector == 0 && stg.zonecnt == 300) enemycreate(6, 12, 9);
                        if (stg.gsys.wavesector == 1 && stg.zonecnt == 300) enemycreate(6, 12, 15);
                        // Ten members appear at once, special 25 passing 36, 72, up to 360 as the
                        // first argument.
                        if (stg.gsys.wavesector == 2 && stg.zonecnt == 300) setpattern(10, 0, returnzako(), 9, 0, 25);
                        if (stg.gsys.wavesector == 3)
                        {
                            // The divisor 15 - wave / 2 runs from 14 down to 10, and for each of
                            // those exactly one multiple falls in 341 to 359, so each line spawns
                            // a single enemy.
                            if (stg.zonecnt > 340 && stg.zonecnt < 360)
                            {
                                if (stg.zonecnt % (15 - wave / 2) == 0) enemycreate(returnzako(), 24, 15);
                                if (stg.zonecnt % (15 - wave / 2) == 0) enemycreate(returnzako(), 25, 15);
                            }
                        }
                        if (stg.gsys.wavesector == 4)
                        {
                            if (stg.zonecnt > 200 && stg.zonecnt < 400)
                            {
                                if (stg.zonecnt % (spcalc * 2) == 0) enemycreate(returnzako(), 2, 12);
                                if (stg.zonecnt % (spcalc * 3) == 0) enemycreate(returnmiddle(), 4, 12);
                            }
                        }
                    }

                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE4)
                    {
                        if (stg.gsys.wavesector == 0 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            // Within zonecnt 1 to 499, % 200 == 150 matches 150 and 350, and == 50
                            // matches 50, 250 and 450. Specials 20 and 8 start lines at the bottom
                            // and top edges, and moves 40 and 41 push them up and down before
                            // aiming on frame 40.
                            if (stg.zonecnt % (200) == 150)
                            {
                                stg.enm.setpattern(9, 0, stg.enm.returnzako(), 40, 0, 20);
                                stg.enm.setpattern(9, 0, stg.enm.returnzako(), 41, 0, 8);
                            }
                            if (stg.zonecnt % (200) == 50)
                            {
                                // Special 6 at X 22 pairs with move 39 heading -X, and special 22
                                // at X -22 with move 38 heading +X.
                                stg.enm.setpattern(6, 0, stg.enm.returnzako(), 39, 0, 6);
                                stg.enm.setpattern(6, 0, stg.enm.returnzako(), 38, 0, 22);
                            }
                        }
                        if (stg.gsys.wavesector == 1 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            // The 260 cycle matches 50 and 310, and 180 and 440, in 1 to 499;
                            // attack 18 replaces the 0 used in sector 0.
                            if (stg.zonecnt % (260) == 50)
                            {
                                stg.enm.setpattern(9, 0, stg.enm.returnzako(), 40, 18, 20);
                                stg.enm.setpattern(9, 0, stg.enm.returnzako(), 41, 18, 8);
                            }
                            if (stg.zonecnt % (260) == 180)
                            {
                                stg.enm.setpattern(6, 0, stg.enm.returnzako(), 39, 18, 6);
                                stg.enm.setpattern(6, 0, stg.enm.returnzako(), 38, 18, 22);
                            }
                        }

                        if (stg.gsys.wavesector == 2 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            // The 350 cycle matches 50, 225 and 400 inside 1 to 499, so three
                            // 20-member bursts ring in on special 23 and dash toward the origin
                            // with move 43.
                            if (stg.zonecnt % (350) == 50) stg.enm.setpattern(20, 0, stg.enm.returnzako(), 43, 0, 23);
                            if (stg.zonecnt % (350) == 225) stg.enm.setpattern(20, 0, stg.enm.returnzako(), 43, 19, 23);
                        }

                        if (stg.gsys.wavesector == 3 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % (200) == 50)
                            {
                                stg.enm.setpattern(9, 0, stg.enm.returnzako(), 40, 18, 20);
                                stg.enm.setpattern(9, 0, stg.enm.returnzako(), 41, 18, 8);
                                // All four edges fill on the same call, 30 members in total, at
                                // 50, 250 and 450.
                                stg.enm.setpattern(6, 0, stg.enm.returnzako(), 39, 18, 6);
                                stg.enm.setpattern(6, 0, stg.enm.returnzako(), 38, 18, 22);
                            }
                        }
                        if (stg.gsys.wavesector == 4 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            // Pause 5 releases one member every 5 calls instead of a burst. Each
                            // of the four offsets matches three times in 1 to 499, for example 20,
                            // 220 and 420.
                            if (stg.zonecnt % 200 == 20)
                            {
                                stg.enm.setpattern(9, 5, stg.enm.returnzako(), 37, 0, 21);
                            }
                            if (stg.zonecnt % 200 == 120)
                            {
                                stg.enm.setpattern(9, 5, stg.enm.returnzako(), 36, 0, 7);
                            }
                            if (stg.zonecnt % 200 == 70)
                            {
                                stg.enm.setpattern(6, 5, stg.enm.returnzako(), 35, 0, 6);
                            }
                            if (stg.zonecnt % 200 == 170)
                            {
                                stg.enm.setpattern(6, 5, stg.enm.returnzako(), 34, 0, 22);
                            }
                        }
                    }

                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE5)
                    {
                        if (stg.gsys.wavesector == 0  && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 1, 5); //** standard **
                            // The type argument is the literal 6, so all four members are the
                            // larger type, placed by special 24 with 90, 180, 270 and 360 as the
                            // first argument.
                            if (stg.zonecnt == 20) setpattern(4, 0, 6, 9, 0, 24);
                        }
                        if (stg.gsys.wavesector == 1 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 1, 5); //** standard **
                                  // 36 members burst at zonecnt 300 on special 12, drifting left
                                  // with move 10.
                                  if(stg.zonecnt==300)   setpattern(36, 0, returnzako(), 10, 0, 12); 
                        }
                        if (stg.gsys.wavesector == 2 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt > 200 && stg.zonecnt < 500 && stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 1, 5); //** standard **
                            // Two 20-member patterns on special 23 start at 50 and 150, paced one
                            // every 5 calls with move 43.
                            if (stg.zonecnt == 50 || stg.zonecnt == 150) stg.enm.setpattern(20, 5, stg.enm.returnzako(), 43, 19, 23); 
                        }
                        if (stg.gsys.wavesector == 3 && stg.zonecnt < 500)
                        {
                            // Two spawns on the same call get independent random start points from
                            // move 1.
                            if (stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 1, 5);
                            if (stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 1, 5);
                        }
                        if (stg.gsys.wavesector == 4 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 1, 5);
                            if (stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 1, 5);
                            // Every fourth spawn call adds one more with attack 4 instead of 5.
                            if(stg.zonecnt % (spcalc*4) == 0) enemycreate(returnzako(), 1, 4);
                        }
                    }

                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE6)   //** SP1 **
                    {
                        if (stg.gsys.wavesector == 0)
                        {
                            if (stg.zonecnt % (spcalc * 3) == 0) enemycreate(returnzako(), 2, 5);
                            if (stg.zonecnt % (spcalc * 5) == 0) enemycreate(returnmiddle(), 4, 7);
                            // % (spcalc * 15) == 10 matches 10 calls into each cycle: spcalc 8
                            // gives a 120-call cycle and matches 10, 130, 250 and so on. Special
                            // 28 lines members at X -22 with a 2.5 step, and move 34 carries them
                            // right before aiming on frame 80.
                            if (stg.zonecnt % (spcalc * 15) == 10) setpattern(4 + wave / 3, 0, returnzako(), 34, 0, 28);
                        }
                        if (stg.gsys.wavesector == 1)
                        {
                            if (stg.zonecnt % (spcalc * 3) == 0) enemycreate(returnzako(), 2, 5);
                            if (stg.zonecnt % (spcalc * 5) == 0) enemycreate(returnmiddle(), 4, 7);
                            // Between 401 and 499 the special-28 line gives way to a move 27 burst
                            // every 20 calls, at 420, 440, 460 and 480; outside that window the
                            // else branch keeps the usual cycle.
                            if (stg.zonecnt > 400 && stg.zonecnt < 500) { if (stg.zonecnt % 20 == 0) setpattern(6 + wave / 2, 0, returnzako(), 27, 4, 3); }
                            else if (stg.zonecnt % (spcalc * 15) == 10) setpattern(4 + wave / 3, 0, returnzako(), 34, 0, 28);
                        }
                        if (stg.gsys.wavesector == 2)
                        {
                            if (stg.zonecnt % (spcalc * 3) == 0) enemycreate(returnzako(), 2, 5);
                            if (stg.zonecnt % (spcalc * 5) == 0) enemycreate(returnmiddle(), 4, 7);
                            if (stg.zonecnt % (spcalc * 15) == 10) setpattern(4 + wave / 2, 0, returnzako(), 34, 0, 28);
                            // % (spcalc * 30) == 150 can match because spcalc * 30 is at least 240
                            // after the clamp; with spcalc 8 the move 18 middles come at 150, 390
                            // and so on, and the move 15 ones at 0, 240, 480.
                            if (stg.zonecnt % (spcalc * 30) == 0) enemycreate(returnmiddle(), 15, 13);
                            if (stg.zonecnt % (spcalc * 30) == 150) enemycreate(returnmiddle(), 18, 13);
                        }
                        if (stg.gsys.wavesector == 3)
                        {
                            // Pause 2 releases one member every 2 calls, and a new line is queued
                            // every spcalc * 5 calls.
                            if (stg.zonecnt % (spcalc * 5) == 10) setpattern(4 + wave / 3, 2, returnzako(), 34, 0, 28);
                        }
                        if (stg.gsys.wavesector == 4)
                        {
                            if (stg.zonecnt % (spcalc * 4) == 0) enemycreate(returnzako(), 2, 5);
                            // && binds tighter than ||, so the empty branch covers 201 to 279 and
                            // 401 to 479, suppressing middles while the move 47 and 46 lines
                            // queued at 200 and 400 come in.
                            if (stg.zonecnt > 200 && stg.zonecnt < 280 || stg.zonecnt > 400 && stg.zonecnt < 480) { }
                            else { if (stg.zonecnt % (spcalc * 6) == 0) enemycreate(returnmiddle(), 4, 7); }
                            // The cycle is at least 120, so before zonecnt 150 this matches at 10,
                            // plus 130 when spcalc is 8 and 145 when it is 9.
                            if (stg.zonecnt < 150) { if (stg.zonecnt % (spcalc * 15) == 10) setpattern(4 + wave / 3, 0, returnzako(), 34, 0, 28); }
                            if (stg.zonecnt == 200) stg.enm.setpattern(5, 0, stg.enm.returnmiddle(), 47, 0, 27);
                            if (stg.zonecnt == 400) stg.enm.setpattern(5, 0, stg.enm.returnmiddle(), 46, 20, 26);
                        }
                    }

                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE7)   //** SP2 **
                    {
                        if (stg.gsys.wavesector == 0)
                        {
                            // The float product is cut back to int before the modulus, so spcalc 9
                            // gives 13.
                            if (stg.zonecnt < 200) { if (stg.zonecnt % (int)(spcalc*1.5f) == (0)) enemycreate(stg.enm.returnzako(), 44, 0); }
                            // spcalc / 2 + 2 uses integer division: spcalc 16 gives 10 and spcalc
                            // 8 gives 6.
                            if (stg.zonecnt > 100) { if (stg.zonecnt % (spcalc / 2+2) == 0) enemycreate(returnzako(), 45, 5); }
                        }
                        if (stg.gsys.wavesector == 1)
                        {
                            if (stg.zonecnt < 300) { if (stg.zonecnt % (int)(spcalc*1.5f) == (0)) enemycreate(stg.enm.returnzako(), 44, 5); }
                            if (stg.zonecnt > 200)
                            {
                                // With + 5 the interval is 13 at spcalc 16 and 9 at spcalc 8.
                                if (stg.zonecnt % (spcalc / 2+5) == 0) enemycreate(returnzako(), 45, 21);
                            }
                        }
                        if (stg.gsys.wavesector == 2)
                        {
                            if (stg.zonecnt < 500) { if (stg.zonecnt % (spcalc / 2 + 3) == 0) enemycreate(returnzako(), 45, 21); }
                        }
                        if (stg.gsys.wavesector == 3)
                        {
                            if (stg.zonecnt < 200) { if (stg.zonecnt % (int)(spcalc * 1.5f) == (0)) enemycreate(stg.enm.returnzako(), 44, 5); }
                            if (stg.zonecnt == 250) stg.enm.setpattern(20, 0, stg.enm.returnzako(), 43, 5, 23);
                            if (stg.zonecnt > 100)
                            {
                                if (stg.zonecnt % (spcalc / 2+3) == 0) enemycreate(returnzako(), 45, 21);
                            }
                        }
                        if (stg.gsys.wavesector == 4)
                        {
                            // (int)(spcalc * 2f) equals spcalc * 2 for every whole spcalc.
                            if (stg.zonecnt < 400) { if (stg.zonecnt % (int)(spcalc * 2f) == 0) enemycreate(stg.enm.returnzako(), 44, 5); }
                            if (stg.zonecnt > 200 && stg.zonecnt < 600)
                            {
                                if (stg.zonecnt % (spcalc / 2+2) == 0) enemycreate(returnzako(), 45, 21);
                            }
                        }
                    }

                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE8)   //** SP3 version2.4 **
                    {
                        if (stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % (spcalc*2) == 0) enemycreate(returnzako(), 2, 5);
                            if (stg.zonecnt % (spcalc*5) == 0) enemycreate(returnmiddle(), 4, 7);
                            // The 20-times cycle is at least 160, so the offset 100 always falls
                            // inside it, and moves 13 and 16 alternate entries from the upper and
                            // lower corners.
                            if (stg.zonecnt % (spcalc*20 )== 0) enemycreate(returnmiddle(), 13, 7);
                            if (stg.zonecnt % (spcalc*20) == 100) enemycreate(returnmiddle(), 16, 7);
                            if (stg.zonecnt % (spcalc*10) == 0) enemycreate(returnmiddle(), 4, 13);
                        }
                    }




                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE9)   //**HARD
                    {
                        // 6 + wave / 2 gives 7 members at wave 3 and 11 at wave 10.
                        if (stg.gsys.wavesector == 0) { if (stg.zonecnt % (50) == 0) setpattern(6 + wave / 2, 0, returnzako(), 27, 5, 3); }
                        if (stg.gsys.wavesector == 1)
                        {
                            if (stg.zonecnt % (100) == 0) setpattern(6 + wave / 2, 0, returnzako(), 27, 5, 3);
                            // Two bursts per 100 calls, the second passing attack 4 instead of 5.
                            if (stg.zonecnt % (100) == 50) setpattern(6 + wave / 2, 0, returnzako(), 27, 4, 3);
                        }
                        if (stg.gsys.wavesector == 2)
                        {
                            // 15 - wave / 2 runs from 14 to 10, and moves 24 and 25 start on
                            // opposite sides of the ring.
                            if (stg.zonecnt % (15 - wave / 2) == 0) enemycreate(returnzako(), 24, 5);
                            if (stg.zonecnt % (15 - wave / 2) == 0) enemycreate(returnzako(), 25, 5);
                            if (stg.zonecnt % (80) == 0) setpattern(6 + wave / 2, 0, returnzako(), 27, 5, 3);
                        }
                        if (stg.gsys.wavesector == 3)
                        {
                            if (stg.zonecnt % (50) == 0) setpattern(6 + wave / 2, 0, returnzako(), 27, 5, 3);
                            if (stg.zonecnt % (300) == 30) setpattern(6 + wave / 2, 0, returnzako(), 27, 15, 3);
                        }
                        if (stg.gsys.wavesector == 4)
                        {
                            // Three bursts 10 calls apart open each 120-call cycle, with attack 5,
                            // 4 and 5.
                            if (stg.zonecnt % (120) == 10) setpattern(6 + wave / 2, 0, returnzako(), 27, 5, 3);
                            if (stg.zonecnt % (120) == 20) setpattern(6 + wave / 2, 0, returnzako(), 27, 4, 3);
                            if (stg.zonecnt % (120) == 30) setpattern(6 + wave / 2, 0, returnzako(), 27, 5, 3);
                        }
                    }

                    if (stg.currentstagerot == stg.ROTSTAGE.STAGE10)   //** FINAL **
                    {
                        if (stg.gsys.wavesector == 0 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            // Move 42 starts at a random point and flies left at a speed between
                            // 0.1 and 0.5.
                            if (stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 42, 21); //** standard **
                        }
                        if (stg.gsys.wavesector == 1 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % spcalc == 0) enemycreate(returnzako(), 42, 21);
                            if (stg.zonecnt % (spcalc * 20) == 0) enemycreate(returnmiddle(), 13, 13);
                            if (stg.zonecnt % (spcalc * 20) == 100) enemycreate(returnmiddle(), 16, 13);
                        }
                        if (stg.gsys.wavesector == 2 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % (spcalc * 2) == 0) enemycreate(returnzako(), 42, 21);
                            // Ten members per burst on special 29 and move 28: move 28 sets
                            // members 36 degrees apart by var, so ten of them close the ring.
                            if (stg.zonecnt % (100) == 0) setpattern(10, 0, returnzako(), 28, 22, 29);
                        }
                        if (stg.gsys.wavesector == 3 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            if (stg.zonecnt % (spcalc * 2) == 0) enemycreate(returnzako(), 42, 21);
                            if (stg.zonecnt % (100) == 0) setpattern(10, 0, returnzako(), 28, 13, 29);
                        }
                        if (stg.gsys.wavesector == 4 && stg.zonecnt > 0 && stg.zonecnt < 500)
                        {
                            // In 1 to 499, % 260 == 2 matches 2 and 262 and == 150 matches 150 and
                            // 410; 20 members 18 degrees apart fill move 29's ring.
                            if (stg.zonecnt % 260 == 2) setpattern(20, 0, returnzako(), 29, 22, 30);
                            if (stg.zonecnt % 260 == 150) setpattern(20, 0, returnzako(), 29, 13, 30);
                        }
                    }
                }
            }
        }
        //*****************************************************************************************
        public int returnzako()
        {
            // If getrndf's magnitude stays below 1, the product stays under 2.99 and truncation
            // gives 0, 1 or 2, the small types that moving and dead test with type < 3.
            return (int)Math.Abs(stg.getrndf() * (3-0.01f));
        }
        //*****************************************************************************************
        public int returnmiddle()
        {
            // Under the same condition this gives 3 to 6: the product stays under 3.99, truncates
            // to 0..3, and 3 is added.
            return (int)Math.Abs(stg.getrndf() * (5-1.01f))+3;
        }
        //*****************************************************************************************
        private void zakcreate()
        {
            // The switch covers cases 0..7, so a roll of 8 spawns nothing.
            int type = (int)Math.Abs(stg.getrndf() * 9);
            // The move roll is passed in the attack position of enemycreate; the switch on type
            // chooses the movetype.
            int move = (int)Math.Abs(stg.getrndf() * 6);
            switch (type)
            {
                case 0: enemycreate((int)Math.Abs(stg.getrndf() * (3 - 0.01f)), 0, move); break;
                case 1: enemycreate((int)Math.Abs(stg.getrndf() * (3 - 0.01f)), 2, move); break;
                case 2: enemycreate((int)Math.Abs(stg.getrndf() * (3 - 0.01f)), 4, move); break;
                case 3: enemycreate((int)Math.Abs(stg.getrndf() * (3 - 0.01f)), 6, move); break;
                case 4: enemycreate((int)Math.Abs(stg.getrndf() * (3 - 0.01f)), 7, move); break;
                case 5: enemycreate((int)Math.Abs(stg.getrndf() * (3 - 0.01f)), 8, move); break;
                case 6: enemycreate((int)Math.Abs(stg.getrndf() * (3 - 0.01f)), 10, move); break;
                case 7: enemycreate((int)Math.Abs(stg.getrndf() * (3 - 0.01f)), 11, move); break;
                default: break;
            }
        }
        //*****************************************************************************************
        private void midcreate()
        {
            // A roll of 0 to 7 reaches a case for each value, each spawning a type from 3 up with
            // its own movetype.
            int type = (int)Math.Abs(stg.getrndf() * 8);
            int move = (int)Math.Abs(stg.getrndf() * 6);
            switch (type)
            {
                case 0: enemycreate((int)Math.Abs(stg.getrndf() * (5 - 1.01f)) + 3, 0, move); break;
                case 1: enemycreate((int)Math.Abs(stg.getrndf() * (5 - 1.01f)) + 3, 1, move); break;
                case 2: enemycreate((int)Math.Abs(stg.getrndf() * (5 - 1.01f)) + 3, 3, move); break;
                case 3: enemycreate((int)Math.Abs(stg.getrndf() * (5 - 1.01f)) + 3, 5, move); break;
                case 4: enemycreate((int)Math.Abs(stg.getrndf() * (5 - 1.01f)) + 3, 8, move); break;
                case 5: enemycreate((int)Math.Abs(stg.getrndf() * (5 - 1.01f)) + 3, 9, move); break;
                case 6: enemycreate((int)Math.Abs(stg.getrndf() * (5 - 1.01f)) + 3, 10, move); break;
                case 7: enemycreate((int)Math.Abs(stg.getrndf() * (5 - 1.01f)) + 3, 11, move); break;
                default: break;
            }
        }
        //*****************************************************************************************
        public void movefunc(Enemy enemy)
        {
            // Arcade uses rank and endless uses wavetens; unlike specialposition there is no raise
            // from 0 to 1, so level 0 leaves the level terms below at their base values.
            int level = 0;
            if (stg.gametype == stg.GAMETYPE.ARCADE) level = stg.gsys.rank;
            if (stg.gametype == stg.GAMETYPE.ENDLESS) level = stg.gsys.wavetens;
            if (level > 10) level = 10;

            switch (enemy.movetype)
            {
                case 0:
                    // Case 0 zeroes move on every call, so the enemy stays wherever it was
                    // spawned.
                    enemy.move = new Vector3(0, 0, 0);
                    break;

                case 1:  //*** random slow
                    {
                        if (enemy.cnt == 1)
                        {
                            // RandomPositionInCircle replaces the enemycreate start point on the
                            // first call.
                            enemy.pos = stg.func.RandomPositionInCircle();
                            enemy.move = new Vector3(-0.10f + stg.getrndf() * 0.05f, 0, 0);
                        }
                        // After 4000 frames these straight movers stop.
                        if (enemy.cnt > 4000) enemy.move.X = 0;
                    }
                    break;

                case 2:  //*** random fast
                    {
                        if (enemy.cnt == 1)
                        {
                            enemy.pos = stg.func.RandomPositionInCircle();
                            enemy.move = new Vector3(-0.15f, 0, 0);
                        }
                        if (enemy.cnt > 4000) enemy.move.X = 0;
                    }
                    break;
                case 42:  //**　SPもっと速くて強い
                    {
                        if (enemy.cnt == 1)
                        {
                            enemy.pos = stg.func.RandomPositionInCircle();
                            // NextDouble is in [0, 1), so the X speed lies in (-0.5, -0.1].
                            enemy.move = new Vector3(-0.1f - (float)stg.rnd.NextDouble() * 0.4f, 0, 0);
                        }
                        if (enemy.cnt > 4000) enemy.move.X = 0;
                    }
                    break;

                case 13: //** left_up straight hom
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(14f, 16f, 0.0f), stg.camera.ypr);
                        // Both the start point and the heading pass through camera.ypr, so the
                        // entry follows the current view.
                        enemy.move = Vector3.Transform(Vector3.Down * 0.10f, stg.camera.ypr);
                    }
                    // Homing window: for frames 91..179 the heading bends toward the ship. The
                    // renormalize on the next line keeps speed fixed at 0.15 every frame.
                    if (enemy.cnt > 90 && enemy.cnt < 180) enemy.move += Vector3.Normalize(enemy.jikiaim) * 0.004f;
                    enemy.move = Vector3.Normalize(enemy.move) * 0.15f;
                    break;

                case 14: //*** left_up straight super hom
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(14f, 16f, 0.0f), stg.camera.ypr);
                        enemy.move = Vector3.Transform(Vector3.Down * 0.10f, stg.camera.ypr);
                    }
                    // Faster variant: a stronger turn for frames 41..99, and speed fixed at 0.3.
                    if (enemy.cnt > 40 && enemy.cnt < 100) enemy.move += Vector3.Normalize(enemy.jikiaim) * 0.006f;
                    enemy.move = Vector3.Normalize(enemy.move) * 0.3f;
                    break;

                // Mirror of case 13 from the lower corner, starting with an upward heading.
                case 16: //** left_down straight hom
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(14f, -16f, 0.0f), stg.camera.ypr);
                        enemy.move = Vector3.Transform(Vector3.Up * 0.10f, stg.camera.ypr);
                    }
                    if (enemy.cnt > 90 && enemy.cnt < 180) enemy.move += Vector3.Normalize(enemy.jikiaim) * 0.004f;
                    enemy.move = Vector3.Normalize(enemy.move) * 0.15f;
                    break;

                case 17: //** left_down straight super hom
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(14f, -16f, 0.0f), stg.camera.ypr);
                        enemy.move = Vector3.Transform(Vector3.Up * 0.10f, stg.camera.ypr);
                    }
                    if (enemy.cnt > 40 && enemy.cnt < 100) enemy.move += Vector3.Normalize(enemy.jikiaim) * 0.006f;
                    enemy.move = Vector3.Normalize(enemy.move) * 0.3f;
                    break;

                // Cases 15 and 18 use X -14, so they enter from the opposite X side to cases 13
                // and 16.
                case 15: //*** right_up straight hom
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(-14f, 16f, 0.0f), stg.camera.ypr);
                        enemy.move = Vector3.Transform(Vector3.Down * 0.10f, stg.camera.ypr);
                    }
                    if (enemy.cnt > 90 && enemy.cnt < 180) enemy.move += Vector3.Normalize(enemy.jikiaim) * 0.004f;
                    enemy.move = Vector3.Normalize(enemy.move) * 0.15f;
                    break;
                case 18: //*** right_down straight hom
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(-14f, -16f, 0.0f), stg.camera.ypr);
                        enemy.move = Vector3.Transform(Vector3.Up * 0.10f, stg.camera.ypr);
                    }
                    if (enemy.cnt > 90 && enemy.cnt < 180) enemy.move += Vector3.Normalize(enemy.jikiaim) * 0.004f;
                    enemy.move = Vector3.Normalize(enemy.move) * 0.15f;
                    break;

                case 19:  //***上から下
                    if (enemy.cnt == 1)
                    {
                        // Case 19 turns 1 degree a call from angle 0 while closing at 0.05, so one
                        // lap takes 360 calls and covers 18 units in X.
                        enemy.pos.X = 20; enemy.move = new Vector3(-0.05f, 0, 0);
                    }
                    // Circling types overwrite Y and Z every frame, then rotate about the X axis
                    // by an angle built from cnt. The enemy rides a ring of radius 8 while move
                    // advances X. X survives the rotation, which is why it alone carries over
                    // between frames.
                    enemy.pos.Y = 8; enemy.pos.Z = 0;
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.cnt), 0);
                    enemy.pos = Vector3.Transform(enemy.pos, ypr);
                    break;

                case 20:  //*** 上から下　まさかり　（逆回転）
                    if (enemy.cnt == 1)
                    {
                        enemy.pos.X = 20; enemy.move = new Vector3(-0.1f, 0, 0);
                    }
                    enemy.pos.Y = 8; enemy.pos.Z = 0;
                    // cnt*2 + 180 turns 2 degrees a frame, starting from the opposite side of the
                    // ring.
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.cnt * 2 + 180), 0);
                    enemy.pos = Vector3.Transform(enemy.pos, ypr);
                    break;

                case 21:  //*** 上から下　まさかり　（逆回転）
                    if (enemy.cnt == 1)
                    {
                        enemy.pos.X = 20; enemy.move = new Vector3(-0.1f, 0, 0);
                    }
                    // Starting on the Z axis puts this ring 90 degrees apart from case 20 at the
                    // same cnt.
                    enemy.pos.Y = 0; enemy.pos.Z = 8;
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.cnt * 2 + 180), 0);
                    enemy.pos = Vector3.Transform(enemy.pos, ypr);
                    break;

                case 22:  //***上から下
                    if (enemy.cnt == 1)
                    {
                        enemy.pos.X = 20; enemy.move = new Vector3(-0.1f, 0, 0);
                    }
                    enemy.pos.Y = -8; enemy.pos.Z = 0;
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.cnt * 2 + 180), 0);
                    enemy.pos = Vector3.Transform(enemy.pos, ypr);
                    break;

                case 23:  //***上から下
                    if (enemy.cnt == 1)
                    {
                        enemy.pos.X = 20; enemy.move = new Vector3(-0.1f, 0, 0);
                    }
                    // Case 23 starts on the -Z side, opposite case 21.
                    enemy.pos.Y = 0; enemy.pos.Z = -8;
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.cnt * 2 + 180), 0);
                    enemy.pos = Vector3.Transform(enemy.pos, ypr);
                    break;

                case 24:  //***上から下
                    if (enemy.cnt == 1)
                    {
                        enemy.pos.X = 20; enemy.move = new Vector3(-0.3f, 0, 0);
                    }
                    enemy.pos.Y = 8; enemy.pos.Z = 0;
                    // At 4 degrees a call and 0.3 closing speed, a lap takes 90 calls and covers
                    // 27 units in X.
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.cnt * 4 + 180), 0);
                    enemy.pos = Vector3.Transform(enemy.pos, ypr);
                    break;

                case 25:  //***上から下
                    if (enemy.cnt == 1)
                    {
                        enemy.pos.X = 20; enemy.move = new Vector3(-0.3f, 0, 0);
                    }
                    enemy.pos.Y = -8; enemy.pos.Z = 0;
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.cnt * 4 + 180), 0);
                    enemy.pos = Vector3.Transform(enemy.pos, ypr);
                    break;

                case 26:  //*** from　screen center
                    if (enemy.cnt == 1)
                    {
                        enemy.pos.X = 20; enemy.move = new Vector3(-0.05f, 0, 0);
                    }
                    // Even var sits at +var and odd var at -(var+1), so members fan out
                    // alternately above and below.
                    if (enemy.var % 2 == 0) enemy.pos.Y = enemy.var;
                    else enemy.pos.Y = -(enemy.var + 1);
                    enemy.pos.Z = 0;
                    // The angle follows zonecnt, so every member of a formation turns together.
                    // Each member's own cnt adds only a slight shift.
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians((stg.zonecnt + enemy.cnt * 0.1f) * 5+180), 0);
                    enemy.pos = Vector3.Transform(enemy.pos, ypr);
                    break;

                case 27:  //*** 上から下　まさかり　（逆回転）
                    if (enemy.cnt == 1)
                    {
                        // Move 27 is case 26 at four times the closing speed.
                        enemy.pos.X = 20; enemy.move = new Vector3(-0.2f, 0, 0);
                    }
                    if (enemy.var % 2 == 0) enemy.pos.Y = enemy.var;
                    else enemy.pos.Y = -(enemy.var + 1);
                    enemy.pos.Z = 0;
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians((stg.zonecnt + enemy.cnt * 0.1f) * 5+180), 0);
                    enemy.pos = Vector3.Transform(enemy.pos, ypr);
                    break;

                case 3://*** random stop return
                    if (enemy.cnt == 1)
                    {
                        enemy.pos =  stg.func.RandomPositionInCircle();
                        enemy.move = new Vector3(-0.45f, 0, 0);
                    }
                    // Starts at -0.45 and eases by 0.01 a frame. It stops near zero after about 45
                    // frames, stays there, then after frame 120 keeps accelerating back out to +X.
                    if (enemy.move.X < 0 || enemy.cnt > 120) enemy.move.X += 0.01f;
                    break;

                case 4://*** random stop return　long
                    if (enemy.cnt == 1)
                    {
                        enemy.pos =  stg.func.RandomPositionInCircle();
                        enemy.move = new Vector3(-0.45f, 0, 0);
                    }
                    // Same as the previous case but holds until frame 240.
                    if (enemy.move.X < 0 || enemy.cnt > 240) enemy.move.X += 0.01f;
                    break;

                case 12://*** center to center
                    if (enemy.cnt == 1)
                    {
                        // Always enters at (20, 0, 0) on the axis rather than at a random point.
                        enemy.pos = new Vector3(20.0f, 0, 0);
                        enemy.move = new Vector3(-0.45f, 0, 0);
                    }
                    // Centre variant holds until frame 360.
                    if (enemy.move.X < 0 || enemy.cnt > 360) enemy.move.X += 0.01f;
                    break;

                case 5://*** 上中段直線
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(20.0f, 9.0f, 0.0f), stg.camera.ypr);
                        // Only the start point is rotated by the camera; the velocity stays along
                        // world -X.
                        enemy.move = new Vector3(-0.2f, 0, 0);
                    }
                    break;
                case 7: //*** 中下段直進
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(20.0f, -9.0f, 0.0f), stg.camera.ypr);
                        enemy.move = new Vector3(-0.2f, 0, 0);
                    }
                    break;
                case 6: //*** 上中段直進FAST
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(20.0f, 9.0f, 0.0f), stg.camera.ypr);
                        enemy.move = new Vector3(-0.3f, 0, 0);
                    }
                    break;
                case 8: //*** 中下段直進FAST
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = Vector3.Transform(new Vector3(20.0f, -9.0f, 0.0f), stg.camera.ypr);
                        enemy.move = new Vector3(-0.3f, 0, 0);
                    }
                    break;

                case 9: //*** 中段直進
                    if (enemy.cnt == 1)
                    {
                        // These types keep the formation position from specialposition and only
                        // set a drift.
                        enemy.move = new Vector3(-0.10f, 0, 0);
                    }
                    if (enemy.cnt > 4000) enemy.move.X = 0;
                    break;
                case 10: //*** 中段直進
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(-0.15f, 0, 0);
                    }
                    if (enemy.cnt > 4000) enemy.move.X = 0;
                    break;
                case 11: //*** 中段直進
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(-0.20f, 0, 0);
                    }
                    if (enemy.cnt > 4000) enemy.move.X = 0;
                    break;


                case 30: //　中段直進・自機狙い4WAY TO 右
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(-0.35f, 0, 0);
                    }
                    // Brakes from -0.35 toward 0, then aims at the ship at 0.2 on frame 120.
                    if (enemy.move.X < 0 && enemy.cnt < 120) enemy.move.X += 0.01f;
                    // Braking by 0.01 from -0.35 reaches about 0 near frame 35; the enemy then
                    // waits until frame 120, when it heads for the ship at 0.2.
                    if (enemy.cnt == 120) enemy.move = Vector3.Normalize(enemy.jikiaim) * 0.2f;
                    break;

                case 31: //　中段直進・自機狙い4WAY TO 上
                    if (enemy.cnt == 1)
                    {
                        enemy.move = Vector3.Transform(new Vector3(0.0f, 0.35f, 0.0f), stg.camera.ypr);
                    }
                    // The 0.95 decay over 39 frames leaves about 0.05, and frame 40 zeroes it
                    // exactly before the aim on frame 120.
                    if (enemy.cnt < 40) enemy.move *= 0.95f;
                    if (enemy.cnt == 40) enemy.move = Vector3.Zero;
                    if (enemy.cnt == 120) enemy.move = Vector3.Normalize(enemy.jikiaim) * 0.2f;
                    break;

                case 32: //　中段直進・自機狙い4WAY TO 下
                    if (enemy.cnt == 1)
                    {
                        enemy.move = Vector3.Transform(new Vector3(0.0f, -0.35f, 0.0f), stg.camera.ypr);
                    }
                    if (enemy.cnt < 40) enemy.move *= 0.95f;
                    if (enemy.cnt == 40) enemy.move = Vector3.Zero;
                    if (enemy.cnt == 120) enemy.move = Vector3.Normalize(enemy.jikiaim) * 0.2f;
                    break;

                case 33: //　中段直進・自機狙い4WAY TO 左
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(0.35f, 0, 0);
                    }
                    // Mirror of case 30 for a line that starts moving +X.
                    if (enemy.move.X > 0 && enemy.cnt < 120) enemy.move.X -= 0.01f;
                    if (enemy.cnt == 120) enemy.move = Vector3.Normalize(enemy.jikiaim) * 0.2f;
                    break;

                case 34: //　中段直進・自機狙い4WAY VERY FAST  TO　右
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(0.35f, 0, 0);
                    }
                    // Braking ends by about frame 35, and the aim comes on frame 80, 40 calls
                    // earlier than case 30.
                    if (enemy.move.X > 0 && enemy.cnt < 50) enemy.move.X -= 0.01f;
                    // Aim speed rises with gsys.rank: rank 5 gives 0.3.
                    if (enemy.cnt == 80) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.2f + stg.gsys.rank * 0.02f);
                    break;

                case 35: //　中段直進・自機狙い4WAY VERY FAST  TO　左
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(-0.35f, 0, 0);
                    }
                    if (enemy.move.X < 0 && enemy.cnt < 50) enemy.move.X += 0.01f;
                    if (enemy.cnt == 80) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.2f + stg.gsys.rank * 0.02f);
                    break;

                case 36: //　中段直進・自機狙い4WAY VERY FAST  TO　上
                    if (enemy.cnt == 1)
                    {
                        enemy.move = Vector3.Transform(new Vector3(0.0f, 0.35f, 0.0f), stg.camera.ypr);
                    }
                    if (enemy.cnt < 40) enemy.move *= 0.95f;
                    if (enemy.cnt == 40) enemy.move = Vector3.Zero;
                    if (enemy.cnt == 80) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.2f + stg.gsys.rank * 0.02f);
                    break;

                case 37: //　中段直進・自機狙い4WAY VERY FAST  TO　下
                    if (enemy.cnt == 1)
                    {
                        enemy.move = Vector3.Transform(new Vector3(0.0f, -0.35f, 0.0f), stg.camera.ypr);
                    }
                    if (enemy.cnt < 40) enemy.move *= 0.95f;
                    if (enemy.cnt == 40) enemy.move = Vector3.Zero;
                    if (enemy.cnt == 80) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.2f + stg.gsys.rank * 0.02f);
                    break;

                case 38: //　中段直進・自機狙い4WAY INFINITY  TO　右（難易度で異なる）
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(0.7f, 0, 0);
                    }
                    if (enemy.move.X > 0 && enemy.cnt < 20) enemy.move *= 0.9f;
                    if (enemy.cnt == 20) enemy.move = Vector3.Zero;
                    // The 0.9 decay to frame 20, then a hold, then an aim on frame 40. Speed is
                    // 0.2 + level*0.02, so level 10 gives 0.4.
                    if (enemy.cnt == 40) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.2f + level * 0.02f);
                    break;

                case 39: //　中段直進・自機狙い4WAY INFINITY  TO　左
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(-0.7f, 0, 0);
                    }
                    if (enemy.move.X < 0 && enemy.cnt < 20) enemy.move *= 0.9f;
                    if (enemy.cnt == 20) enemy.move = Vector3.Zero;
                    if (enemy.cnt == 40) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.2f + level * 0.02f);
                    break;

                case 40: //　中段直進・自機狙い4WAY INFINITY  TO　上
                    if (enemy.cnt == 1)
                    {
                        enemy.move = Vector3.Transform(new Vector3(0.0f, 0.7f, 0.0f), stg.camera.ypr);
                    }
                    if (enemy.cnt < 20) enemy.move *= 0.9f;
                    if (enemy.cnt == 20) enemy.move = Vector3.Zero;
                    if (enemy.cnt == 40) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.2f + level * 0.02f);
                    break;

                case 41: //　中段直進・自機狙い4WAY INFINITY  TO　下
                    if (enemy.cnt == 1)
                    {
                        enemy.move = Vector3.Transform(new Vector3(0.0f, -0.7f, 0.0f), stg.camera.ypr);
                    }
                    if (enemy.cnt < 20) enemy.move *= 0.9f;
                    if (enemy.cnt == 20) enemy.move = Vector3.Zero;
                    if (enemy.cnt == 40) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.2f + level * 0.02f);
                    break;

                case 43: //　中段直進・画面中央へ
                    if (enemy.cnt == 1)
                    {
                        // Dashes toward the world origin at 1.3, decays to frame 30, waits, then
                        // heads for the origin again at 0.15 + level*0.01.
                        enemy.move = Vector3.Normalize(Vector3.Zero-enemy.pos) * 1.30f;
                    }
                    if (enemy.cnt < 30) enemy.move *= 0.9f;
                    if (enemy.cnt == 30) enemy.move = Vector3.Zero;
                    // The second leg also aims at the origin, from the position reached by frame
                    // 60; level 10 gives speed 0.25.
                    if (enemy.cnt == 60) enemy.move = Vector3.Normalize(Vector3.Zero-enemy.pos) * (0.15f + level * 0.01f);
                    break;

                case 46: //　中段直進・画面中央行って戻る
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(0.6f, 0, 0);
                    }
                    // 0.96 over frames 41 to 99 leaves about 9% of 0.6, roughly 0.05, before frame
                    // 100 stops it; it then waits until frame 340.
                    if (enemy.cnt > 40 && enemy.cnt < 100) enemy.move *= 0.96f;
                    if (enemy.cnt == 100) enemy.move = Vector3.Zero;
                    if (enemy.cnt == 340) enemy.move = new Vector3(0.1f, 0, 0);
                    // After frame 340 the speed grows 5% a frame, so it leaves the screen within a
                    // few dozen frames.
                    if (enemy.cnt >340) enemy.move *= 1.05f;
                    break;
                case 47: //　中段直進・画面中央行って戻る
                    if (enemy.cnt == 1)
                    {
                        enemy.move = new Vector3(-0.6f, 0, 0);
                    }
                    if (enemy.cnt > 40 && enemy.cnt < 80) enemy.move *= 0.95f;
                    if (enemy.cnt == 80) enemy.move = Vector3.Zero;
                    if (enemy.cnt == 200) enemy.move = new Vector3(0.1f, 0, 0);
                    // Case 47 holds only to frame 200 and leaves more gently: 1% a call roughly
                    // doubles the speed every 70 calls.
                    if (enemy.cnt > 200) enemy.move *= 1.01f;
                    break;

                case 44: //*** random 2 debug
                    {
                        if (enemy.cnt == 1)
                        {
                            // Rerolls the spawn point until X is at least -14.
                            do { enemy.pos = Vector3.Transform(stg.func.RandomPositionInCircleZaxis(), stg.camera.ypr); } while (enemy.pos.X < -14);
                        }
                        // Aim is refreshed each frame only through frame 20, then the heading is
                        // kept.
                        if (enemy.cnt <= 20) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.33f + level * 0.003f);
                    }
                    break;

                case 45: //*** random 2 jiki aim
                    {
                        if (enemy.cnt == 1)
                        {
                            do { enemy.pos = stg.func.RandomPositionInCircle(); } while (enemy.pos.X < -10);
                        }
                        // Case 45 aims at 0.5 + level * 0.007, so level 10 gives 0.57, faster than
                        // case 44's 0.36.
                        if (enemy.cnt <= 20) enemy.move = Vector3.Normalize(enemy.jikiaim) * (0.5f + level * 0.007f);
                     }
                    break;

                case 28: //*** sp1,最初＆加速
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = new Vector3(20, 0, 0);
                        // Level speeds the approach: level 10 gives -0.15 per call.
                        enemy.move = new Vector3(-0.1f - level * 0.005f, 0, 0);
                    }
                    enemy.pos.Y = 9; enemy.pos.Z = 0;
                    // Each member starts 36 degrees apart by var and turns 3.6 degrees a frame.
                    // This works out to one turn per 100 frames on a ring of radius 9.
                    enemy.pos = Vector3.Transform(enemy.pos, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.var * 36 - enemy.cnt * 3.6f), 0));
                    break;

                case 29: //*** sp1, 最初＆加速
                    if (enemy.cnt == 1)
                    {
                        enemy.pos = new Vector3(20, 0, 0);
                        enemy.move = new Vector3(-0.1f - level * 0.005f, 0, 0);
                    }
                    enemy.pos.Y = 9; enemy.pos.Z = 0;
                    // 18-degree spacing, so 20 members fill the ring.
                    enemy.pos = Vector3.Transform(enemy.pos, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.var * 18 - enemy.cnt * 3.6f), 0));
                    break;

                // Every value from 0 to 47 has a case; any other value leaves move untouched, so
                // the enemy keeps the velocity enemycreate gave it.
                default: break;
            }
        }
    }
}
