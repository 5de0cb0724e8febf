/*
 * Keeps the per-play counters of a 3D shooter and advances them once per call: score, rank, charge
 * gauges, power-up timers, end-of-run and pause timers, and stage or wave progression. initialize
 * zeroes them for a new play. update_all runs the boss-defeat, game-over, pause and continue
 * countdowns in both paused and unpaused states. update_ingame moves rank, gauges, lights, rumble
 * and timers, and copies new bests into stg.saveData.jisseki. updatestage_shortrange picks the
 * stage from stg.stagecnt against the stg.stageduration table, while updatestage_infiniterange
 * advances waves through stg.zonecnt and stg.stagewarpcnt; all of them share state reached through
 * stg.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using System;



namespace _3DSTG
{
    public class GameSystem
    {
        public int score;
        /// <summary>
        /// Kept in the range 1 to 5 by update_ingame, which derives it from rankcount.
        /// </summary>
        public int rank = 1;
        /// <summary>
        /// Grows by 1 per update while the ship is far right and shrinks every other frame while it
        /// is far left; it is floored at 0 but has no upper bound.
        /// </summary>
        public int rankcount;
        /// <summary>
        /// Snapshot of rank taken when a new stage or wave begins.
        /// </summary>
        public int stagerank = 1;
        public int wave = 1;
        /// <summary>
        /// Which of five wave groups is active, cycling every 50 waves; it scales the camera's
        /// background perspective and the boss-wave warp threshold.
        /// </summary>
        public int wavesector;
        public int wavetens;
        /// <summary>
        /// Both gauges are clamped to 0..10000, and 10000 means full; the field initializers start
        /// them full, but initialize sets them to 0.
        /// </summary>
        public int gauge_laser = 10000;
        public int gauge_bomb = 10000;
        public int rankaverage;
        public int enemydestroyed;
        public int itemgetcnt;
        public int bulletdestroyed;
        public int misscount;
        public int misseffectcnt;
        public bool isrevolving;
        /// <summary>
        /// Frames left in hyper mode; while it is above 0, hyperbirth is 2 and hyperspeed is 1.2,
        /// otherwise they are 1 and 1.
        /// </summary>
        public int hypercnt;
        public float hyperspeed;
        public int hyperbirth;
        public int lasercnt;
        public int lasermultiply;
        public int bombcnt;
        public int bossdeadcnt;
        /// <summary>
        /// End-of-run countdown; reaching 0 switches stg.gamemode to GAMEOVER.
        /// </summary>
        public int resultcnt;
        public int pausecnt;
        /// <summary>
        /// Frames left on the continue prompt while continueflag holds the game paused.
        /// </summary>
        public int continuecnt;
        public bool continueflag;
        public bool resumepause;
        public bool pausewithguide;
        public int shotboostcnt;
        public int laserboostcnt;
        public int reflectforcecnt;
        public int doubleshotcnt;
        public int slowcnt;
        /// <summary>
        /// Score multiplier that decays toward its floor of 1, decaying faster at higher values.
        /// </summary>
        public float infinitemultiplier = 1f;
        public int inf_enemyappeared;
        public int inf_enemydestroyed;
        public bool inf_nodamage = true;
        public bool nice_recovery;
        public bool overdriver;
        public int reflect_bonus;
        public int bonuscnt;
        /// <summary>
        /// Scales multiplier decay, from 1 down to a floor of 0.1 as bonuscnt grows.
        /// </summary>
        public float bonusratio = 1f;
        public bool cheatflag;
        /// <summary>
        /// Streak of consecutive waves that ended with inf_nodamage still set.
        /// </summary>
        public int nodamagesuccesive;

        /// <summary>
        /// Resets every per-play counter before a run; unlike the field initializers, it leaves
        /// both gauges empty and sets hyperbirth to 1.
        /// </summary>
        public void initialize()
        {
            score = 0;
            rank = 1;
            rankcount = 0;
            stagerank = 1;
            wave = 1;
            wavesector = 0;
            wavetens = 0;
            hyperbirth = 1;
            hyperspeed = 0f;
            gauge_laser = 0;
            gauge_bomb = 0;
            hypercnt = 0;
            bombcnt = 0;
            lasercnt = 0;
            lasermultiply = 0;
            rankaverage = 0;
            enemydestroyed = 0;
            itemgetcnt = 0;
            bulletdestroyed = 0;
            misscount = 0;
            bossdeadcnt = 0;
            resultcnt = 0;
            pausecnt = 0;
            continuecnt = 0;
            misseffectcnt = 0;
            continueflag = false;
            resumepause = false;
            pausewithguide = false;

            // booster
            shotboostcnt = 0;
            laserboostcnt = 0;
            reflectforcecnt = 0;
            doubleshotcnt = 0;
            slowcnt = 0;
            infinitemultiplier = 1f;
            inf_enemyappeared = 0;
            inf_enemydestroyed = 0;
            inf_nodamage = true;
            nodamagesuccesive = 0;
            nice_recovery = false;
            overdriver = false;
            reflect_bonus = 0;
            bonuscnt = 0;
            bonusratio = 1f;
            cheatflag = false;

        }

        /// <summary>
        /// Runs the countdowns that must tick around pauses; the unpaused branch handles boss
        /// defeat and death, the paused branch handles resume and continue.
        /// </summary>
        public void update_all()
        {
            if (!stg.PAUSE)
            {
                if (bossdeadcnt > 0)
                {
                    bossdeadcnt--;
                    // The two arcade checks fire once each as bossdeadcnt counts down: the flash
                    // cue at 289, then the music switch at 280.
                    if (stg.gametype == stg.GAMETYPE.ARCADE && bossdeadcnt == 289)
                    {
                        stg.snd.soundBank.PlayCue("bossflash", stg.snd.audiolistener, stg.snd.audioemitter);
                    }
                    if (stg.gametype == stg.GAMETYPE.ARCADE && bossdeadcnt == 280)
                    {
                        stg.snd.bgm.Stop(AudioStopOptions.Immediate);
                        stg.snd.bgm = stg.snd.soundBank.GetCue("shortend");
                        stg.snd.bgm.Play();
                    }
                    if (bossdeadcnt == 0)
                    {
                        // In arcade, resultcnt is set to 1, and the block below decrements it to 0
                        // within this same call, so the game reaches GAMEOVER on the frame the
                        // boss countdown ends.
                        if (stg.gametype == stg.GAMETYPE.ARCADE)
                        {
                            resultcnt = 1;
                        }
                        if (stg.gametype == stg.GAMETYPE.ENDLESS)
                        {
                            // In endless, the end of the boss countdown starts a warp to the next
                            // wave instead of ending the run.
                            stg.stagewarpcnt = 100;
                        }
                    }
                    // Bonus 7 fires only if the boss fell early in the zone; for example, at
                    // wavesector 2 zonecnt must still be below 700.
                    if (stg.gametype == stg.GAMETYPE.ENDLESS && bossdeadcnt == 189 && stg.zonecnt < 500 + wavesector * 100)
                    {
                        stg.itm.createbonusmessage(7);
                    }
                }
                // The resultcnt == 0 test keeps a dead ship from restarting the explosion and
                // timer on every frame; after GAMEOVER the INGAME test stops it as well.
                if (stg.gametype == stg.GAMETYPE.ENDLESS && stg.gamemode == stg.GAMEMODE.INGAME && stg.jiki.life <= 0 && resultcnt == 0)
                {
                    stg.jiki.explosion();
                    resultcnt = 210;
                }
                if (resultcnt > 0)
                {
                    resultcnt--;
                    // Fades the music over the first 29 frames of the countdown: resultcnt 209
                    // gives (209 - 180) * 3.33 = 96, and 181 gives 3.
                    if (stg.gametype == stg.GAMETYPE.ENDLESS && resultcnt > 180)
                    {
                        stg.snd.fadeoutvolume3((int)((resultcnt - 180) * 3.33f));
                    }
                    // At 179 the fade is done, so the music switches to the game-over cue.
                    if (resultcnt == 179 && stg.gametype == stg.GAMETYPE.ENDLESS)
                    {
                        stg.snd.bgm.Stop(AudioStopOptions.Immediate);
                        stg.snd.setvolume();
                        if (stg.snd.bgm.IsPlaying)
                        {
                            stg.snd.bgm.Pause();
                        }
                        stg.snd.bgm = stg.snd.soundBank.GetCue("gameover");
                        stg.snd.bgm.Play();
                    }
                    if (resultcnt == 0)
                    {
                        stg.gamemode = stg.GAMEMODE.GAMEOVER;
                        stg.gamemodecnt = 0;
                        stg.transferdbdtogame(0, 0);
                        stg.func.tonecurveupdate();
                    }
                }
            }
            // pausecnt keeps counting while paused; each resume path sets it to 10, resumes the
            // music and restores bloom.
            if (stg.PAUSE)
            {
                pausecnt++;
                if (!continueflag)
                {
                    if (stg.pad.START == 1 && !Guide.IsVisible)
                    {
                        stg.PAUSE = false;
                        pausecnt = 10;
                        stg.snd.bgm.Resume();
                        stg.snd.pause();
                        stg.setbloomdata();
                    }
                    if (resumepause)
                    {
                        stg.PAUSE = false;
                        pausecnt = 10;
                        stg.snd.bgm.Resume();
                        stg.snd.pause();
                        resumepause = false;
                        stg.setbloomdata();
                    }
                    // Resumes once the system guide that caused the pause has closed; the early
                    // return ends this call right after the resume.
                    if (!Guide.IsVisible && pausewithguide)
                    {
                        stg.PAUSE = false;
                        pausecnt = 10;
                        stg.snd.bgm.Resume();
                        stg.snd.pause();
                        pausewithguide = false;
                        stg.setbloomdata();
                        return;
                    }
                }
                else
                {
                    // continuecnt is decremented before the A check, so a press drops it to the
                    // next lower multiple of 60: 600 becomes 599, and 599 - 59 = 540.
                    continuecnt--;
                    if (stg.pad.A == 1)
                    {
                        stg.gsys.continuecnt -= stg.gsys.continuecnt % 60;
                    }
                    if (stg.pad.START == 1 && !Guide.IsVisible)
                    {
                        stg.PAUSE = false;
                        pausecnt = 10;
                        stg.gsys.continueflag = false;
                        // Continuing unpauses, clears continueflag and refills life to 1000.
                        stg.jiki.life = 1000;
                    }
                    if (continuecnt <= 0)
                    {
                        // A continue that runs out sets GAMEOVER without clearing stg.PAUSE.
                        stg.gamemode = stg.GAMEMODE.GAMEOVER;
                    }
                }
            }
        }

        /// <summary>
        /// Per-frame gameplay update; it must run once per frame, since every gauge, timer and rank
        /// step is a fixed amount per call.
        /// </summary>
        public void update_ingame()
        {

            // Rank only moves while no warp is running.
            if (stg.stagewarpcnt == 0)
            {
                if (stg.jiki.spos.X > 750f)
                {
                    rankcount++;
                }
                if (stg.jiki.spos.X < 150f && stg.gamecnt % 2 == 0)
                {
                    rankcount--;
                }
            }

            if (rankcount < 0)
            {
                rankcount = 0;
            }
            // For example, rankcount 2500 gives (int)2.5 + 1 = 3; rank reaches its cap of 5 at
            // rankcount 4000.
            rank = (int)(rankcount * 0.001f) + 1;
            if (rank > 5)
            {
                rank = 5;
            }
            // Accumulates rank on every call, so it is a running sum rather than an average.
            rankaverage += rank;

            if (stg.itm.misscnt > 0)
            {
                stg.itm.misscnt--;
            }

            // Outside hyper in arcade, rank 3 adds 30 per frame, which fills an empty gauge in 334
            // frames; hyper adds 300, and a laser boost adds 15 on top.
            if (gauge_laser < 10000)
            {
                if (hypercnt == 0)
                {
                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                    {
                        gauge_laser += 27 + rank;
                    }
                    else
                    {
                        gauge_laser += 30;
                    }
                }
                if (hypercnt > 0)
                {
                    gauge_laser += 300;
                }
                if (laserboostcnt > 0)
                {
                    gauge_laser += 15;
                }
                // The charged sound plays only on the call that crosses 10000, because the
                // enclosing check skips gauges that are already full.
                if (gauge_laser >= 10000)
                {
                    stg.snd.soundBank.PlayCue("se_lasercharged", stg.snd.audiolistener, stg.snd.audioemitter);
                }
            }
            // The bomb gauge charges only outside hyper, at 5 per frame, so it fills from empty in
            // 2000 frames.
            if (gauge_bomb < 10000 && hypercnt == 0)
            {
                gauge_bomb += 5;
                if (gauge_bomb >= 10000)
                {
                    stg.snd.soundBank.PlayCue("se_hypercharged", stg.snd.audiolistener, stg.snd.audioemitter);
                }
            }
            gauge_laser = (int)MathHelper.Clamp(gauge_laser, 0f, 10000f);
            gauge_bomb = (int)MathHelper.Clamp(gauge_bomb, 0f, 10000f);
            // An active laser tints the light blue-green in proportion to its remaining frames;
            // otherwise a recent shot tints it orange, and with neither the light is black.
            if (lasercnt > 0)
            {
                stg.light3color = new Vector3(0f, lasercnt * 0.05f, lasercnt * 0.15f);
            }
            else if (stg.shotnow > 0)
            {
                stg.light3color = new Vector3(stg.shotnow * 0.5f, stg.shotnow * 0.2f, 0f);
            }
            else
            {
                stg.light3color = Vector3.Zero;
            }
            stg.Light3Position = stg.jiki.rotpos;
            stg.Light3Position2 = stg.jiki.rotpos;
            // The same 2-unit X offset is applied to both light positions.
            stg.Light3Position.X += 2f;
            stg.Light3Position2.X += 2f;
            if (stg.shotnow > 0)
            {
                stg.shotnow--;
            }
            // Rumble fades out with the laser and bomb timers; the bomb block runs after the laser
            // block, so it overrides the laser's rumble when both are active.
            if (lasercnt > 0)
            {
                lasercnt--;
                stg.vib_right = lasercnt * 0.05f;
                stg.vib_left = lasercnt * 0.02f;
            }
            else
            {
                // These checks run on every frame without an active laser, so the per-laser bullet
                // count is committed to jisseki[3] and then cleared until the next laser starts.
                if (stg.maxbulletdestroyon1laser > stg.saveData.jisseki[3])
                {
                    stg.saveData.jisseki[3] = stg.maxbulletdestroyon1laser;
                }
                if (stg.gametype == stg.GAMETYPE.ENDLESS && stg.maxbulletdestroyon1laser > 500)
                {
                    stg.itm.createbonusmessage(2);
                }
                stg.maxbulletdestroyon1laser = 0;
            }
            if (bombcnt > 0)
            {
                bombcnt--;
                stg.vib_right = bombcnt * 0.02f;
                stg.vib_left = bombcnt * 0.02f;
            }
            if (hypercnt > 0)
            {
                // While slowcnt is active, hypercnt drops only on odd stagecnt values, so hyper
                // lasts twice as long.
                if (slowcnt <= 0)
                {
                    hypercnt--;
                }
                else if (stg.stagecnt % 2 == 1)
                {
                    hypercnt--;
                }
                hyperbirth = 2;
                hyperspeed = 1.2f;
                // Mist is emitted only early in a hyper run: with maxhyperuseon1play at 2, only
                // while hypercnt is above 260. The loop adds one particle per frame at a random
                // angle around the origin.
                if (hypercnt > 140 + stg.maxhyperuseon1play * 60 && wave < 51 && (stg.currentstagerot == stg.ROTSTAGE.STAGE2 || stg.currentstagerot == stg.ROTSTAGE.STAGE4))
                {
                    for (int a = 0; a < 1; a++)
                    {
                        double angle = stg.getrndf() * Math.PI * 2.0;
                        float x = (float)Math.Cos(angle);
                        float z = (float)Math.Sin(angle);
                        stg.mistParticles.AddParticle(new Vector3(x * 20f + stg.getrndf() * 50f, -180f + stg.getrndf() * 20f, z * 50f + stg.getrndf() * 20f), new Vector3(x * 1000f + 100f + stg.getrndf() * 200f, -50f + stg.getrndf() * 20f, z * 1000f + stg.getrndf() * 200f));
                    }
                }
            }
            else
            {
                hyperbirth = 1;
                hyperspeed = 1f;
            }
            if (stg.efm.reflectfinishcnt > 0)
            {
                stg.efm.reflectfinishcnt--;
            }
            // Power-up timers tick only in endless, outside a warp and outside boss-defeat timing.
            if (stg.gametype == stg.GAMETYPE.ENDLESS && stg.stagewarpcnt <= 0 && bossdeadcnt <= 0)
            {
                // The check comes before the decrement, so the reflect finish effect is triggered
                // while reflectforcecnt reads 10.
                if (reflectforcecnt == 10)
                {
                    stg.efm.reflectfinishcnt = 15;
                }
                // With slowcnt active, each power-up timer drops only on odd stagecnt values, the
                // same halving applied to hypercnt.
                if (slowcnt <= 0)
                {
                    if (shotboostcnt > 0)
                    {
                        shotboostcnt--;
                    }
                    if (laserboostcnt > 0)
                    {
                        laserboostcnt--;
                    }
                    if (reflectforcecnt > 0)
                    {
                        reflectforcecnt--;
                    }
                    if (doubleshotcnt > 0)
                    {
                        doubleshotcnt--;
                    }
                }
                else if (stg.stagecnt % 2 == 1)
                {
                    if (shotboostcnt > 0)
                    {
                        shotboostcnt--;
                    }
                    if (laserboostcnt > 0)
                    {
                        laserboostcnt--;
                    }
                    if (reflectforcecnt > 0)
                    {
                        reflectforcecnt--;
                    }
                    if (doubleshotcnt > 0)
                    {
                        doubleshotcnt--;
                    }
                }
                if (slowcnt > 0)
                {
                    slowcnt--;
                }
                // The multiplier decays only outside hyper. For example, at 11 with bonuscnt 100
                // (bonusratio 0.8), it loses 0.006 * 0.8 = 0.0048 per frame.
                if (infinitemultiplier > 1f && hypercnt <= 0 && bossdeadcnt <= 0)
                {
                    if (infinitemultiplier > 14f)
                    {
                        infinitemultiplier -= 0.01f * bonusratio;
                    }
                    else if (infinitemultiplier > 12f)
                    {
                        infinitemultiplier -= 0.008f * bonusratio;
                    }
                    else if (infinitemultiplier > 10f)
                    {
                        infinitemultiplier -= 0.006f * bonusratio;
                    }
                    else if (infinitemultiplier > 8f)
                    {
                        infinitemultiplier -= 0.004f * bonusratio;
                    }
                    else if (infinitemultiplier > 6f)
                    {
                        infinitemultiplier -= 0.003f * bonusratio;
                    }
                    else if (infinitemultiplier > 4f)
                    {
                        infinitemultiplier -= 0.002f * bonusratio;
                    }
                    else if (infinitemultiplier > 2f)
                    {
                        infinitemultiplier -= 0.001f * bonusratio;
                    }
                    else
                    {
                        infinitemultiplier -= 0.0005f * bonusratio;
                    }
                }
                // Decay steps can overshoot below 1, so the multiplier is clamped back to its
                // floor.
                if (infinitemultiplier < 1f)
                {
                    infinitemultiplier = 1f;
                }
            }
            if (misseffectcnt > 0)
            {
                misseffectcnt--;
            }
            // jisseki[1] is overwritten each frame with the total play time; the other slots keep
            // only new maxima.
            stg.saveData.jisseki[1] = stg.saveData.playtime_arcade + stg.saveData.playtime_endless;
            if (stg.maxbulletdestroyon1play > stg.saveData.jisseki[4])
            {
                stg.saveData.jisseki[4] = stg.maxbulletdestroyon1play;
            }
            if (stg.gametype == stg.GAMETYPE.ARCADE && stg.maxhyperuseon1play > stg.saveData.jisseki[8])
            {
                stg.saveData.jisseki[8] = stg.maxhyperuseon1play;
            }
            if (stg.gametype == stg.GAMETYPE.ARCADE)
            {
                if (rank > stg.saveData.jisseki[7])
                {
                    stg.saveData.jisseki[7] = rank;
                }
                // The same arcade score is raised in three slots; endless score and wave each do
                // the same in three slots of their own.
                if (score > stg.saveData.jisseki[10])
                {
                    stg.saveData.jisseki[10] = score;
                }
                if (score > stg.saveData.jisseki[11])
                {
                    stg.saveData.jisseki[11] = score;
                }
                if (score > stg.saveData.jisseki[12])
                {
                    stg.saveData.jisseki[12] = score;
                }
            }
            if (stg.gametype == stg.GAMETYPE.ENDLESS)
            {
                if (score > stg.saveData.jisseki[16])
                {
                    stg.saveData.jisseki[16] = score;
                }
                if (score > stg.saveData.jisseki[17])
                {
                    stg.saveData.jisseki[17] = score;
                }
                if (score > stg.saveData.jisseki[18])
                {
                    stg.saveData.jisseki[18] = score;
                }
                // Best wave is recorded only while cheatflag is clear.
                if (!cheatflag)
                {
                    if (wave > stg.saveData.jisseki[13])
                    {
                        stg.saveData.jisseki[13] = wave;
                    }
                    if (wave > stg.saveData.jisseki[14])
                    {
                        stg.saveData.jisseki[14] = wave;
                    }
                    if (wave > stg.saveData.jisseki[15])
                    {
                        stg.saveData.jisseki[15] = wave;
                    }
                }
            }


        }

        /// <summary>
        /// Derives the current stage from stg.stagecnt. The code treats
        /// stageduration[(int)currentstagerot] as the frame where the current stage starts and the
        /// next index as where the following stage starts, so BOSS also reads the entry after its
        /// own.
        /// </summary>
        public void updatestage_shortrange()
        {

            if (stg.stagecnt < stg.stageduration[2])
            {
                stg.currentstagerot = stg.ROTSTAGE.STAGE1;
            }
            if (stg.stagecnt >= stg.stageduration[2] && stg.stagecnt < stg.stageduration[3])
            {
                stg.currentstagerot = stg.ROTSTAGE.STAGE2;
            }
            if (stg.stagecnt >= stg.stageduration[3] && stg.stagecnt < stg.stageduration[4])
            {
                stg.currentstagerot = stg.ROTSTAGE.STAGE3;
            }
            if (stg.stagecnt >= stg.stageduration[4] && stg.stagecnt < stg.stageduration[5])
            {
                stg.currentstagerot = stg.ROTSTAGE.STAGE4;
            }
            if (stg.stagecnt >= stg.stageduration[5] && stg.stagecnt < stg.stageduration[6])
            {
                stg.currentstagerot = stg.ROTSTAGE.STAGE5;
            }
            if (stg.stagecnt >= stg.stageduration[6] && stg.stagecnt < stg.stageduration[7])
            {
                stg.currentstagerot = stg.ROTSTAGE.STAGE6;
            }
            if (stg.stagecnt >= stg.stageduration[7] && stg.stagecnt < stg.stageduration[8])
            {
                stg.currentstagerot = stg.ROTSTAGE.STAGE7;
            }
            if (stg.stagecnt >= stg.stageduration[8])
            {
                stg.currentstagerot = stg.ROTSTAGE.BOSS;
            }
            // The warp starts 50 frames before the next stage begins.
            if (stg.stagecnt == stg.stageduration[(int)(stg.currentstagerot + 1)] - 50)
            {
                stg.stagewarpcnt = 100;
            }
            // On a stage's first frame, the zone counter resets, rank is snapshotted and the
            // camera is reset; for example, rank 3 gives a background perspective of 55 + 21 = 76.
            if (stg.stagecnt == stg.stageduration[(int)stg.currentstagerot])
            {
                stg.zonecnt = 0;
                stg.gsys.stagerank = stg.gsys.rank;
                stg.camera.reset();
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE3 || stg.currentstagerot == stg.ROTSTAGE.STAGE5 || stg.currentstagerot == stg.ROTSTAGE.STAGE6 || stg.currentstagerot == stg.ROTSTAGE.STAGE7)
                {
                    GC.Collect();
                }
                stg.camera.perspectiveratiobg = 55 + stg.gsys.rank * 7;
            }
            // The two blends together interpolate the stage data over 20 frames across each
            // boundary: t rises from 0 at 10 frames before the boundary to 0.45 on the frame
            // before it, then from 0.5 at the start to 1.0 ten frames later.
            if (stg.stagecnt >= stg.stageduration[(int)(stg.currentstagerot + 1)] - 10)
            {
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE6)
                {
                    stg.lerpdebugdata(6, 0, 1, 0, (stg.stagecnt - stg.stageduration[7] + 10) * 0.05f);
                }
                else
                {
                    stg.lerpdebugdata((int)stg.currentstagerot, 0, (int)(stg.currentstagerot + 1), 0, (stg.stagecnt - stg.stageduration[(int)(stg.currentstagerot + 1)] + 10) * 0.05f);
                }
            }
            if (stg.stagecnt <= stg.stageduration[(int)stg.currentstagerot] + 10)
            {
                if (stg.currentstagerot == stg.ROTSTAGE.STAGE7)
                {
                    stg.lerpdebugdata(6, 0, 1, 0, (10 + stg.stagecnt - stg.stageduration[7]) * 0.05f);
                }
                else
                {
                    stg.lerpdebugdata((int)(stg.currentstagerot - 1), 0, (int)stg.currentstagerot, 0, (10 + stg.stagecnt - stg.stageduration[(int)stg.currentstagerot]) * 0.05f);
                }
            }
            // Enemies spawn only between 20 frames after the stage start and 100 frames before the
            // next stage; with debugpause set, the stage data is reloaded on every frame of that
            // window.
            if (stg.stagecnt > stg.stageduration[(int)stg.currentstagerot] + 20 && stg.stagecnt < stg.stageduration[(int)(stg.currentstagerot + 1)] - 100)
            {
                if (stg.debugpause)
                {
                    stg.transferdbdtogame((int)stg.currentstagerot, 0);
                }
                stg.enemybirthflag = true;
            }
            else
            {
                stg.enemybirthflag = false;
            }
            // The warp sound and tone curve trigger 10 frames before the boundary, where the blend
            // above begins.
            if (stg.stagecnt == stg.stageduration[(int)(stg.currentstagerot + 1)] - 10)
            {
                stg.tonecurvecnt = 22;
                stg.snd.se_warp = stg.snd.soundBank.GetCue("se_warp6");
                stg.snd.se_warp.Play();
            }
        }

        /// <summary>
        /// Wave progression through zonecnt and stagewarpcnt: a warp starts at stagewarpcnt 100,
        /// the wave advances at 50, and enemies to the right are swept away while it counts down.
        /// </summary>
        public void updatestage_infiniterange()
        {
            // One-time setup on the third game frame, loading the stage data and camera for the
            // opening wave.
            if (stg.gamecnt == 3)
            {
                stg.transferdbdtogame((int)stg.currentstagerot, 0);
                stg.tonecurvecnt = 1;
                stg.camera.reset();
                stg.camera.perspectiveratiobg = 65 + stg.gsys.wavesector * 4;
            }

            // Arms when life drops below 10 and pays bonus 6 once life climbs above 29, then
            // disarms until the next drop.
            if (!nice_recovery && stg.jiki.life < 10) { nice_recovery = true; }
            if (nice_recovery == true && stg.jiki.life > 29)
            {
                stg.itm.createbonusmessage(6);
                nice_recovery = false;
            }

            // Normal waves end after zone 505 once the screen is clear, or are forced at 700 (at
            // 600 past wave 100); spawning stops once zonecnt passes 500.
            if (wave % 10 != 0)
            {
                if (stg.zonecnt >= 505 && stg.enemyindisplay == 0 && stg.stagewarpcnt == 0)
                {
                    stg.stagewarpcnt = 100;
                    if (wave > 100) { stg.stagewarpcnt = 100; }

                }

                if (stg.zonecnt >= 700 && stg.stagewarpcnt == 0)
                {
                    stg.stagewarpcnt = 100;
                }
                if (wave > 100 && stg.zonecnt >= 600 && stg.stagewarpcnt == 0)
                {
                    stg.stagewarpcnt = 100;
                }

                if (stg.zonecnt > 500) { stg.enemybirthflag = false; } else { stg.enemybirthflag = true; }
            }
            else
            {
                // Boss waves (every tenth) spawn the boss at zone 100 and warp only after the
                // defeat countdown is over; for example, wave 30 has wavesector 2 and waits for
                // zonecnt 1400.
                if (stg.zonecnt >= 1000 + wavesector * 200 && stg.stagewarpcnt == 0 && stg.gsys.bossdeadcnt == 0 && stg.bsm.bossescapeflag <= 1)
                {
                    stg.stagewarpcnt = 100;
                }
                stg.enemybirthflag = false;
                if (stg.zonecnt == 100) { stg.bsm.infinitebirth(wavesector + 1); }
            }

            // At the warp's first frame, the finished wave is scored for bonuses, and the per-wave
            // tallies reset for the next wave.
            if (stg.stagewarpcnt == 100 && stg.jiki.life > 0)
            {
                // Bonus 0 requires every enemy that appeared to have been destroyed, and applies
                // only to non-boss waves.
                if (inf_enemyappeared <= inf_enemydestroyed && wave % 10 != 0)
                {
                    stg.itm.createbonusmessage(0);
                }
                if (inf_nodamage)
                {
                    nodamagesuccesive++;
                    stg.itm.createbonusmessage(1);
                    // Streak messages fire only on the exact counts 5 and 10.
                    if (nodamagesuccesive == 5)
                    {
                        stg.itm.createbonusmessage(3);
                    }
                    if (nodamagesuccesive == 10)
                    {
                        stg.itm.createbonusmessage(4);
                    }
                    if (inf_enemydestroyed == 0 && wave % 10 != 0)
                    {
                        stg.itm.createbonusmessage(8);
                    }
                }
                else
                {
                    nodamagesuccesive = 0;
                }
                inf_enemyappeared = 0;
                inf_enemydestroyed = 0;
                inf_nodamage = true;
                overdriver = false;

                reflect_bonus = 0;
 
            }

            // At the warp's midpoint the wave advances. For example, going to wave 11 gives
            // wavesector 10 / 10 % 5 = 1 and wavetens 1.
            if (stg.stagewarpcnt == 50 && stg.jiki.life > 0)
            {
                stg.zonecnt = 0;
                stg.gsys.stagerank = stg.gsys.rank;
              
                wave++;
                wavesector = (stg.gsys.wave - 1) / 10 % 5;
                wavetens = (stg.gsys.wave - 1) / 10;
                if (wave > 10)
                {
                    // When a new ten-wave block begins, the stage order is reshuffled until
                    // random10[1] + 1, the stage this wave will use, differs from the current one,
                    // so the same stage never plays twice in a row.
                    if (wave % 10 == 1)
                    {
                        do
                        {
                            stg.func.randomize10();
                        } while (stg.random10[1] + 1 == (int)stg.currentstagerot);
                    }
                }

                
              

                stg.camera.reset();
                stg.camera.perspectiveratiobg = 65 + stg.gsys.wavesector * 4;
                if (stg.jiki.life > 0)
                {
                    // Restarts the music at waves 51 and 101, after the fade applied during the
                    // warps out of waves 50 and 100.
                    if (wave == 51 || wave == 101)
                    {
                        stg.snd.setvolume();
                        stg.snd.bgmplay();
                    }
                }
                if (wave > 80)
                {
                    if (wave % 2 == 0)
                    {
                        GC.Collect();
                    }
                }
                else if (wave % 3 == 0)
                {
                    GC.Collect();
                }
            }
            // Recomputed on every call so these stay in sync with wave; for example, wave 55 gives
            // wavesector 0 because the value cycles every 50 waves, and wave 120 has wavetens
            // capped from 11 to 10.
            wavesector = (wave - 1) / 10 % 5;
            wavetens = (wave - 1) / 10;
            if (wavetens > 10){wavetens = 10;}

            // bonusratio reaches its floor of 0.1 when bonuscnt is 450.
            bonusratio = 1f - bonuscnt * 0.002f;
            if (bonusratio < 0.1f)
            {
                bonusratio = 0.1f;
            }
            // Later waves regenerate 1 life more often: every 120 stagecnt frames past wave 100,
            // every 180 past wave 50, and every 300 before wave 51 or past wave 150. Life is
            // capped at 100.
            if (wave > 150)
            {
                if (stg.stagecnt % 300 == 0 && stg.jiki.life > 0)
                {
                    stg.jiki.life += 1;
                }
            }
            else if (wave > 100)
            {
                if (stg.stagecnt % 120 == 0 && stg.jiki.life > 0)
                {
                    stg.jiki.life += 1;
                }
            }
            else if (wave > 50)
            {
                if (stg.stagecnt % 180 == 0 && stg.jiki.life > 0)
                {
                    stg.jiki.life += 1;
                }
            }
            else if (stg.stagecnt % 300 == 0 && stg.jiki.life > 0)
            {
                stg.jiki.life += 1;
            }
            if (stg.jiki.life > 100)
            {
                stg.jiki.life = 100;
            }
            // random10 is indexed by wave % 10, so it needs at least 10 entries.
            stg.currentstagerot = (stg.ROTSTAGE)(stg.random10[wave % 10] + 1);

            if (stg.stagewarpcnt == 50)
            {
                // At the midpoint, both ends of the blend are the new wave's stage with t at 1, so
                // the stage data snaps to the new wave at once.
                stg.lerpdebugdata((int)stg.currentstagerot, wavesector, (int)stg.currentstagerot, wavesector, 1f);
            }
            if (stg.stagewarpcnt > 50)
            {
                stg.enemybirthflag = false;
                if (wave == 50 || wave == 100)
                {
                    // Fades the music over the first half of the warp out of waves 50 and 100: 100
                    // at stagewarpcnt 100, down to 2 at 51.
                    stg.snd.fadeoutvolume3((stg.stagewarpcnt - 50) * 2);
                }
            }
            if (stg.jiki.life <= 0)
            {
                stg.enemybirthflag = false;
            }
            if (stg.stagewarpcnt == 60)
            {
                stg.tonecurvecnt = 22;
                stg.snd.se_warp = stg.snd.soundBank.GetCue("se_warp6");
                stg.snd.se_warp.Play();
            }
            // A kill line sweeps leftward across the first half of the warp, starting at X 1180 at
            // stagewarpcnt 100, reaching 530 at 75 and -94 at 51. Living enemies to its right are
            // killed through enm.dead, and the loop reads 150 slots of stg.enm.enemy.
            if (stg.stagewarpcnt > 50)
            {
                for (int a = 0; a < 150; a++)
                {
                    if (stg.enm.enemy[a].life > 0 && stg.enm.enemy[a].spos.X > 1180f - (100 - stg.stagewarpcnt) * 26f)
                    {
                        stg.enm.enemy[a].life = 0;
                        stg.enm.dead(stg.enm.enemy[a], stg.enm.enemy[a].spos);
                    }
                }
            }
        }

        public void draw()
        {
        }
    }
}
