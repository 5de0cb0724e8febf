/*
 * Keeps a fixed pool of enemy bullets and runs them each frame. Enemy and boss pattern methods
 * claim free slots through setbullet and then set each new bullet's velocity in rotmove. update
 * advances every live bullet through moving, and draw renders each one from its projected screen
 * position. A slot is live while its life is above 0; each path in moving that retires a bullet
 * sets life to 0 and lowers stg.bulletindisplay, which setbullet raises. moving also settles what
 * a bullet touches: once reflected it damages enemies and bosses, otherwise it hits the player or
 * is cleared by bomb, laser, stage warp or leaving the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace _3DSTG
{
    public class EbulletManager
    {
        public stg.DQ dq;

        /// <summary>
        /// Slot pool created once in the constructor and then reused: a spawn only rewrites the
        /// fields of a slot whose life is 0.
        /// </summary>
        public Ebullet[] ebullet = new Ebullet[stg.MAXBULLET]; //2048

        /// <summary>
        /// Scratch values shared by the pattern methods. Each spawn loop overwrites aim, aim2 and
        /// q0 before reading them, so they carry nothing from one call to the next.
        /// </summary>
        public Vector3 aim;
        public Vector3 aim2;
        public Quaternion q0;
        /// <summary>
        /// Rebuilt by moving for bullet types 1, 11 and 13 just before it is applied, so its value
        /// between frames has no meaning.
        /// </summary>
        public Matrix ypr;

        /// <summary>
        /// Half-width in screen pixels of the square used to test a non-reflected bullet against
        /// the player, indexed by bullet type through hit[ebullet.type]; its 20 entries cover type
        /// indexes 0 to 19.
        /// </summary>
        public int[] hit;

        public EbulletManager()
        {
            // Every slot must exist before initialize or setbullet run, because both only reset
            // fields of existing objects.
            for (int i = 0; i < stg.MAXBULLET; i++)
            {
                ebullet[i] = new Ebullet();
            }

            hit = new int[20];

            // After this loop every entry is 20 except hit[10], which is 30. Type 10 bullets
            // therefore test the player with a box 60 pixels wide instead of 40.
            for (int i = 0; i < 20; i++)
            {
                hit[i] = 20;

                hit[10] = 30;
            }
        }

        /// <summary>
        /// Retires every bullet at once by zeroing life. update, draw and setbullet all treat a
        /// slot as free when its life is 0, so no other field needs clearing here.
        /// </summary>
        public void initialize()
        {
            for (int i = 0; i < stg.MAXBULLET; i++)
            {
                ebullet[i].life = 0;
            }
        }

        /// <summary>
        /// Only slots with life above 0 are moved. A bullet that moving retires in this pass is
        /// also skipped by draw in the same frame, since both check life.
        /// </summary>
        public void update()
        {
            for (int i = 0; i < stg.MAXBULLET; i++)
            {
                if (ebullet[i].life > 0)
                {
                    moving(ebullet[i]);
                }
            }
        }

        /// <summary>
        /// Walks the whole pool and passes each live bullet to the single-bullet draw overload
        /// below.
        /// </summary>
        public void draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < stg.MAXBULLET; i++)
            {
                if (ebullet[i].life > 0)
                {
                    draw(ebullet[i], spriteBatch);
                }
            }
        }

        /// <summary>
        /// Runs one frame for a bullet in a fixed order: advance its counter, scale and apply
        /// velocity, apply the type-specific path, project to screen space into spos, then test
        /// reflect, collisions and removal. Every hit test uses the spos computed here, so the
        /// projection has to stay after all position changes and before the tests. Slow motion
        /// (slowcnt above 0) halves the position step only for bullets that have not been
        /// reflected.
        /// </summary>
        public void moving(Ebullet ebullet)
        {
            // cnt drives the type 1 spin. In slow motion it advances only on even gamecnt frames,
            // so the spin runs at half rate: over 10 slow frames cnt rises by 5, turning a type 1
            // bullet 75 degrees instead of 150.
            if (stg.gsys.slowcnt == 0)
            {
                ebullet.cnt++;
            }
            else
            {
                if (stg.gamecnt % 2 == 0)
                {
                    ebullet.cnt++;
                }
            }

            // accel compounds every frame; an accel of 1.02 would make the speed about 1.22 times
            // larger after 10 frames. setbullet resets it to 1.0 and no spawn in this class
            // changes it, so speed stays constant here.
            ebullet.rotmove.X *= ebullet.accel;
            ebullet.rotmove.Y *= ebullet.accel;
            ebullet.rotmove.Z *= ebullet.accel;

            // The X step is taken for every type. Types 1, 11 and 13 keep only this X step,
            // because their orbit code further down overwrites Y and Z.
            if (stg.gsys.slowcnt > 0 && ebullet.reflectflag == false)
            {
                ebullet.pos.X += ebullet.rotmove.X * 0.5f;
            }
            else
            {
                ebullet.pos.X += ebullet.rotmove.X;
            }

            // Type 2 skips the Y and Z step. Its Y and Z change only through the rotation about
            // the X axis below, which uses rotmove.Y as an angle rather than a distance.
            if (ebullet.type != 2)
            {
                if (stg.gsys.slowcnt > 0 && ebullet.reflectflag == false)
                {
                    ebullet.pos.Y += ebullet.rotmove.Y * 0.5f;
                    ebullet.pos.Z += ebullet.rotmove.Z * 0.5f;
                }
                else
                {
                    ebullet.pos.Y += ebullet.rotmove.Y;
                    ebullet.pos.Z += ebullet.rotmove.Z;
                }
            }

            // Type 1 orbits the X axis at radius 1. rotmove.X is forced to -0.15 so the next
            // frame's X step drifts it along -X. Y and Z are reset to (1, 0) and then turned by
            // cnt * 15 degrees about X, so a full turn takes 24 counts and at cnt 6 the point is a
            // quarter turn round with Y near 0. On the first frame rotmove is still zero from
            // setbullet, so X starts moving one frame later.
            if (ebullet.type == 1)
            {
                if (stg.gsys.slowcnt > 0 && ebullet.reflectflag == false)
                {
                    ebullet.rotmove.X = -0.15f;
                }
                else
                {
                    ebullet.rotmove.X = -0.15f;
                }

                ebullet.pos.Y = 1.0f;
                if (ebullet.type == 2)
                {
                    ebullet.pos.Y = -1.0f;
                }
                ebullet.pos.Z = 0;

                if (stg.gsys.slowcnt > 0 && ebullet.reflectflag == false)
                {
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(ebullet.cnt * 15), 0);
                }
                else
                {
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(ebullet.cnt * 15), 0);
                }

                ebullet.pos = Vector3.Transform(ebullet.pos, ypr);
            }

            // Type 2 swings its position about the X axis by rotmove.Y * 10 degrees per frame, or
            // 5 in slow motion; a rotmove.Y of 0.5 gives 5 degrees, or 2.5 when slowed. The radius
            // is the distance from the X axis at which it was spawned.
            if (ebullet.type == 2)
            {
                if (stg.gsys.slowcnt > 0 && ebullet.reflectflag == false)
                {
                    ebullet.pos = Vector3.Transform(ebullet.pos, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(ebullet.rotmove.Y * 5.0f), 0));
                }
                else
                {
                    ebullet.pos = Vector3.Transform(ebullet.pos, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(ebullet.rotmove.Y * 10.0f), 0));
                }
            }

            // Type 11 rides a circle of radius 9 about the X axis. The angle is var1 - cnt * 3.6
            // degrees, so var1 sets where it starts and each count turns it 3.6 degrees back, a
            // full circle per 100 counts; var1 90 with cnt 25 gives 0 degrees. bossdanmaq sets
            // var1 for each bullet of its ring.
            if (ebullet.type == 11)
            {
                ebullet.pos.Y = 9.0f;
                ebullet.pos.Z = 0;

                if (stg.gsys.slowcnt > 0 && ebullet.reflectflag == false)
                {
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(ebullet.var1 - (ebullet.cnt * 3.6f)), 0);
                }
                else
                {
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(ebullet.var1 - (ebullet.cnt * 3.6f)), 0);
                }

                ebullet.pos = Vector3.Transform(ebullet.pos, ypr);
            }

            // Type 12 keeps its normal position step but turns its velocity 6 degrees about the X
            // axis each frame, or 3 in slow motion. The Y/Z part of the motion circles while the X
            // part stays fixed, one velocity turn every 60 frames (120 slowed). The ring pattern
            // in bossdanmaq gives these bullets the sideways component that gets turned.
            if (ebullet.type == 12)
            {
                if (stg.gsys.slowcnt > 0 && ebullet.reflectflag == false)
                {
                    ebullet.rotmove = Vector3.Transform(ebullet.rotmove, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(-3.0f), 0));
                }
                else
                {
                    ebullet.rotmove = Vector3.Transform(ebullet.rotmove, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(-6.0f), 0));
                }

            }

            // Type 13 orbits the X axis at radius 9 * var1, so var1 of -1 puts it on the side
            // opposite var1 of 1. Its angle comes from stg.stagecnt rather than its own cnt, so
            // all type 13 bullets with the same var2 share one phase. With stagecnt - var2 of 10
            // and stagerank 0 the angle is 38 degrees; stagerank 1 makes it 40.
            if (ebullet.type == 13)
            {
                ebullet.pos.Y = 9.0f * ebullet.var1;
                ebullet.pos.Z = 0;

                if (stg.gsys.slowcnt > 0 && ebullet.reflectflag == false)
                {
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians((stg.stagecnt - ebullet.var2) * (3.8f + stg.gsys.stagerank * 0.2f)), 0);
                }
                else
                {
                    ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians((stg.stagecnt - ebullet.var2) * (3.8f + stg.gsys.stagerank * 0.2f)), 0);
                }

                ebullet.pos = Vector3.Transform(ebullet.pos, ypr);
            }

            // Type 5 turns both position and velocity 3 degrees about the X axis each frame, so it
            // circles that axis while its heading turns with it. Slow motion keeps the same angle,
            // though the position step above is still halved.
            if (ebullet.type == 5)
            {
                if (stg.gsys.slowcnt > 0 && ebullet.reflectflag == false)
                {
                    ebullet.pos = Vector3.Transform(ebullet.pos, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(3.0f), 0));
                    ebullet.rotmove = Vector3.Transform(ebullet.rotmove, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(3.0f), 0));
                }
                else
                {
                    ebullet.pos = Vector3.Transform(ebullet.pos, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(3.0f), 0));
                    ebullet.rotmove = Vector3.Transform(ebullet.rotmove, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(3.0f), 0));
                }
            }

            // Screen position used by every test below and by draw; it has to follow all position
            // changes above, or hits would be judged against the previous frame's place.
            ebullet.spos = stg.camera.viewport.Project(ebullet.pos,
                    stg.projection, stg.view, stg.camera.gamematrix);

            //reflectforce
            if (stg.gsys.reflectforcecnt > 0 && ebullet.reflectflag == false && stg.jiki.life > 0 && Vector3.Distance(ebullet.spos, stg.jiki.spos) < 85.0f)
            {
                // Reflect happens while reflectforcecnt is running, for an unreflected bullet
                // within 85 units of the living player's projected position; the distance also
                // includes the depth that Project returns in Z. A reflect sound that is already
                // pending is left as it is.
                if (stg.snd.bulletreflect == 0)
                {
                    stg.snd.bulletreflect = 2;
                }
                stg.vib_left = 0.7f;
                // Reversing the normalized velocity gives a fixed speed of 0.7 straight back along
                // the incoming line, whatever the bullet's speed was: (-0.2, 0.1, 0) becomes about
                // (0.63, -0.31, 0). reflectflag makes the enemy and boss tests below run in place
                // of the player test, starting this same frame.
                ebullet.rotmove = Vector3.Normalize(ebullet.rotmove);
                ebullet.rotmove *= -0.7f;
                ebullet.reflectflag = true;


                // Reflected bullets switch to picture 4 or 2; draw uses the large image only for
                // pic 1, so every reflected bullet is drawn with the small one.
                if (ebullet.pic == 1) //needle
                {
                    ebullet.pic = 4;
                }
                else
                {
                    ebullet.pic = 2;
                }

                // life 180 keeps the slot live. Nothing in moving counts it down, so the bullet
                // stays until it hits something or leaves the screen.
                ebullet.life = 180;

                for (int m = 0; m < 1; m++)
                {
                    // Claims a particle slot by scanning forward from particle2daddpoint, wrapping
                    // at MAXPARTICLE2D, to the first entry whose life is 0. The same search runs
                    // before each particle spawn in this method.
                    while (stg.efm.particle2d[stg.efm.particle2daddpoint].life != 0)
                    {
                        stg.efm.particle2daddpoint++;
                        if (stg.efm.particle2daddpoint >= stg.MAXPARTICLE2D)
                        {
                            stg.efm.particle2daddpoint = 0;
                        }
                    }
                    // The spark starts at the bullet's world position, lasts 25, and drifts mostly
                    // toward +X with random spread.
                    stg.efm.particle2d[stg.efm.particle2daddpoint].pos = ebullet.pos;
                    stg.efm.particle2d[stg.efm.particle2daddpoint].life = 25;
                    stg.efm.particle2d[stg.efm.particle2daddpoint].move.X = 0.3f + stg.getrndfminus() * 0.2f;
                    stg.efm.particle2d[stg.efm.particle2daddpoint].move.Y = stg.getrndfminus() * 0.2f;
                    stg.efm.particle2d[stg.efm.particle2daddpoint].move.Z = stg.getrndfminus() * 0.2f;
                    stg.efm.particle2d[stg.efm.particle2daddpoint].type = 1;
                }
            }

            // Reflected bullets act as the player's weapon: each enemy is tested first, then each
            // boss. Both loops also require ebullet.life > 0, so the bullet is spent on the first
            // target it touches.
            if (ebullet.reflectflag == true)
            {
                //enemy hit
                for (int i = 0; i < stg.MAXENEMY; i++)
                {
                    // Only enemies with framein set and life above 0 are tested. The test is a
                    // square of half-width edatarot[type, 2] around the enemy's screen position:
                    // half-width 40 with the enemy at (500, 300) accepts bullet positions strictly
                    // between 460 and 540 in X and 260 and 340 in Y.
                    if (stg.enm.enemy[i].framein == true && stg.enm.enemy[i].life > 0 && ebullet.life > 0)
                    {
                        Vector3 epos = stg.enm.enemy[i].spos;
                        if ((epos.X + stg.gdata.edatarot[stg.enm.enemy[i].type, 2] > ebullet.spos.X) &&
                            (epos.X - stg.gdata.edatarot[stg.enm.enemy[i].type, 2] < ebullet.spos.X) &&
                            (epos.Y + stg.gdata.edatarot[stg.enm.enemy[i].type, 2] > ebullet.spos.Y) &&
                            (epos.Y - stg.gdata.edatarot[stg.enm.enemy[i].type, 2] < ebullet.spos.Y))
                        {
                            // A reflected hit takes 5 life, or 10 in total for a type 10 bullet.
                            stg.enm.enemy[i].life -= 5;
                            if (ebullet.type == 10)
                            {
                                stg.enm.enemy[i].life -= 5;
                            }

                            for (int n = 0; n < 1; n++)
                            {
                                while (stg.efm.particle2d[stg.efm.particle2daddpoint].life != 0)
                                {
                                    stg.efm.particle2daddpoint++;
                                    if (stg.efm.particle2daddpoint >= stg.MAXPARTICLE2D)
                                    {
                                        stg.efm.particle2daddpoint = 0;
                                    }
                                }
                                // The hit spark is placed 4 units further along +X than the bullet
                                // and flies back toward -X.
                                stg.efm.particle2d[stg.efm.particle2daddpoint].pos = ebullet.pos;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].pos.X += 4.0f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].life = 30;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].move.X = -1.0f + stg.getrndfminus() * 0.5f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].move.Y = stg.getrndfminus() * 0.5f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].move.Z = stg.getrndfminus() * 0.5f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].type = 0;
                            }

                            // Set on every hit, lethal or not: hitquake becomes 4 and the enemy is
                            // pushed 0.1 along +X.
                            stg.enm.enemy[i].hitquake = 4;
                            stg.enm.enemy[i].pos.X += 0.1f;

                            // On a kill, dead() receives the screen position read before the push,
                            // then endless bookkeeping, score, item drop, multiplier growth and
                            // the reflect bonus follow.
                            if (stg.enm.enemy[i].life <= 0)
                            {
                                stg.enm.dead(stg.enm.enemy[i], epos);

                                //endless
                                if (stg.saveData.showlasermultiplier && stg.gametype == stg.GAMETYPE.ENDLESS)
                                {
                                    // The multiplier popup takes the first free multidraw entry,
                                    // searching from index 0, and is scattered around the enemy by
                                    // an amount that grows with the whole-number multiplier, so
                                    // larger multipliers spread wider.
                                    int dnum = 0;
                                    while (stg.efm.multidraw[dnum].life != 0)
                                    {
                                        dnum++;
                                    }
                                    stg.efm.multidraw[dnum].life = 60;
                                    stg.efm.multidraw[dnum].multi = (int)stg.gsys.infinitemultiplier;
                                    stg.efm.multidraw[dnum].pos.X = -5.0f + stg.enm.enemy[i].pos.X + (stg.getrndf()-0.5f) * (int)stg.gsys.infinitemultiplier * 0.3f;
                                    stg.efm.multidraw[dnum].pos.Y = stg.enm.enemy[i].pos.Y + (stg.getrndf() - 0.5f) * (int)stg.gsys.infinitemultiplier * 0.7f;
                                    stg.efm.multidraw[dnum].pos.Z = stg.enm.enemy[i].pos.Z + (stg.getrndf() - 0.5f) * (int)stg.gsys.infinitemultiplier * 0.7f;
                                }

                                if (stg.gametype == stg.GAMETYPE.ENDLESS)
                                {
                                    stg.gsys.inf_enemydestroyed++;
                                }
                                // Score uses the multiplier before this kill raises it: 200 *
                                // infinitemultiplier * edatarot[type, 1], truncated to int. A
                                // multiplier of 1.5 and a value of 2 add 600 points.
                                stg.gsys.score += (int)(200 * stg.gsys.infinitemultiplier * stg.gdata.edatarot[stg.enm.enemy[i].type, 1]);

                                //item
                                if (stg.gametype == stg.GAMETYPE.ENDLESS && stg.enm.enemy[i].type == 7)
                                {
                                    // In endless mode a type 7 enemy killed this way drops the
                                    // item chosen by stg.func.getitem at its screen position.
                                    stg.itm.create(stg.enm.enemy[i].spos, stg.func.getitem());
                                }

                                // Endless only: a kill of type 3 or lower raises the multiplier by
                                // 0.5 and any higher type by 2.0, so the next kill scores more.
                                if (stg.gametype == stg.GAMETYPE.ENDLESS)
                                {
                                    if (stg.enm.enemy[i].type <= 3)
                                    {
                                        stg.gsys.infinitemultiplier += 0.5f;
                                    }
                                    else
                                    {
                                        stg.gsys.infinitemultiplier += 2.0f;
                                    }
                                }

                                // reflect_bonus counts reflect kills in every mode. The 51st kill,
                                // the first count above 50, shows bonus message 5 and restarts the
                                // count from 0.
                                stg.gsys.reflect_bonus++;
                                if (stg.gsys.reflect_bonus > 50)
                                {
                                    stg.itm.createbonusmessage(5);
                                    stg.gsys.reflect_bonus = 0;
                                }
                            }

                            // The bullet is spent on the first hit, lethal or not. An effect at
                            // the enemy's world position follows only for type 0 and type 10
                            // bullets.
                            ebullet.life = 0;
                            stg.bulletindisplay--;
                            if (ebullet.type == 0) { stg.efm.createshot(stg.enm.enemy[i].pos, 10); }
                            if (ebullet.type == 10) { stg.efm.createlaser(stg.enm.enemy[i].pos, 20); }

                        }
                    }
                }

                //boss hit
                for (int i = 0; i < 3; i++)
                {
                    // Up to three bosses are tested, and none while bossescapeflag is nonzero.
                    // Unlike the square used for enemies, this test is a circle of radius
                    // bdatarot[type, 2] between projected positions: radius 60 hits a bullet 50
                    // pixels away but not one 61 away.
                    if (stg.bsm.boss[i].life > 0 && ebullet.life > 0 && stg.bsm.bossescapeflag == 0)
                    {
                        Vector3 bpos = stg.bsm.boss[i].spos;
                        if (Vector3.Distance(bpos, ebullet.spos) < stg.gdata.bdatarot[stg.bsm.boss[i].type, 2])
                        {
                            stg.bsm.boss[i].life -= 5;
                            if (ebullet.type == 10)
                            {
                                stg.bsm.boss[i].life -= 5;
                            }

                            for (int n = 0; n < 1; n++)
                            {
                                while (stg.efm.particle2d[stg.efm.particle2daddpoint].life != 0)
                                {
                                    stg.efm.particle2daddpoint++;
                                    if (stg.efm.particle2daddpoint >= stg.MAXPARTICLE2D)
                                    {
                                        stg.efm.particle2daddpoint = 0;
                                    }
                                }
                                stg.efm.particle2d[stg.efm.particle2daddpoint].pos = ebullet.pos;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].pos.X += 1.0f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].life = 30;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].move.X = -1.0f + stg.getrndfminus() * 0.5f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].move.Y = stg.getrndfminus() * 0.5f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].move.Z = stg.getrndfminus() * 0.5f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].type = 0;
                            }

                            // A boss hit only sets hitquake; unlike an enemy, the boss is not
                            // pushed.
                            stg.bsm.boss[i].hitquake = 4;

                            // On a boss kill the camera quakes and blurs toward the boss's screen
                            // position given as a fraction of the display: X 640 on a display 1280
                            // wide gives blurx 0.5.
                            if (stg.bsm.boss[i].life <= 0)
                            {
                                stg.camera.quakecnt = 10;
                                stg.camera.blurx = bpos.X / stg.DISPLAYWIDTH;
                                stg.camera.blury = bpos.Y / stg.DISPLAYHEIGHT;
                                if (stg.gametype == stg.GAMETYPE.ARCADE)
                                {
                                    // Arcade boss bonus: life is 0 or below here, so 20000 - life
                                    // is at least 20000. The product with 0.2 is truncated, then
                                    // multiplied by itemgetcnt: life -3 and itemgetcnt 10 give
                                    // (int)4000.6 * 10 = 40000, and itemgetcnt 0 gives nothing.
                                    stg.gsys.score += (int)((20000 - stg.bsm.boss[i].life) * 0.2f) * stg.gsys.itemgetcnt;
                                }
                                else
                                {
                                    // Other modes read the score from row type + 5 of bdatarot,
                                    // scaled by the current multiplier.
                                    stg.gsys.score += (int)(stg.gdata.bdatarot[stg.bsm.boss[i].type + 5, 1] * stg.gsys.infinitemultiplier);
                                }
                            }


                            // Unlike enemy hits, the boss-hit effects spawn at the bullet's own
                            // world position.
                            ebullet.life = 0;
                            stg.bulletindisplay--;
                            if (ebullet.type == 0) { stg.efm.createshot(ebullet.pos, 15); }
                            if (ebullet.type == 10) { stg.efm.createlaser(ebullet.pos, 25); }

                        }
                    }
                }

            }
            else
            {
                //jiki
                if (stg.jiki.spos.X > ebullet.spos.X - hit[ebullet.type] &&
                    stg.jiki.spos.X < ebullet.spos.X + hit[ebullet.type] &&
                    stg.jiki.spos.Y > ebullet.spos.Y - hit[ebullet.type] &&
                    stg.jiki.spos.Y < ebullet.spos.Y + hit[ebullet.type])
                {
                    // A square of half-width hit[type] around the bullet's screen position decides
                    // a player hit: a type 10 bullet at (600, 400) uses 30, so a player at (625,
                    // 410) is inside. If the box overlaps but the player's life is 0, nothing
                    // happens here, and the clearing checks below are skipped too because they are
                    // else branches of this test.
                    if (stg.jiki.life > 0)
                    {
                        // Player life drops only in endless mode and only while invincible is 0 or
                        // below. A pic 1 bullet takes 5 and sets invincible to 5; any other takes
                        // 1 and sets it to 2. The penalties after this block apply in every mode.
                        if (stg.gametype == stg.GAMETYPE.ENDLESS && stg.jiki.invincible <= 0)
                        {
                            if (ebullet.pic == 1)
                            {
                                stg.jiki.life -= 5;
                                stg.jiki.invincible = 5;
                            }
                            else
                            {
                                stg.jiki.life -= 1;
                                stg.jiki.invincible = 2;
                            }
                        }


                        //endless
                        if (stg.gametype == stg.GAMETYPE.ENDLESS)
                        {
                            stg.gsys.inf_nodamage = false;
                        }

                        // Miss penalties, each clamped at 0: rankcount falls by 50 and itemgetcnt
                        // by 20, so an itemgetcnt of 15 becomes 0 rather than -5.
                        stg.gsys.misseffectcnt = 5;
                        stg.gsys.rankcount -= 50;
                        if (stg.gsys.rankcount < 0) { stg.gsys.rankcount = 0; }
                        stg.gsys.itemgetcnt -= 20;
                        if (stg.gsys.itemgetcnt < 0) { stg.gsys.itemgetcnt = 0; }
                        if (stg.gametype == stg.GAMETYPE.ARCADE) { stg.itm.createmissmessage(0); }
                        // The bomb gauge loses 100 only while it is below 10000, so a gauge at
                        // 10000 or more is untouched; a gauge of 50 drops to -50 and is then
                        // clamped to 0.
                        if (stg.gsys.gauge_bomb < 10000) {
                            stg.gsys.gauge_bomb -= 100;
                        }
                        
                        if (stg.gsys.gauge_bomb < 0) { 
                            stg.gsys.gauge_bomb = 0; 
                        }

                        // Even when invincibility blocked the life loss, the bullet is still
                        // consumed and the miss is counted.
                        ebullet.life = 0;
                        stg.bulletindisplay--;
                        stg.gsys.misscount++;
                        stg.snd.missSE = true;

                        // Large pic 1 bullets burst into 5 sparks that carry on along the bullet's
                        // path at twice its velocity, plus random spread.
                        if (ebullet.pic == 1)
                        {
                            for (int n = 0; n < 5; n++)
                            {
                                while (stg.efm.particle2d[stg.efm.particle2daddpoint].life != 0)
                                {
                                    stg.efm.particle2daddpoint++;
                                    if (stg.efm.particle2daddpoint >= stg.MAXPARTICLE2D)
                                    {
                                        stg.efm.particle2daddpoint = 0;
                                    }
                                }
                                stg.efm.particle2d[stg.efm.particle2daddpoint].pos = ebullet.pos;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].life = 30;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].move.X = ebullet.rotmove.X * 2.0f + stg.getrndfminus() * 0.5f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].move.Y = ebullet.rotmove.Y * 2.0f + stg.getrndfminus() * 0.5f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].move.Z = ebullet.rotmove.Z * 2.0f + stg.getrndfminus() * 0.5f;
                                stg.efm.particle2d[stg.efm.particle2daddpoint].type = 1;
                            }
                        }

                        // The miss effect is placed at jiki.rotpos, not at the bullet;
                        // saveData.hidan counts these hits, and the vibration and camera quake are
                        // set in every mode.
                        stg.efm.createmiss(stg.jiki.rotpos, 50);

                        stg.saveData.hidan++;
                        stg.vib_left = 1.0f;


                        
                            stg.camera.quakecnt = 5;
                            stg.camera.quakepower = 0.5f;
                        
                    }
                }
                else if (stg.gsys.bombcnt > 0 || stg.gsys.bossdeadcnt > 0)
                {
                    // While bombcnt or bossdeadcnt is above 0, each non-reflected bullet that is
                    // not touching the player is cleared on the frame it moves, leaving an item
                    // and a game object at its world position. This path counts toward
                    // maxbulletdestroyon1play and jisseki[5] but not toward gsys.bulletdestroyed
                    // or rankcount.
                    ebullet.life = 0;
                    stg.bulletindisplay--;
                    stg.CreateGameObjects_item(ebullet.pos);
                    stg.CreateGameObjects(ebullet.pos, 0);
                    stg.maxbulletdestroyon1play++;
                    stg.saveData.jisseki[5]++;
                }
                else if (stg.gsys.lasercnt > 0)
                {
                    // Only on the frame when lasercnt equals 23, bullets of type below 10 within
                    // 250 units of the player's projected position are cleared outright. Type 10
                    // and above pass both laser checks untouched.
                    if (stg.gsys.lasercnt == 23 && ebullet.type < 10)
                    {
                        if (Vector3.Distance(ebullet.spos, stg.jiki.spos) < 250.0f)
                        {
                            ebullet.life = 0;
                            stg.bulletindisplay--;
                            stg.CreateGameObjects_item(ebullet.pos);
                            stg.CreateGameObjects(ebullet.pos, 0);
                            stg.gsys.bulletdestroyed++;
                            stg.maxbulletdestroyon1laser++;
                            stg.maxbulletdestroyon1play++;
                            stg.saveData.jisseki[5]+=1;
                            stg.gsys.rankcount += 1;
                            
                        }
                    }

                    // Each live type 1 shot is tested against the bullet with an uneven box: the
                    // shot's X must lie between 168 pixels left and 128 pixels right of the
                    // bullet, and its Y within 45 either way. A bullet at X 500 accepts shots with
                    // X strictly between 332 and 628.
                    for (int i = 0; i < stg.MAXSHOT; i++)
                    {
                        if (stg.shm.shot[i].life > 0 && ebullet.life > 0)
                        {
                            if (stg.shm.shot[i].type == 1 && ebullet.type < 10) //レーザー
                            {
                                if (stg.shm.shot[i].spos.X < ebullet.spos.X + 128 &&
                                    stg.shm.shot[i].spos.X > ebullet.spos.X - 168 &&
                                    stg.shm.shot[i].spos.Y < ebullet.spos.Y + 45.0f &&
                                    stg.shm.shot[i].spos.Y > ebullet.spos.Y - 45.0f)
                                {
                                    ebullet.life = 0;
                                    stg.bulletindisplay--;
                                    stg.CreateGameObjects_item(ebullet.pos);
                                    // Past wave 80 laser clears still leave an item but no longer
                                    // call CreateGameObjects.
                                    if (stg.gsys.wave < 80)
                                    {
                                        stg.CreateGameObjects(ebullet.pos, 0);
                                    }
                                    stg.gsys.bulletdestroyed++;
                                    stg.maxbulletdestroyon1laser++;
                                    stg.maxbulletdestroyon1play++;
                                    stg.saveData.jisseki[5] += 1;
                                    stg.gsys.rankcount += 1;
                                }
                            }
                        }
                    }
                }
                else if (stg.stagewarpcnt > 0 && stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    // During an arcade stage warp, bullets right of a moving line are dropped. The
                    // line sits at DISPLAYWIDTH + 100 when stagewarpcnt is 100 and moves 26 pixels
                    // left for each count below that, so stagewarpcnt 90 puts it at DISPLAYWIDTH -
                    // 160.
                    if (ebullet.spos.X > (stg.DISPLAYWIDTH + 100 - ((100 - stg.stagewarpcnt) * 26)))
                    {
                        ebullet.life = 0;
                        stg.bulletindisplay--;
                    }
                }
            }

            // Final check for bullets still live: anything projected outside X -30 to 1290 or Y
            // -250 to 970 is retired. These bounds are fixed numbers rather than derived from
            // DISPLAYWIDTH or DISPLAYHEIGHT, and the margin above the screen is far larger than
            // the others.
            if (ebullet.life > 0)
            {
                //out
                if (ebullet.spos.X < -30 || ebullet.spos.X > 1290 || ebullet.spos.Y > 970 || ebullet.spos.Y < -250)
                {
                    ebullet.life = 0;
                    stg.bulletindisplay--;
                }
            }
        }

        /// <summary>
        /// Draws one bullet at spos minus a fixed offset: 32 pixels for pic 1 with stg.ebullet2pic,
        /// 12 pixels for any other pic with stg.ebulletpic. The life check also covers direct calls
        /// to this overload.
        /// </summary>
        public void draw(Ebullet ebullet, SpriteBatch spriteBatch)
        {
            if (ebullet.life > 0)
            {
                if (ebullet.pic == 1)
                {
                    spriteBatch.Draw(stg.ebullet2pic, new Vector2(ebullet.spos.X - 32, ebullet.spos.Y - 32), Color.White);
                }
                else
                {
                    spriteBatch.Draw(stg.ebulletpic, new Vector2(ebullet.spos.X - 12, ebullet.spos.Y - 12), Color.White);
                }
            }
        }

        /// <summary>
        /// Claims the next free slot and resets it. The scan starts at stg.ebaddpt and wraps at
        /// MAXBULLET, stopping on the first slot whose life is 0. ebaddpt is left on that slot,
        /// which is how every caller reaches the new bullet through stg.ebm.ebullet[stg.ebaddpt].
        /// Velocity starts at zero and accel at 1, so a caller that sets no rotmove gets a bullet
        /// that moves only if its type's rules move it.
        /// </summary>
        public void setbullet(int life, int deadcnt, int type, int pic, Vector3 pos)
        {
            while (ebullet[stg.ebaddpt].life != 0)
            {
                stg.ebaddpt++;
                if (stg.ebaddpt >= stg.MAXBULLET)
                {
                    stg.ebaddpt = 0;
                }
            }

            // Arguments map in order to life, deadcnt, type and pic. Every spawn in this class
            // passes life 1; type selects both the movement rules in moving and the entry of hit
            // used for the player test.
            stg.ebm.ebullet[stg.ebaddpt].life = life;
            stg.ebm.ebullet[stg.ebaddpt].deadcnt = deadcnt;
            stg.ebm.ebullet[stg.ebaddpt].type = type;
            stg.ebm.ebullet[stg.ebaddpt].pic = pic;
            stg.ebm.ebullet[stg.ebaddpt].cnt = 0;
            stg.ebm.ebullet[stg.ebaddpt].accel = 1.0f;
            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Zero;
            stg.ebm.ebullet[stg.ebaddpt].pos.X = pos.X;
            stg.ebm.ebullet[stg.ebaddpt].pos.Y = pos.Y;
            stg.ebm.ebullet[stg.ebaddpt].pos.Z = pos.Z;
            stg.ebm.ebullet[stg.ebaddpt].var1 = 0;
            stg.ebm.ebullet[stg.ebaddpt].var2 = 0;
            // spos is projected at once so the bullet has a screen position before its first
            // moving call; callers that then change pos, as the ring patterns do, leave spos on
            // the spawn point until that call.
            stg.ebm.ebullet[stg.ebaddpt].spos = stg.camera.viewport.Project(stg.ebm.ebullet[stg.ebaddpt].pos,
                    stg.projection, stg.view, stg.camera.gamematrix);
            stg.ebm.ebullet[stg.ebaddpt].reflectflag = false;

            // Paired with the decrement in each retiring path of moving.
            stg.bulletindisplay++;
        }

        /// <summary>
        /// Fires a one-off spread from an enemy, sized by stg.gsys.wavetens capped at 10 and shaped
        /// by enemy type. Each bullet starts from the enemy's jikiaim, is turned about the axis
        /// aim2 by its own angle, normalized, and divided down to a speed; hyper mode then
        /// multiplies it by hyperspeed.
        /// </summary>
        public void revengedanmaq(Enemy enemy)
        {
            int rank = stg.gsys.wavetens;

            if (rank > 10) { rank = 10; }

            // Types below 3: 3 + rank small bullets 2 degrees apart, starting at -(3 + rank)
            // degrees, so rank 0 gives -3, -1 and 1. Speed is 1 / (7 - 0.4 * rank), from about
            // 0.14 at rank 0 to about 0.33 at rank 10.
            if (enemy.type < 3)
            {
                for (int i = 0; i < 3 + rank; i++)
                {
                    setbullet(1, 320, 0, 3, enemy.pos);
                    aim = enemy.jikiaim;
                    // aim2 is the camera rotation applied to UnitZ; turning aim about it spreads
                    // the bullets in a fan around that axis.
                    aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                    q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - (3 + rank)));
                    aim = Vector3.Transform(aim, q0);
                    aim = Vector3.Normalize(aim);
                    stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (7.0f - rank * 0.4f);

                    //hypermode
                    if (stg.gsys.hypercnt > 0)
                    {
                        stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                    }
                }
            }
            else if (enemy.type == 6)
            {
                // Type 6: 2 + rank needles 6 degrees apart from -(2 + rank) * 3 degrees, so rank 2
                // gives -12, -6, 0 and 6. The base speed 1 / (8 - 0.4 * rank) is raised by 1
                // percent per step away from the middle index, so at rank 2 the first needle is 2
                // percent faster and the last 1 percent faster.
                for (int i = 0; i < 2 + rank; i++)
                {
                    setbullet(1, 220, 10, 1, enemy.pos);
                    aim = enemy.jikiaim;
                    aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                    q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 6 - (2 + rank) * 3));
                    aim = Vector3.Transform(aim, q0);
                    aim = Vector3.Normalize(aim);
                    stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (8.0f - rank * 0.4f) * (1.0f+(Math.Abs(i - (2 + rank)*0.5f)*0.01f));

                    //hypermode
                    if (stg.gsys.hypercnt > 0)
                    {
                        stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                    }
                }
            }
            else
            {
                // Any other type: a wide fan of 10 + 4 * rank small bullets 2 degrees apart. Rank
                // 10 gives 50 bullets from -50 to 48 degrees at speed 1 / (10 - 7), about 0.33.
                for (int i = 0; i < 10 + rank * 4; i++)
                {
                    setbullet(1, 320, 0, 3, enemy.pos);
                    aim = enemy.jikiaim;
                    aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                    q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - (10 + rank * 4)));
                    aim = Vector3.Transform(aim, q0);
                    aim = Vector3.Normalize(aim);
                    stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (10.0f - rank * 0.7f);

                    //hypermode
                    if (stg.gsys.hypercnt > 0)
                    {
                        stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                    }
                }
            }
        }

        /// <summary>
        /// Runs an enemy's regular pattern for this frame, chosen by attacktype and timed by
        /// enemy.cnt. rank is gsys.rank in arcade and wavetens in endless, capped at 10, and 0 in
        /// any other mode; some cases read stg.gsys.rank directly instead. Fire periods are divided
        /// by gsys.hyperbirth, so a period of 40 with hyperbirth 2 fires every 20 counts, and hyper
        /// mode multiplies each new velocity by hyperspeed.
        /// </summary>
        public void danmaq(Enemy enemy)
        {
            int rank = 0;
            if (stg.gametype == stg.GAMETYPE.ARCADE)
            {
                rank = stg.gsys.rank;
            }
            if (stg.gametype == stg.GAMETYPE.ENDLESS)
            {
                rank = stg.gsys.wavetens;
            }
            if (rank > 10) { rank = 10; }

            switch (enemy.attacktype)
            {
                // Attack type 0 never fires.
                case 0:
                    break;
                // One aimed shot each period while cnt is below 200: speed 0.1 in arcade,
                // otherwise 1 / (8 - 0.5 * rank), which reaches about 0.33 at rank 10.
                case 1:
                    if (enemy.cnt % (40 / stg.gsys.hyperbirth) == 0)
                    {
                        if (enemy.cnt < 200)
                        {
                            setbullet(1, 320, 0, 0, enemy.pos);
                            aim = enemy.jikiaim;
                            aim = Vector3.Normalize(aim);

                            if (stg.gametype == stg.GAMETYPE.ARCADE)
                            {
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 10.0f;
                            }
                            else
                            {
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (8.0f - rank * 0.5f);
                            }

                            //hypermode
                            if (stg.gsys.hypercnt > 0)
                            {
                                stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                            }
                        }
                    }
                    break;
                // Same timing as case 1 at a fixed speed of 1/7, about 0.14, in every mode.
                case 2:
                    if (enemy.cnt % (40 / stg.gsys.hyperbirth) == 0)
                    {
                        if (enemy.cnt < 200)
                        {
                            setbullet(1, 320, 0, 0, enemy.pos);
                            aim = enemy.jikiaim;
                            aim = Vector3.Normalize(aim);


                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 7.0f;


                            //hypermode
                            if (stg.gsys.hypercnt > 0)
                            {
                                stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                            }
                        }
                    }
                    break;
                // Fast aimed shot at 1/3 speed, only while cnt is below 100, so with hyperbirth 1
                // it fires at counts 0, 40 and 80.
                case 3:
                    if (enemy.cnt % (40 / stg.gsys.hyperbirth) == 0)
                    {
                        if (enemy.cnt < 100)
                        {
                            setbullet(1, 320, 0, 0, enemy.pos);
                            aim = enemy.jikiaim;
                            aim = Vector3.Normalize(aim);

                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 3.0f;


                            //hypermode
                            if (stg.gsys.hypercnt > 0)
                            {
                                stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                            }
                        }
                    }
                    break;
                // Aimed needle on the count where cnt modulo the 60-count period equals 20, below
                // 120: counts 20 and 80 with hyperbirth 1. Speed is 1 / (4 - 0.2 * rank), 0.25 at
                // rank 0.
                case 4:
                    if (enemy.cnt % (60 / stg.gsys.hyperbirth) == 20)
                    {
                        if (enemy.cnt < 120)
                        {
                            setbullet(1, 220, 10, 1, enemy.pos);
                            aim = enemy.jikiaim;
                            aim = Vector3.Normalize(aim);
                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - rank * 0.2f);

                            //hypermode
                            if (stg.gsys.hypercnt > 0)
                            {
                                stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                            }
                        }
                    }
                    break;
                // Burst along one line: between counts 51 and 89, while enemy.shotcnt is at most 1
                // + gsys.rank (not capped), the first bullet aims at the player and stores its
                // velocity in exshotangle, and each later one copies it. shotcnt rises on every
                // eligible tick and returns to 0 after passing 20, which makes the next bullet a
                // new aimed leader.
                case 5:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt % (2 / stg.gsys.hyperbirth) == 0)
                        {
                            if (enemy.cnt > 50 && enemy.cnt < 90)
                            {
                                if (enemy.shotcnt <= (1 + stg.gsys.rank))
                                {
                                    setbullet(1, 320, 0, 0, enemy.pos);

                                    if (enemy.shotcnt == 0)
                                    {
                                        aim = enemy.jikiaim;
                                        aim = Vector3.Normalize(aim);

                                        if (stg.gametype == stg.GAMETYPE.ARCADE)
                                        {
                                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 5.0f;
                                        }
                                        else
                                        {
                                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - rank * 0.1f);
                                        }

                                        //hypermode
                                        if (stg.gsys.hypercnt > 0)
                                        {
                                            stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                        }

                                        enemy.exshotangle = stg.ebm.ebullet[stg.ebaddpt].rotmove;
                                    }
                                    else
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove = enemy.exshotangle;

                                        //hypermode
                                        if (stg.gsys.hypercnt > 0)
                                        {
                                            stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                        }
                                    }
                                }
                                enemy.shotcnt++;
                                if (enemy.shotcnt > 20)
                                {
                                    enemy.shotcnt = 0;
                                }

                            }
                        }


                    }
                    break;
                // Between counts 101 and 299, every 30 counts: a 20-bullet fan from -20 to 18
                // degrees about the camera-derived axis, at speed 1/8.
                case 6:
                    if (enemy.cnt > 100 && enemy.cnt < 300)
                    {
                        if (enemy.cnt % (30 / stg.gsys.hyperbirth) == 0)
                        {
                            for (int i = 0; i < 20; i++)
                            {
                                setbullet(1, 320, 0, 0, enemy.pos);
                                aim = enemy.jikiaim;
                                aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - 20));
                                aim = Vector3.Transform(aim, q0);
                                aim = Vector3.Normalize(aim);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 8.0f;

                                //hypermode
                                if (stg.gsys.hypercnt > 0)
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                }
                            }
                        }
                    }
                    break;
                // Fan of 10 + gsys.rank bullets 2 degrees apart, from -10 - rank / 2 degrees:
                // gsys.rank 2 gives 12 bullets from -11 to 11. The period 60 - 4 * gsys.rank
                // shortens with rank, 52 at rank 2, while the speed uses the capped rank.
                case 7:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt % ((60 - stg.gsys.rank * 4) / stg.gsys.hyperbirth) == 0 && enemy.cnt < 200)
                        {
                            for (int i = 0; i < 10 + stg.gsys.rank; i++)
                            {
                                setbullet(1, 320, 0, 0, enemy.pos);
                                aim = enemy.jikiaim;
                                aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - 10 - stg.gsys.rank * 0.5f));
                                aim = Vector3.Transform(aim, q0);
                                aim = Vector3.Normalize(aim);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (8.0f - rank * 0.35f);

                                //hypermode
                                if (stg.gsys.hypercnt > 0)
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                }
                            }
                        }
                    }
                    break;
                // Wider fan of 20 + 2 * gsys.rank bullets starting at -(20 + 2 * rank) degrees, at
                // speed 1/8: rank 1 gives 22 bullets from -22 to 20 degrees every 76 counts.
                case 8:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt % ((80 - stg.gsys.rank * 4) / stg.gsys.hyperbirth) == 0 && enemy.cnt < 200)
                        {
                            int range = stg.gsys.rank;
                            for (int i = 0; i < 20 + range * 2; i++)
                            {
                                setbullet(1, 320, 0, 0, enemy.pos);
                                aim = enemy.jikiaim;
                                aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - 20 - range * 2));
                                aim = Vector3.Transform(aim, q0);
                                aim = Vector3.Normalize(aim);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 8.0f;

                                //hypermode
                                if (stg.gsys.hypercnt > 0)
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                }
                            }
                        }
                    }
                    break;
                // 30 bullets from -30 to 28 degrees at speed 0.1, every 40 - 4 * gsys.rank counts
                // while cnt is below 300.
                case 9:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt % ((40 - stg.gsys.rank * 4) / stg.gsys.hyperbirth) == 0 && enemy.cnt < 300)
                        {
                            for (int i = 0; i < 30; i++)
                            {
                                setbullet(1, 320, 0, 0, enemy.pos);
                                aim = enemy.jikiaim;
                                aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - 30));
                                aim = Vector3.Transform(aim, q0);
                                aim = Vector3.Normalize(aim);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 10.0f;

                                //hypermode
                                if (stg.gsys.hypercnt > 0)
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                }
                            }
                        }
                    }
                    break;
                // Like case 9 but every 20 counts below 240, and the spread axis is UnitZ pitched
                // by enemy.cnt degrees instead of the camera rotation, so each volley's fan is
                // turned further as the enemy ages.
                case 10:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt % (20 / stg.gsys.hyperbirth) == 0 && enemy.cnt < 240)
                        {
                            for (int i = 0; i < 30; i++)
                            {
                                setbullet(1, 320, 0, 0, enemy.pos);
                                aim = enemy.jikiaim;
                                aim2 = Vector3.Transform(Vector3.UnitZ, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(enemy.cnt), 0));
                                q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - 30));
                                aim = Vector3.Transform(aim, q0);
                                aim = Vector3.Normalize(aim);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 10.0f;

                                //hypermode
                                if (stg.gsys.hypercnt > 0)
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                }
                            }
                        }
                    }
                    break;
                // Same 20-bullet fan as case 6, but between counts 21 and 299 and at speed 1 / (8
                // - 0.2 * rank).
                case 11:
                    if (enemy.cnt > 20 && enemy.cnt < 300)
                    {
                        if (enemy.cnt % (30 / stg.gsys.hyperbirth) == 0)
                        {
                            for (int i = 0; i < 20; i++)
                            {
                                setbullet(1, 320, 0, 0, enemy.pos);
                                aim = enemy.jikiaim;
                                aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - 20));
                                aim = Vector3.Transform(aim, q0);
                                aim = Vector3.Normalize(aim);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (8.0f - rank * 0.2f);

                                //hypermode
                                if (stg.gsys.hypercnt > 0)
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                }
                            }
                        }
                    }
                    break;
                // Three volleys at counts 0, 10 and 20, a period not divided by hyperbirth; each
                // is 5 bullets at -5, -3, -1, 1 and 3 degrees.
                case 12:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt < 30)
                        {
                            if (enemy.cnt % 10 == 0)
                            {
                                for (int i = 0; i < 5; i++)
                                {
                                    setbullet(1, 320, 0, 0, enemy.pos);
                                    aim = enemy.jikiaim;
                                    aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                    q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - 5));
                                    aim = Vector3.Transform(aim, q0);
                                    aim = Vector3.Normalize(aim);
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (5.0f - rank * 0.1f);

                                    //hypermode
                                    if (stg.gsys.hypercnt > 0)
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // A single volley at count 60: 6 needles at -25, -15, -5, 5, 15 and 25 degrees,
                // speed 1 / (5 - 0.2 * rank).
                case 13:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt == 60)
                        {
                            for (int i = 0; i < 6; i++)
                            {
                                setbullet(1, 220, 10, 1, enemy.pos);
                                aim = enemy.jikiaim;
                                aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 10 - 25));
                                aim = Vector3.Transform(aim, q0);
                                aim = Vector3.Normalize(aim);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (5.0f - rank * 0.2f);

                                //hypermode
                                if (stg.gsys.hypercnt > 0)
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                }
                            }
                        }
                    }
                    break;
                // Dense fan whose period is 14 - rank / 2 with integer halving (rank 5 gives 12,
                // rank 10 gives 9), then divided by hyperbirth; speed 1 / (6 - 0.2 * rank).
                case 14:
                    if (enemy.cnt > 20 && enemy.cnt < 300)
                    {
                        if (enemy.cnt % ((14 - rank/2) / stg.gsys.hyperbirth) == 0)
                        {
                            for (int i = 0; i < 20; i++)
                            {
                                setbullet(1, 320, 0, 0, enemy.pos);
                                aim = enemy.jikiaim;
                                aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 2 - 20));
                                aim = Vector3.Transform(aim, q0);
                                aim = Vector3.Normalize(aim);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (6.0f - rank * 0.2f);

                                //hypermode
                                if (stg.gsys.hypercnt > 0)
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                }
                            }
                        }
                    }
                    break;
                // Full ring of 60 needles, one every 6 degrees from -180 to 174, fired where cnt
                // modulo the period is 30 and cnt is below 80, which is count 30 alone when
                // hyperbirth is 1. Speed is 1 / (4 - 0.3 * gsys.rank), 0.25 at rank 0.
                case 15:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt % (100 / stg.gsys.hyperbirth) == 30)
                        {
                            if (enemy.cnt < 80)
                            {
                                for (int i = 0; i < 60; i++)
                                {
                                    setbullet(1, 120, 10, 1, enemy.pos);
                                    aim = enemy.jikiaim;
                                    aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                    q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 6 - 180));
                                    aim = Vector3.Transform(aim, q0);
                                    aim = Vector3.Normalize(aim);
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - stg.gsys.rank * 0.3f);

                                    //hypermode
                                    if (stg.gsys.hypercnt > 0)
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 16:
                    if (enemy.framein == true)
                    {
                        // Fires every 5 counts below 150; the type 1 bullet then orbits the X axis
                        // at radius 1 and drifts along -X under its rules in moving.
                        if (enemy.cnt < 150)
                        {
                            if (enemy.cnt % (5 / stg.gsys.hyperbirth) == 0)
                            {
                                // Each tick spawns one type 1 and one type 2 bullet without a set
                                // velocity, so both start from rest.
                                setbullet(1, 320, 1, 0, enemy.pos);
                                setbullet(1, 320, 2, 0, enemy.pos);
                            }
                        }
                    }
                    break;
                // Needle line in the fixed -X direction between counts 11 and 39: speed 1/6 in
                // arcade, otherwise 1 / (3.5 - 0.1 * rank). A fresh velocity is built only while
                // enemy.shotcnt is 0, a value this case reads but does not change; otherwise the
                // stored exshotangle is reused.
                case 17:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt > 10 && enemy.cnt < 40)
                        {
                            if (enemy.cnt % (2 / stg.gsys.hyperbirth) == 0)
                            {
                                setbullet(1, 220, 10, 1, enemy.pos);

                                if (enemy.shotcnt == 0)
                                {
                                    aim = new Vector3(-1, 0, 0);
                                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 6.0f;
                                    }
                                    else
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (3.5f - rank * 0.1f);
                                    }

                                    //hypermode
                                    if (stg.gsys.hypercnt > 0)
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                    }

                                    enemy.exshotangle = stg.ebm.ebullet[stg.ebaddpt].rotmove;
                                }
                                else
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove = enemy.exshotangle;

                                    //hypermode
                                    if (stg.gsys.hypercnt > 0)
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // One aimed needle at count 40, speed 1 / (4 - 0.1 * rank).
                case 18:
                    if (enemy.cnt == 40)
                    {
                        setbullet(1, 120, 10, 1, enemy.pos);
                        aim = enemy.jikiaim;
                        aim = Vector3.Normalize(aim);
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - rank * 0.1f);

                        //hypermode
                        if (stg.gsys.hypercnt > 0)
                        {
                            stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                        }
                    }
                    break;
                // One needle at count 60 aimed from the enemy's position toward the world origin
                // instead of the player.
                case 19:
                    if (enemy.cnt == 60)
                    {
                        setbullet(1, 120, 10, 1, enemy.pos);
                        aim = Vector3.Zero - enemy.pos;
                        aim = Vector3.Normalize(aim);
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - rank * 0.1f);

                        //hypermode
                        if (stg.gsys.hypercnt > 0)
                        {
                            stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                        }
                    }
                    break;
                // After count 120, an aimed needle every 40 - rank counts (every 35 at rank 5),
                // speed 1 / (3 - 0.1 * rank).
                case 20:
                    if (enemy.cnt > 120)
                    {
                        if (enemy.cnt % ((40 - rank) / stg.gsys.hyperbirth) == 0)
                        {
                            setbullet(1, 120, 10, 1, enemy.pos);
                            aim = enemy.jikiaim;
                            aim = Vector3.Normalize(aim);
                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (3.0f - rank * 0.1f);

                            //hypermode
                            if (stg.gsys.hypercnt > 0)
                            {
                                stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                            }
                        }
                    }
                    break;
                // Shorter form of case 5 between counts 11 and 19, using the capped rank: up to 2
                // + rank bullets per cycle, the leader at 1/6 in arcade or 1 / (5 - 0.2 * rank)
                // elsewhere.
                case 21:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt > 10 && enemy.cnt < 20)
                        {
                            if (enemy.cnt % (2 / stg.gsys.hyperbirth) == 0)
                            {
                                if (enemy.shotcnt <= (1 + rank))
                                {
                                    setbullet(1, 320, 0, 0, enemy.pos);

                                    if (enemy.shotcnt == 0)
                                    {
                                        aim = enemy.jikiaim;
                                        aim = Vector3.Normalize(aim);

                                        if (stg.gametype == stg.GAMETYPE.ARCADE)
                                        {
                                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 6.0f;
                                        }
                                        else
                                        {
                                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (5.0f - rank * 0.2f);
                                        }

                                        //hypermode
                                        if (stg.gsys.hypercnt > 0)
                                        {
                                            stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                        }

                                        enemy.exshotangle = stg.ebm.ebullet[stg.ebaddpt].rotmove;
                                    }
                                    else
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove = enemy.exshotangle;

                                        //hypermode
                                        if (stg.gsys.hypercnt > 0)
                                        {
                                            stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                        }
                                    }
                                }
                                enemy.shotcnt++;
                                if (enemy.shotcnt > 20)
                                {
                                    enemy.shotcnt = 0;
                                }

                            }
                        }


                    }
                    break;
                // Line of type 5 bullets between counts 11 and 79, so each circles the X axis as
                // it flies. Leader and follower work as in case 17, with shotcnt read here but not
                // changed.
                case 22:
                    if (enemy.framein == true)
                    {
                        if (enemy.cnt > 10 && enemy.cnt < 80)
                        {
                            if (enemy.cnt % (2 / stg.gsys.hyperbirth) == 0)
                            {
                                setbullet(1, 320, 5, 0, enemy.pos);
                                if (enemy.shotcnt == 0)
                                {
                                    aim = enemy.jikiaim;
                                    aim = Vector3.Normalize(aim);

                                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / 6;
                                    }
                                    else
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (3.5f - rank * 0.1f);
                                    }

                                    //hypermode
                                    if (stg.gsys.hypercnt > 0)
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                    }

                                    enemy.exshotangle = stg.ebm.ebullet[stg.ebaddpt].rotmove;
                                }
                                else
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove = enemy.exshotangle;

                                    //hypermode
                                    if (stg.gsys.hypercnt > 0)
                                    {
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove *= stg.gsys.hyperspeed;
                                    }
                                }

                            }
                        }


                    }
                    break;
            }
        }

        /// <summary>
        /// Runs a boss pattern for this frame, chosen by attacktype and timed by attackcnt; every
        /// pattern waits until attackcnt passes 100, or 50 or 120 for a few. rank is boss.type in
        /// arcade and wavetens in endless, capped at 10, and 0 otherwise; several patterns use
        /// boss.type directly. None of these patterns use hyperbirth or hyperspeed.
        /// </summary>
        public void bossdanmaq(Boss boss)
        {
            int rank = 0;

            if (stg.gametype == stg.GAMETYPE.ARCADE)
            {
                rank = boss.type;
            }
            if (stg.gametype == stg.GAMETYPE.ENDLESS)
            {
                rank = stg.gsys.wavetens;
            }
            if (rank > 10) { rank = 10; }

            switch (boss.attacktype)
            {
                // rank / 2 + 1 layers of 10 needles from -25 to 20 degrees in 5-degree steps,
                // every 60 - 2 * rank counts. In arcade every layer gets speed 1 / (4 - 0.5 *
                // boss.type), 1/3 for type 2, so the layers coincide; elsewhere each layer k
                // lowers the divisor by a further 0.05 and flies slightly faster.
                case 23:  //zakodal
                    if (boss.attackcnt > 100 && boss.attackcnt % (60 - rank * 2) == 0)
                    {
                        for (int k = 0; k < (rank / 2 + 1); k++)
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                setbullet(1, 220, 10, 1, boss.pos);
                                aim = boss.jikiaim;
                                aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                                q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(i * 5 - 25));
                                aim = Vector3.Transform(aim, q0);
                                aim = Vector3.Normalize(aim);
                                if (stg.gametype == stg.GAMETYPE.ARCADE)
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - boss.type * 0.5f);
                                }
                                else
                                {
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - rank * 0.2f - k * 0.05f);
                                }
                            }
                        }
                    }
                    break;
                // Ring of 30 bullets 12 degrees apart at radius 9 about the X axis at the boss's
                // X, offset by camerarotation, each flying along -X at 0.13 + 0.015 * boss.type.
                // Two gaps of two slots are left: holex is 0 to 8 and holey runs from holex + 6 to
                // 23, so holex 3 and holey 12 skip slots 3, 4, 12 and 13 and leave 26 bullets.
                case 24:  //cirle
                    if (boss.attackcnt > 100 && boss.attackcnt % (140 - rank * 5) == 20)
                    {
                        int holex = stg.rnd.Next(0, 9);
                        int holey = stg.rnd.Next(holex + 6, 24);

                        for (int i = 0; i < 30; i++) //30
                        {
                            if (i != holex && i != holex + 1 && i != holey && i != holey + 1)
                            {
                                setbullet(1, 320, 10, 1, boss.pos);
                                double r = MathHelper.ToRadians(i * 12 + stg.camerarotation);
                                float xdist = (float)Math.Cos(r);
                                float zdist = (float)Math.Sin(r);
                                stg.ebm.ebullet[stg.ebaddpt].pos = new Vector3(boss.pos.X, zdist * 9.0f, xdist * 9.0f);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.X = -0.13f - boss.type * 0.015f;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Y = 0;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Z = 0;
                            }
                        }
                    }
                    break;
                // Type 11 ring with fixed gaps at slots 0, 9, 10, 19, 20 and 29, giving 24
                // bullets; var1 stores each slot's angle, which the orbit code in moving then
                // turns 3.6 degrees per count.
                case 25: //cirle2
                    if (boss.attackcnt > 50 && boss.attackcnt % (140 - rank * 5) == 50)
                    {
                        for (int i = 0; i < 30; i++) //30
                        {
                            if (i != 9 && i != 10 && i != 19 && i != 20 && i != 29 && i != 0)
                            {
                                setbullet(1, 320, 11, 1, boss.pos);
                                stg.ebm.ebullet[stg.ebaddpt].var1 = i * 12 + stg.camerarotation;

                                double r = MathHelper.ToRadians(i * 12 + stg.camerarotation);
                                float xdist = (float)Math.Cos(r);
                                float zdist = (float)Math.Sin(r);
                                stg.ebm.ebullet[stg.ebaddpt].pos = new Vector3(boss.pos.X, zdist * 9.0f, xdist * 9.0f);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.X = -0.11f - boss.type * 0.015f;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Y = 0;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Z = 0;
                            }
                        }
                    }
                    break;
                // Type 12 ring without the camerarotation offset and with the same random gaps as
                // case 24. Each velocity starts as (-0.13 - 0.015 * type, 0, 1) and is turned
                // about X by -i * 12 - 90 degrees, so every bullet has a sideways part of length
                // 1, which moving keeps turning, on top of the drift along -X. The period is 180 -
                // 10 * boss.type.
                case 26: //cirle3
                    if (boss.attackcnt > 100 && boss.attackcnt % (180 - boss.type * 10) == 50)
                    {
                        int holex = stg.rnd.Next(0, 9);
                        int holey = stg.rnd.Next(holex + 6, 24);

                        for (int i = 0; i < 30; i++) //30
                        {
                            if (i != holex && i != holex + 1 && i != holey && i != holey + 1)
                            {
                                setbullet(1, 320, 12, 1, boss.pos);

                                double r = MathHelper.ToRadians(i * 12);
                                float xdist = (float)Math.Cos(r);
                                float zdist = (float)Math.Sin(r);
                                stg.ebm.ebullet[stg.ebaddpt].pos = new Vector3(boss.pos.X, zdist * 9.0f, xdist * 9.0f);
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.X = -0.13f - boss.type * 0.015f;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Y = 0;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Z = 1f;

                                Matrix ypr2 = Matrix.CreateFromAxisAngle(Vector3.UnitX, MathHelper.ToRadians(-i * 12 - 90));
                                stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(stg.ebm.ebullet[stg.ebaddpt].rotmove, ypr2);
                            }
                        }
                    }
                    break;
                // Layered ring with one gap of seven slots, holex to holex + 6 with holex from 0
                // to 23, so holex 20 skips 20 to 26. Each of the rank / 2 + 1 layers moves 0.01
                // faster along -X, so the layers spread apart as they fly.
                case 27: //cirle3
                    if (boss.attackcnt > 100 && boss.attackcnt % (140 - rank * 5) == 20)
                    {
                        int holex = stg.rnd.Next(0, 24);

                        for (int k = 0; k < (rank / 2 + 1); k++)
                        {
                            for (int i = 0; i < 30; i++) //30
                            {
                                if (i < holex || i > holex + 6)
                                {
                                    setbullet(1, 320, 10, 1, boss.pos);
                                    double r = MathHelper.ToRadians(i * 12 + stg.camerarotation);
                                    float xdist = (float)Math.Cos(r);
                                    float zdist = (float)Math.Sin(r);
                                    stg.ebm.ebullet[stg.ebaddpt].pos = new Vector3(boss.pos.X, zdist * 9.0f, xdist * 9.0f);
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove.X = -0.15f - boss.type * 0.015f - k * 0.01f;
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove.Y = 0;
                                    stg.ebm.ebullet[stg.ebaddpt].rotmove.Z = 0;
                                }
                            }
                        }
                    }
                    break;
                // Two type 13 streams every 3 counts, on opposite sides of the X axis through
                // var1. Within each 60-count cycle the var1 1 stream fires below 35 and the var1
                // -1 stream above 20, so both fire from 21 to 34 and an attackcnt % 60 of 10 fires
                // only the first. var2 = k * 3 shifts each layer's orbit phase by three stagecnt
                // steps.
                case 28: //high speed train
                    if (boss.attackcnt > 100 && boss.attackcnt % 3 == 0)
                    {
                        for (int k = 0; k < (rank / 2 + 1); k++)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                if (i == 1)
                                {
                                    if (boss.attackcnt % 60 > 20)
                                    {
                                        setbullet(1, 320, 13, 1, boss.pos);
                                        stg.ebm.ebullet[stg.ebaddpt].var1 = -1;
                                        stg.ebm.ebullet[stg.ebaddpt].var2 = k * 3;

                                        stg.ebm.ebullet[stg.ebaddpt].rotmove.X = -0.24f - boss.type * 0.01f;
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove.Y = 0;
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove.Z = 0;
                                    }
                                }
                                else
                                {
                                    if (boss.attackcnt % 60 < 35)
                                    {
                                        setbullet(1, 320, 13, 1, boss.pos);
                                        stg.ebm.ebullet[stg.ebaddpt].var1 = 1;
                                        stg.ebm.ebullet[stg.ebaddpt].var2 = k * 3;

                                        stg.ebm.ebullet[stg.ebaddpt].rotmove.X = -0.20f - boss.type * 0.01f;
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove.Y = 0;
                                        stg.ebm.ebullet[stg.ebaddpt].rotmove.Z = 0;
                                    }
                                }

                            }
                        }
                    }
                    break;
                // Every 2 counts, two fast type 10 bullets start at the boss's X, 9 units to
                // either side along Y, and fly straight along -X at 0.7.
                case 29: //stream
                    if (boss.attackcnt > 100 && boss.attackcnt % 2 == 0)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            if (i == 1)
                            {
                                setbullet(1, 320, 10, 1, boss.pos);
                                stg.ebm.ebullet[stg.ebaddpt].pos.Y = 9;
                                stg.ebm.ebullet[stg.ebaddpt].pos.Z = 0;
                                stg.ebm.ebullet[stg.ebaddpt].var1 = -1;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.X = -0.7f;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Y = 0;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Z = 0;
                            }
                            else
                            {
                                setbullet(1, 320, 10, 1, boss.pos);
                                stg.ebm.ebullet[stg.ebaddpt].pos.Y = -9;
                                stg.ebm.ebullet[stg.ebaddpt].pos.Z = 0;
                                stg.ebm.ebullet[stg.ebaddpt].var1 = 1;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.X = -0.7f;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Y = 0;
                                stg.ebm.ebullet[stg.ebaddpt].rotmove.Z = 0;
                            }
                        }
                    }
                    break;
                // One aimed needle every 8 - rank / 2 counts (3 at rank 10), its velocity then
                // turned by random yaw and roll angles of stg.getrndf() * 30 - 15 degrees each.
                case 31: //one by one
                    if (boss.attackcnt > 100 && boss.attackcnt % (8 - rank / 2) == 0)
                    {

                        setbullet(1, 220, 10, 1, boss.pos);
                        aim = boss.jikiaim;
                        aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                        aim = Vector3.Normalize(aim);
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (3.5f - rank * 0.1f);
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(stg.ebm.ebullet[stg.ebaddpt].rotmove,
                            Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(stg.getrndf() * 30.0f - 15), 0, MathHelper.ToRadians(stg.getrndf() * 30.0f - 15)));
                    }
                    break;
                // The needle of case 31 plus a small type 0 bullet at speed 1 / (4.5 - 0.1 *
                // boss.type), each given its own random turn.
                case 32:  //atom
                    if (boss.attackcnt > 100 && boss.attackcnt % (8 - rank / 2) == 0)
                    {

                        setbullet(1, 220, 10, 1, boss.pos);
                        aim = boss.jikiaim;
                        aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                        aim = Vector3.Normalize(aim);
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (3.5f - rank * 0.1f);
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(stg.ebm.ebullet[stg.ebaddpt].rotmove,
                            Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(stg.getrndf() * 30.0f - 15), 0, MathHelper.ToRadians(stg.getrndf() * 30.0f - 15)));


                        setbullet(1, 220, 0, 0, boss.pos);
                        aim = boss.jikiaim;
                        aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                        aim = Vector3.Normalize(aim);
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.5f - boss.type * 0.1f);
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(stg.ebm.ebullet[stg.ebaddpt].rotmove,
                            Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(stg.getrndf() * 30.0f - 15), 0, MathHelper.ToRadians(stg.getrndf() * 30.0f - 15)));
                    }
                    break;
                // Fires on the last counts of every 10: attackcnt % 10 must exceed 6 - rank / 2,
                // so rank 0 fires on 7, 8 and 9 and rank 10 on 2 to 9. Each burst is 3 needles
                // whose direction is -X rolled by a random angle about Z, turned by the camera
                // rotation, normalized and given speed 1 / (3.5 - 0.1 * rank).
                case 30:
                    if (boss.attackcnt > 100 && boss.attackcnt % 10 > 6 - rank / 2)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            setbullet(1, 180, 10, 1, boss.pos);

                            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(new Vector3(-0.3f, 0, 0),
                                Matrix.CreateFromYawPitchRoll(0, 0, MathHelper.ToRadians(stg.getrndf() * 360)));

                            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(stg.ebm.ebullet[stg.ebaddpt].rotmove,
                                stg.camera.ypr);

                            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Normalize(stg.ebm.ebullet[stg.ebaddpt].rotmove);
                            stg.ebm.ebullet[stg.ebaddpt].rotmove /= (3.5f - rank * 0.1f);
                        }
                    }
                    break;
                // Two arms every count, 180 degrees apart, whose angle moves 5 degrees per
                // attackcnt with stg.getrndf() * 30 + 15 degrees added, so the pair sweeps round
                // continuously.
                case 36: //fan inifinity
                    if (boss.attackcnt > 120)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            setbullet(1, 180, 10, 1, boss.pos);
                            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(new Vector3(-0.3f, 0, 0),
                                Matrix.CreateFromYawPitchRoll(0, 0, MathHelper.ToRadians(stg.getrndf() * 30.0f + 15 - boss.attackcnt * 5 + i * 180)));

                            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(stg.ebm.ebullet[stg.ebaddpt].rotmove,
                                stg.camera.ypr);

                            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Normalize(stg.ebm.ebullet[stg.ebaddpt].rotmove);
                            stg.ebm.ebullet[stg.ebaddpt].rotmove /= (3.2f - rank * 0.1f);
                        }
                    }
                    break;
                // Two arms turning opposite ways: i is -1 then 1, so the roll angle gains 5 or
                // loses 5 degrees per attackcnt from a shared base of stg.getrndf() * 30 - 20
                // degrees.
                case 37: //fan
                    if (boss.attackcnt > 120)
                    {
                        for (int i = -1; i < 2; i += 2)
                        {
                            setbullet(1, 180, 10, 1, boss.pos);
                            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(new Vector3(-0.3f, 0, 0),
                                Matrix.CreateFromYawPitchRoll(0, 0, MathHelper.ToRadians(stg.getrndf() * 30.0f - 20 - boss.attackcnt * 5 * i)));

                            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Transform(stg.ebm.ebullet[stg.ebaddpt].rotmove,
                                stg.camera.ypr);

                            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Normalize(stg.ebm.ebullet[stg.ebaddpt].rotmove);
                            stg.ebm.ebullet[stg.ebaddpt].rotmove /= (3.2f - rank * 0.1f);
                        }
                    }
                    break;
                // Two rings of 30 needles 12 degrees apart, made by turning UnitX about axes
                // pitched to boss.cnt * 0.2 - 45 and + 45 degrees, so they start from UnitX and
                // not from the player direction. Period 100 - 5 * boss.type, speed 1 / (4 - 0.35 *
                // boss.type).
                case 33:  //byunbyun
                    if (boss.attackcnt > 100 && boss.attackcnt % (100 - boss.type * 5) == 0)
                    {

                        for (int i = 0; i < 30; i++)
                        {
                            setbullet(1, 120, 10, 1, boss.pos);
                            aim = boss.jikiaim;
                            aim2 = Vector3.Transform(Vector3.UnitZ, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(boss.cnt * 0.2f - 45), 0));
                            q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(12 * i - 180));
                            aim = Vector3.Transform(Vector3.UnitX, q0);
                            aim = Vector3.Normalize(aim);
                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - boss.type * 0.35f);
                        }
                        for (int i = 0; i < 30; i++)
                        {
                            setbullet(1, 120, 10, 1, boss.pos);
                            aim = boss.jikiaim;
                            aim2 = Vector3.Transform(Vector3.UnitZ, Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(boss.cnt * 0.2f + 45), 0));
                            q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(12 * i - 180));
                            aim = Vector3.Transform(Vector3.UnitX, q0);
                            aim = Vector3.Normalize(aim);
                            stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - boss.type * 0.35f);
                        }
                    }
                    break;
                // Sweeping stream: one needle every 5 - rank / 3 counts, turned away from the
                // player direction about the camera-derived axis by 45 times
                // stg.func.getsin(attackcnt * (rank / 2 + 3)) degrees; at rank 0 that is every 5
                // counts with an argument of attackcnt * 3.
                case 34: //souridaifunsyuu
                    if (boss.attackcnt > 100 && boss.attackcnt % (5 - rank / 3) == 0)
                    {
                        setbullet(1, 220, 10, 1, boss.pos);


                        float s = stg.func.getsin(boss.attackcnt * (rank/2+3));


                        aim = boss.jikiaim;
                        aim2 = Vector3.Transform(Vector3.UnitZ, stg.camera.ypr);
                        q0 = Quaternion.CreateFromAxisAngle(aim2, MathHelper.ToRadians(s * 45.0f));
                        aim = Vector3.Normalize(Vector3.Transform(aim, q0));
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim / (4.0f - rank * 0.2f);
                    }
                    break;
                // Spiral not aimed at the player: the fixed direction (-1, 0.7, 0) is pitched
                // about X by boss.cnt * (rank / 2 + 3) degrees, so its X part stays and the rest
                // circles, turning 3 degrees per boss.cnt at rank 0.
                case 35: //ekinakana
                    if (boss.attackcnt > 100 && boss.attackcnt % (5 - rank / 3) == 0)
                    {
                        setbullet(1, 220, 10, 1, boss.pos);

                        aim2 = Vector3.Transform(new Vector3(-1, 0.7f, 0), Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(boss.cnt * (rank / 2 + 3)), 0));
                        aim2 = Vector3.Normalize(aim2);
                        stg.ebm.ebullet[stg.ebaddpt].rotmove = aim2 / (4.0f - rank * 0.2f);
                    }
                    break;
            }
        }

    }
}
