/*
 * Advances the interface by one frame. It turns the held-frame counts in stg.pad into repeat
 * pulses and ticks the shared countdowns and ranking slide animations. It then runs a state
 * machine keyed on stg.gamemode that covers the logo, storage wait, title menu, credits,
 * how-to-play, gallery, options, ship select, pause, game over and ranking screens. The mode
 * blocks are tested in file order, so a block that switches stg.gamemode lets any later block for
 * the new mode run in the same frame. Most screens ignore buttons until stg.gamemodecnt passes 10,
 * and transitions zero that counter or set it to 100 so one press is not read twice. Settings,
 * sounds and saves go through the shared stg object, while the cursors, flags, offsets and colors
 * set here are left for the drawing code.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _3DSTG
{
    public partial class UserInterface : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Runs once per frame from the XNA game loop. The stg.pad fields count how long each
        /// button has been held, so a test for "== 1" catches only the first frame of a press, and
        /// nearly every action below uses that to stay edge-triggered. Every section runs on every
        /// call, and only the gamemode and flag tests decide which of them act.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            #region キーリピート関係

            //最初は1、20フレーム（1/3秒）以上で4フレームごとに反応する

            //↑
            if (stg.pad.UP > 0)
            {
                // A held count of exactly 1 is the first frame of the press, so the pulse fires at
                // once.
                if (stg.pad.UP == 1)
                {
                    UP = 1;
                }
                else
                {
                    // After the first pulse the flag stays 0 until the hold reaches 20, then fires
                    // on each multiple of 4. Counts 1, 20, 24 and 28 give UP = 1, while counts 2
                    // to 19 and 21 to 23 give 0. Code that reads UP instead of stg.pad.UP gets
                    // this auto-repeat.
                    if (stg.pad.UP >= 20 && (stg.pad.UP % 4) == 0)
                    {
                        UP = 1;
                    }
                    else
                    {
                        UP = 0;
                    }
                }
            }
            else
            {
                // The pulse is cleared on every released frame, or a stale 1 would keep moving
                // cursors.
                UP = 0;
            }

            //↓
            if (stg.pad.DOWN > 0)
            {
                // DOWN, RIGHT and LEFT repeat the same 1, then 20, then every-4 pattern from their
                // own counters, so two held directions produce independent pulses.
                if (stg.pad.DOWN == 1)
                {
                    DOWN = 1;
                }
                else
                {
                    if (stg.pad.DOWN >= 20 && (stg.pad.DOWN % 4) == 0)
                    {
                        DOWN = 1;
                    }
                    else
                    {
                        DOWN = 0;
                    }
                }
            }
            else
            {
                DOWN = 0;
            }

            //→
            if (stg.pad.RIGHT > 0)
            {
                if (stg.pad.RIGHT == 1)
                {
                    RIGHT = 1;
                }
                else
                {
                    if (stg.pad.RIGHT >= 20 && stg.pad.RIGHT % 4 == 0)
                    {
                        RIGHT = 1;
                    }
                    else
                    {
                        RIGHT = 0;
                    }
                }
            }
            else
            {
                RIGHT = 0;
            }

            //←
            if (stg.pad.LEFT > 0)
            {
                if (stg.pad.LEFT == 1)
                {
                    LEFT = 1;
                }
                else
                {
                    if (stg.pad.LEFT >= 20 && stg.pad.LEFT % 4 == 0)
                    {
                        LEFT = 1;
                    }
                    else
                    {
                        LEFT = 0;
                    }
                }
            }
            else
            {
                LEFT = 0;
            }

            #endregion

            #region トライアル別タイトルから本編に行くときのカウント

            // Counts scenechangecnt down to 0 and stops there. Code that arms a transition sets it
            // to N and acts on the frame it reads 1. An arming value of 50 therefore fires 49
            // frames later. A value of 0 means nothing is pending, and the menus test for 0 before
            // arming a new transition.
            if (scenechangecnt > 0)
            {
                scenechangecnt--;
            }

            #endregion

            #region トライアルモードの時に出るメッセージのカウンタ

            // Set to 180 when a trial restriction is hit, so the message stays up for 180 frames
            // after the triggering one.
            if (trialmodemessagecnt > 0)
            {
                trialmodemessagecnt--;
            }

            #endregion

            #region ランキング表示画面のスクロール処理　その1

            // rankingchangecntx drives a two-part horizontal slide between ranking types. The
            // ranking screen arms it with +20 to go from type 0 to type 1, or with -20 to go back,
            // and it steps one unit toward 0 each frame. The first ten steps move rankingmodelposx
            // out toward ±10, and the last ten bring it back from the opposite side to 0.
            if (rankingchangecntx != 0)
            {

                if (rankingchangecntx > 0)
                {
                    // The counter is decremented before use, so after arming at 20 the values seen
                    // below run from 19 down to 0.
                    rankingchangecntx--;
                    if (rankingchangecntx >= 10)
                    {
                        // First half, counts 19 to 10, uses rankingmodelposx = sin((cnt - 10) *
                        // 9°) * 10 - 10. At 19 this is sin(81°) * 10 - 10 = -0.12, which the int
                        // cast truncates toward zero to 0. At 15 it is -2.93, giving -2, and at 10
                        // sin 0 gives -10.
                        rankingmodelposx = rankingchangecntx - 10;
                        rankingmodelposx = (int)((Math.Sin(MathHelper.ToRadians(rankingmodelposx * 9)) * 10) - (10));
                    }
                    else
                    {
                        // Second half, counts 9 to 0, uses an angle input of 10 - cnt. At 9 the
                        // input is 1, so 10 - sin(9°) * 10 = 8.43 becomes 8. At 0 it is 10 -
                        // sin(90°) * 10 = 0, so the model re-enters from the positive side.
                        rankingmodelposx = (rankingchangecntx * -1) + 10;
                        rankingmodelposx = (int)((10) - (Math.Sin(MathHelper.ToRadians(rankingmodelposx * 9)) * 10));

                        // The type switch, scroll reset and full-redraw request repeat on every
                        // second-half frame, not just once, so the list behind the returning model
                        // already shows the new type.
                        rankingtype = 1;

                        rankpos = rankposdefault;

                        rankingredrawflag = 2;
                    }
                }
                else
                {
                    // The negative direction mirrors the positive one as -20 climbs to 0. From -19
                    // to -10 the model moves from 0 toward +10, for example 10 - sin(81°) * 10 =
                    // 0.12, which truncates to 0 at -19.
                    rankingchangecntx++;
                    if (rankingchangecntx <= -10)
                    {
                        rankingmodelposx = (rankingchangecntx * -1) - 10;
                        rankingmodelposx = (int)((10) - (Math.Sin(MathHelper.ToRadians(rankingmodelposx * 9)) * 10));
                    }
                    else
                    {
                        // From -9 to 0 the value is -10 + sin((cnt + 10) * 9°) * 10. At -9 this is
                        // -8.43, giving -8, and at 0 it is back to 0. rankingtype returns to 0 in
                        // this half.
                        rankingmodelposx = rankingchangecntx + 10;
                        rankingmodelposx = (int)((-10) + (Math.Sin(MathHelper.ToRadians(rankingmodelposx * 9)) * 10));

                        rankingtype = 0;

                        rankpos = rankposdefault;

                        rankingredrawflag = 2;
                    }
                }
            }
            #endregion

            #region ランキング表示画面のスクロール処理　その2

            // This is the vertical counterpart that switches rankingmode. It is armed with ±18, so
            // it sees 17 down to 0 or -17 up to 0. The halves split at 9 and the angle step is 10
            // degrees instead of 9.
            if (rankingchangecnty != 0)
            {

                if (rankingchangecnty > 0)
                {
                    rankingchangecnty--;
                    if (rankingchangecnty >= 9)
                    {
                        // Counting down from 18: at 17, sin(70°) * 10 - 10 = -0.60, which
                        // truncates to 0. At 9 the angle input is -1, giving sin(-10°) * 10 - 10 =
                        // -11.74, which truncates to -11.
                        rankingmodelposy = rankingchangecnty - 10;
                        rankingmodelposy = (int)(Math.Sin(MathHelper.ToRadians(rankingmodelposy * 10)) * 10 - (10));
                    }
                    else
                    {
                        // Second half counting down: at 8 the input is 2, so 10 - sin(20°) * 10 =
                        // 6.58 gives 6. At 0, 10 - sin(100°) * 10 = 0.15 gives 0.
                        rankingmodelposy = (rankingchangecnty * -1) + 10;
                        rankingmodelposy = (int)((10) - (Math.Sin(MathHelper.ToRadians(rankingmodelposy * 10)) * 10));

                        // A positive count ends in rankingmode 0 and a negative one in rankingmode
                        // 1. As with the horizontal slide, the assignments repeat on every
                        // second-half frame.
                        rankingmode = 0;

                        rankpos = rankposdefault;

                        rankingredrawflag = 2;
                    }
                }
                else
                {
                    rankingchangecnty++;
                    if (rankingchangecnty <= -9)
                    {
                        rankingmodelposy = (rankingchangecnty * -1) - 10;
                        rankingmodelposy = (int)((10) - (Math.Sin(MathHelper.ToRadians(rankingmodelposy * 10)) * 10));
                    }
                    else
                    {
                        // Counting up from -18: at -8 the input is 2, so -10 + sin(20°) * 10 =
                        // -6.58 gives -6. At 0, -10 + sin(100°) * 10 = -0.15 gives 0.
                        rankingmodelposy = rankingchangecnty + 10;
                        rankingmodelposy = (int)((-10) + (Math.Sin(MathHelper.ToRadians(rankingmodelposy * 10)) * 10));

                        rankingmode = 1;

                        rankpos = rankposdefault;

                        rankingredrawflag = 2;
                    }
                }
            }
            #endregion

            #region pressStartのランダムかくかく位置をゼロに戻すカウンタ

            // changecnt is zeroed on most mode and panel changes, so mfontspace narrows over the
            // next frames. A changecnt of 0 gives (10 - 0) * 2 + 24 = 44, 5 gives 34 and 10 gives
            // 24. From 11 onward the value stays at 22.
            if (changecnt <= 10)
            {
                mfontspace = (10 - changecnt) * 2 + 24;
            }
            else
            {
                mfontspace = 22;
            }

            #endregion

            #region 画面揺れ

            // The shake applies only while stg.gsys.misseffectcnt is positive and the game is not
            // paused. Each axis gets a fresh stg.getrndfminus() value scaled by 30 every frame.
            if (stg.gsys.misseffectcnt > 0 && stg.PAUSE == false)
            {
                uiquake.X = stg.getrndfminus() * 30;
                uiquake.Y = stg.getrndfminus() * 30;
            }
            else
            {
                // The three UI colors are restored only in this branch, so colors set elsewhere
                // during a shake stay in place until the shake ends or a pause begins.
                uiquake.X = 0;
                uiquake.Y = 0;
                uicolor = Color.White;
                uicolor2 = new Color(50, 255, 200);
                uicolor3 = new Color(0, 190, 100);
            }

            #endregion

            //最低でも一回メニューを帰るまではスクロールを戻さない
            exrankpos = rankpos;

            #region 起動時秒パラパラカウント（変更）

            // On the logo screen both counters advance every frame. The screen ends either on a
            // press after frame 10 or automatically at frame 120, and both routes work by arming
            // scenechangecnt.
            if (stg.gamemode == stg.GAMEMODE.DEVLOGO)
            {
                stg.gamemodecnt++;

                changecnt++;

                if (stg.gamemodecnt > 10)
                {
                    // A or START arms a 50-frame countdown only when none is pending, so repeated
                    // presses do not restart it. In DEBUGMODE the count is set to 1, which the
                    // check below sees in the same frame, so the logo is skipped at once.
                    if (stg.pad.A == 1 || stg.pad.START == 1)
                    {
                        if (scenechangecnt == 0)
                        {
                            scenechangecnt = 50;
                            if (stg.DEBUGMODE == true)
                            {
                                scenechangecnt = 1;
                            }
                        }
                    }
                }

                // At frame 120 the transition arms itself unless a press already did.
                if (stg.gamemodecnt == 120)
                {
                    if (scenechangecnt == 0)
                    {
                        scenechangecnt = 50;
                    }
                }

                // The hand-off runs on the frame the countdown reads 1. scenechangecnt is zeroed
                // here, which makes the next frame's decrement a no-op. The sequence runs
                // stg.initialize(), selects the title stage rotation, calls
                // stg.transferdbdtogame(0, 0), sets the tone curve counter, and starts the music
                // last.
                if (scenechangecnt == 1)
                {
                    stg.gamemode = stg.GAMEMODE.PRETITLE;
                    stg.gamemodecnt = 0;
                    stg.gamecnt = 0;
                    scenechangecnt = 0;

                    stg.initialize();
                    stg.currentstagerot = stg.ROTSTAGE.TITLE;
                    stg.transferdbdtogame(0, 0);
                    stg.tonecurvecnt = 2;

                    stg.snd.bgmplay();
                }
            }

            #endregion

            #region ストレージの取得を待ち、画面が表示されたら動き出す

            // PRETITLE keeps counting until stg.check_storage is false and stg.storageDevice is
            // set. Only then does the title become active, with changecnt restarted from 0.
            if (stg.gamemode == stg.GAMEMODE.PRETITLE)
            {
                stg.gamemodecnt++;
                changecnt++;

                if (stg.check_storage == false && stg.storageDevice != null)
                {
                    stg.gamemode = stg.GAMEMODE.TITLE;
                    changecnt = 0;
                }
            }

            #endregion

            #region 本編開始前サウンド再生

            // The title restarts the background track whenever it has stopped, so the track loops
            // while the title is shown.
            if (stg.gamemode == stg.GAMEMODE.TITLE)
            {
                stg.gamemodecnt++;
                changecnt++;

                //音楽がstopしたら
                if (stg.snd.bgm.IsStopped == true)
                {
                    stg.snd.bgmplay();
                }
            }

            #endregion

            #region タイトルメニュー処理

            if (stg.gamemode == stg.GAMEMODE.TITLE)
            {
                #region スタートへ向かっていた過程で、難易度変更すると、きゅっ→ごおおってならない

                // Menu input needs the Guide overlay closed, more than 10 frames on the title, and
                // no pending scene change. The last condition stops a second press from re-arming
                // or switching menus during the 100-frame start countdown. Screens returning here
                // set stg.gamemodecnt to 100, so the title accepts input on the next frame.
                if (Guide.IsVisible == false && stg.gamemodecnt > 10 && scenechangecnt == 0)
                {
                    stg.snd.setvolume();

                    if (stg.pad.A == 1)
                    {
                        // Starting arcade play does not switch mode at once. scenechangecnt = 100
                        // gives 99 frames of camera blur and quake with the start sounds before
                        // the check at the end of this block moves to INGAME. The arcade play
                        // count rises at selection time.
                        if (cursor == MENU.GAMESTART)
                        {
                            scenechangecnt = 100;
                            gotoingame = true;
                            stg.multithread = true;
                            stg.camera.blurcnt = 120;
                            stg.camera.quakepower = 1;
                            stg.camera.blurpower = 2;
                            stg.camera.blurx = 0.5f;
                            stg.camera.blury = 0.5f;
                            stg.gametype = stg.GAMETYPE.ARCADE;
                            stg.gsys.cheatflag = false;
                            stg.saveData.playcount_arcade++;
                            // A fresh cue is fetched from the sound bank before each Play, because
                            // an XACT cue that has already been played cannot be played again.
                            // Every sound in this method follows the same pattern.
                            stg.snd.se_pause = stg.snd.soundBank.GetCue("se_pause");
                            stg.snd.se_pause.Play();
                            stg.snd.se_gamestart = stg.snd.soundBank.GetCue("se_gamestart");
                            stg.snd.se_gamestart.Play();
                        }
                        // Endless start follows the same sequence with GAMETYPE.ENDLESS and wave
                        // 1. Holding a trigger fully at the moment of selection can instead start
                        // at a later wave.
                        if (cursor == MENU.ENDLESSSTART)
                        {
                            scenechangecnt = 100;
                            gotoingame = true;
                            stg.multithread = true;
                            stg.camera.blurcnt = 120;
                            stg.camera.quakepower = 1;
                            stg.camera.blurpower = 2;
                            stg.camera.blurx = 0.5f;
                            stg.camera.blury = 0.5f;
                            stg.gametype = stg.GAMETYPE.ENDLESS;
                            stg.gsys.wave = 1;

                            // The branches are tried in order and the first match wins. LTf equal
                            // to 1 starts at wave 50 when playtime_endless exceeds 216000
                            // (2*60*60*30) and jisseki[13] exceeds 40, or when playtime exceeds
                            // 432000. RTf equal to 1 starts at wave 100 when playtime exceeds
                            // 432000 and jisseki[13] exceeds 80, or when playtime exceeds 648000.
                            // Any of these sets cheatflag, otherwise it is cleared. Holding both
                            // triggers gives wave 50 whenever an LT condition holds.
                            if (stg.pad.LTf == 1 && stg.saveData.playtime_endless > 2*60*60*30 && stg.saveData.jisseki[13] > 40)
                            {
                                stg.gsys.wave = 50;
                                stg.gsys.cheatflag = true;
                            }
                            else if (stg.pad.LTf == 1 && stg.saveData.playtime_endless > 60*60*60*2)
                            {
                                stg.gsys.wave = 50;
                                stg.gsys.cheatflag = true;
                            }
                            else if (stg.pad.RTf == 1 && stg.saveData.playtime_endless > 60 * 60 * 60 * 2 && stg.saveData.jisseki[13] > 80)
                            {
                                stg.gsys.wave = 100;
                                stg.gsys.cheatflag = true;
                            }
                            else if (stg.pad.RTf == 1 && stg.saveData.playtime_endless > 60 * 60 * 60 * 3)
                            {
                                stg.gsys.wave = 100;
                                stg.gsys.cheatflag = true;
                            }
                            else
                            {
                                stg.gsys.cheatflag = false;
                            }

                            stg.saveData.playcount_endless++;
                            stg.snd.se_pause = stg.snd.soundBank.GetCue("se_pause");
                            stg.snd.se_pause.Play();
                            stg.snd.se_gamestart = stg.snd.soundBank.GetCue("se_gamestart");
                            stg.snd.se_gamestart.Play();
                        }
                        // Entering the ranking from the title resets type, mode, friend filter and
                        // scroll, so the screen opens on type 0 and mode 0 at the top. It also
                        // requests a full redraw, and stg.func.rankingtochar() runs after that
                        // state is set.
                        if (cursor == MENU.RANKING)
                        {
                            stg.gamemode = stg.GAMEMODE.RANKING;
                            changecnt = 0;
                            stg.gamemodecnt = 0;
                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();

                            //タイトル画面からきたかどうか
                            stg.comefromtitle = true;

                            rankingtype = 0;
                            rankingmode = 0;
                            friendfilter = false;
                            rankingredrawflag = 2;
                            rankpos = rankposdefault;

                            stg.func.rankingtochar();
                        }
                        // Gallery, how-to-play, credit and option switch mode at once and zero
                        // stg.gamemodecnt. The target screen therefore waits its own 10 frames,
                        // and the A press that chose it is not reused. How-to-play reopens on page
                        // 0, and options open with the top-level cursor on GAMECONFIG.
                        if (cursor == MENU.GALLERY)
                        {
                            stg.gamemode = stg.GAMEMODE.GALLERY;
                            changecnt = 0;
                            stg.gamemodecnt = 0;
                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                        }
                        if (cursor == MENU.HOWTOPLAY)
                        {
                            stg.gamemode = stg.GAMEMODE.HOWTOPLAY;
                            changecnt = 0;
                            howtopage = 0;
                            stg.gamemodecnt = 0;
                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                        }
                        if (cursor == MENU.CREDIT)
                        {
                            stg.gamemode = stg.GAMEMODE.CREDIT;
                            changecnt = 0;
                            stg.gamemodecnt = 0;
                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                        }
                        if (cursor == MENU.OPTION)
                        {
                            stg.gamemode = stg.GAMEMODE.OPTION;
                            changecnt = 0;
                            stg.gamemodecnt = 0;
                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                            option2cursor = OPTIONMENU2.GAMECONFIG;
                        }
                        // EXIT only raises exitflag and plays the sound, without changing the
                        // mode.
                        if (cursor == MENU.EXIT)
                        {
                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                            exitflag = true;
                        }
                    }
                }

                #endregion

                // This fires 99 frames after either start entry was chosen. It raises
                // stg.stagechangeflag, clears gotoingame now that the countdown is over, and calls
                // bgmplay() for the new mode.
                if (scenechangecnt == 1)
                {
                    stg.gamemode = stg.GAMEMODE.INGAME;
                    stg.gamemodecnt = 0;
                    stg.multithread = true;
                    stg.gamecnt = 0;
                    stg.stagechangeflag = true;
                    gotoingame = false;
                    stg.snd.bgmplay();
                }
            }

            #endregion

            #region クレジット処理

            // Credits return to the title on A or B after 10 frames. stg.gamemodecnt is set to 100
            // so the title takes input next frame. The title blocks sit earlier in this method, so
            // they do not see this frame's press.
            if (stg.gamemode == stg.GAMEMODE.CREDIT)
            {
                stg.gamemodecnt++;
                changecnt++;

                if (stg.gamemodecnt > 10)
                {
                    if (stg.pad.A == 1 || stg.pad.B == 1)
                    {
                        stg.gamemode = stg.GAMEMODE.TITLE;
                        stg.gamemodecnt = 100;

                        changecnt = 0;

                        stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                        stg.snd.se_cancel.Play();
                    }
                }
            }

            #endregion

            #region Howtoplay処理

            // How-to-play has four pages, 0 to 3, that wrap both ways: past 3 gives 0 and below 0
            // gives 3. Paging uses the RIGHT and LEFT repeat pulses, so a held direction turns a
            // page at once and then every 4 frames from frame 20. A advances only on a fresh
            // press.
            if (stg.gamemode == stg.GAMEMODE.HOWTOPLAY)
            {
                stg.gamemodecnt++;
                changecnt++;

                if (stg.gamemodecnt > 10)
                {
                    // B switches back to the title, but the paging checks below still run in this
                    // frame. howtopage is zeroed only when the screen is entered from the title.
                    if (stg.pad.B == 1)
                    {
                        stg.gamemode = stg.GAMEMODE.TITLE;
                        stg.gamemodecnt = 100;

                        changecnt = 0;

                        stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                        stg.snd.se_cancel.Play();
                    }

                    if (stg.pad.A == 1 || RIGHT > 0)
                    {
                        howtopage += 1;

                        stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_decide");
                        stg.snd.se_cancel.Play();
                    }

                    if (LEFT > 0)
                    {
                        howtopage -= 1;

                        stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_decide");
                        stg.snd.se_cancel.Play();
                    }

                    if (howtopage > 3)
                    {
                        howtopage = 0;
                    }
                    if (howtopage < 0)
                    {
                        howtopage = 3;
                    }
                }
            }

            #endregion

            #region ギャラリー処理

            // The gallery has three sub-screens, play status, jisseki and sound room, each tracked
            // by a boolean. While one is open the top-level selection block is skipped.
            if (stg.gamemode == stg.GAMEMODE.GALLERY)
            {
                stg.gamemodecnt++;
                changecnt++;

                if (stg.gamemodecnt > 10)
                {
                    // A or B closes play status and jisseki together. stg.gamemodecnt is zeroed so
                    // the selection block below, which also needs a count above 10, cannot reuse
                    // the same press in this frame.
                    if (playstatus == true || jisseki == true)
                    {
                        if (stg.pad.A == 1 || stg.pad.B == 1)
                        {
                            playstatus = false;
                            jisseki = false;
                            stg.gamemodecnt = 0;
                            changecnt = 0;

                            stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                            stg.snd.se_cancel.Play();
                        }
                    }

                    // In the sound room with the cursor on SOUND, A pauses whatever is playing and
                    // starts stg.snd.bgmplay_gallery(), while B only pauses. On EXIT, A or B
                    // closes the room and calls stg.snd.bgmplay(), the same call the title uses.
                    if (soundroom == true)
                    {
                        if (soundcursor == SOUNDMENU.SOUND)
                        {
                            if (stg.pad.A == 1)
                            {
                                if (stg.snd.bgm.IsPlaying == true) { stg.snd.bgm.Pause(); }
                                stg.snd.bgmplay_gallery();
                            }

                            if (stg.pad.B == 1)
                            {
                                if (stg.snd.bgm.IsPlaying == true ) { stg.snd.bgm.Pause(); }
                            }
                        }

                        if (soundcursor == SOUNDMENU.EXIT)
                        {
                            if (stg.pad.A == 1 || stg.pad.B == 1)
                            {
                                soundroom = false;
                                stg.gamemodecnt = 0;
                                changecnt = 0;

                                stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                                stg.snd.se_cancel.Play();

                                if (stg.snd.bgm.IsPlaying == true) { stg.snd.bgm.Pause();  }
                                stg.snd.bgmplay();
                            }
                        }
                    }
                }

                //選択
                if (stg.gamemodecnt > 10 && playstatus == false && jisseki == false && soundroom == false)
                {
                    if (stg.pad.A == 1)
                    {
                        // Opening play status or jisseki zeroes only changecnt. The close check
                        // above has already run this frame, and A will read 2 next frame, so the
                        // opening press does not close the view again.
                        if (gallerycursor == GALLERYMENU.PLAYSTATUS)
                        {
                            playstatus = true;
                            changecnt = 0;

                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                        }

                        if (gallerycursor == GALLERYMENU.JISSEKI)
                        {
                            jisseki = true;
                            changecnt = 0;

                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                        }

                        // Trial mode (Guide.IsTrialMode) refuses the sound room with the cancel
                        // sound and the 180-frame trial message. Entering pauses the current music
                        // and puts the cursor on SOUND.
                        if (gallerycursor == GALLERYMENU.SOUNDROOM)
                        {
                            if (Guide.IsTrialMode == false)
                            {
                                soundroom = true;
                                changecnt = 0;

                                stg.snd.bgm.Pause();

                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                                soundcursor = SOUNDMENU.SOUND;
                            }
                            else
                            {
                                trialmodemessagecnt = 180;

                                stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                                stg.snd.se_cancel.Play();
                            }
                        }

                        // Leaving by EXIT or B resets gallerycursor to PLAYSTATUS so the gallery
                        // reopens at the top. It also sets stg.gamemodecnt to 100 for immediate
                        // title input.
                        if (gallerycursor == GALLERYMENU.EXIT)
                        {
                            stg.gamemode = stg.GAMEMODE.TITLE;
                            gallerycursor = GALLERYMENU.PLAYSTATUS;
                            changecnt = 0;
                            stg.gamemodecnt = 100;

                            stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                            stg.snd.se_cancel.Play();
                        }
                    }
                    if (stg.pad.B == 1)
                    {
                        stg.gamemode = stg.GAMEMODE.TITLE;
                        gallerycursor = GALLERYMENU.PLAYSTATUS;
                        stg.gamemodecnt = 100;
                        changecnt = 0;

                        stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                        stg.snd.se_cancel.Play();
                    }
                }

                // jissekicursor indexes a 3-row by 7-column grid of cells 0 to 20, where row =
                // cursor / 7. This navigation has no frame-count guard and uses the repeat pulses,
                // so a held direction keeps moving.
                if (jisseki == true)
                {
                    if (UP > 0)
                    {
                        // Vertical moves step a full row and wrap over 21 cells. From 3, UP gives
                        // -4, which is corrected to 17 in the same column of the bottom row. From
                        // 17, DOWN gives 24, corrected to 3.
                        jissekicursor -= 7;
                        if (jissekicursor < 0)
                        {
                            jissekicursor += 21;
                        }
                        if (jissekicursor > 20)
                        {
                            jissekicursor -= 21;
                        }
                        stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                        stg.snd.se_movecursor.Play();
                    }

                    if (DOWN > 0)
                    {
                        jissekicursor += 7;
                        if (jissekicursor < 0)
                        {
                            jissekicursor += 21;
                        }
                        if (jissekicursor > 20)
                        {
                            jissekicursor -= 21;
                        }
                        stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                        stg.snd.se_movecursor.Play();
                    }

                    if (LEFT > 0)
                    {
                        // Horizontal moves wrap within the row, and the three checks must stay in
                        // this order. From 7, LEFT gives 6, which the second check turns into 13,
                        // and the 13 check has already run so it stops there. Testing 6 before 13
                        // would carry 7 on to 20. Likewise 0 becomes -1 and then 6, and 14 becomes
                        // 13 and then 20.
                        jissekicursor -= 1;
                        if (jissekicursor == 13)
                        {
                            jissekicursor = 20;
                        }
                        if (jissekicursor == 6)
                        {
                            jissekicursor = 13;
                        }
                        if (jissekicursor == -1)
                        {
                            jissekicursor = 6;
                        }
                        stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                        stg.snd.se_movecursor.Play();
                    }

                    if (RIGHT > 0)
                    {
                        // The RIGHT checks rely on the same ordering. From 13 the value becomes 14
                        // and then 7, and the earlier 7 check does not send it on to 0. From 6 it
                        // becomes 7 and then 0, and from 20 it becomes 21 and then 14.
                        jissekicursor += 1;
                        if (jissekicursor == 7)
                        {
                            jissekicursor = 0;
                        }
                        if (jissekicursor == 14)
                        {
                            jissekicursor = 7;
                        }
                        if (jissekicursor == 21)
                        {
                            jissekicursor = 14;
                        }
                        stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                        stg.snd.se_movecursor.Play();
                    }
                }

            }

            #endregion

            #region オプション処理

            // Options form a two-level menu. The top level, on option2cursor, opens game config,
            // key config or screen adjust through three flags, and each open panel has its own
            // block below. gamerscore is read every frame because several settings stay locked
            // until it reaches the matching exoptioncondition entry.
            if (stg.gamemode == stg.GAMEMODE.OPTION)
            {
                stg.gamemodecnt++;
                changecnt++;

                int gamerscore = stg.jisseki.getgamerscore();

                if (stg.gamemodecnt > 10)
                {
                    // Top-level input is taken only while no panel is open. Each panel opens with
                    // stg.gamemodecnt at 0, so it waits 10 frames and does not reuse the opening
                    // press. Game config opens on LANGUAGE, and key config opens with its cursor
                    // on EXIT.
                    if (stg.pad.A == 1 && gameconfigflag == false && keyconfigflag == false && screenadjustflag == false)
                    {
                        if (option2cursor == OPTIONMENU2.GAMECONFIG)
                        {
                            gameconfigflag = true;
                            stg.gamemodecnt = 0;
                            changecnt = 0;
                            optioncursor = OPTIONMENU.LANGUAGE;

                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                        }

                        if (option2cursor == OPTIONMENU2.KEYCONFIG)
                        {
                            keyconfigflag = true;
                            stg.gamemodecnt = 0;
                            changecnt = 0;
                            keyconfigcursor = KEYCONFIGMENU.EXIT;

                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                        }

                        if (option2cursor == OPTIONMENU2.SCREENADJUST)
                        {
                            screenadjustflag = true;
                            stg.gamemodecnt = 0;
                            changecnt = 0;

                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                        }

                        // Leaving options by EXIT or B requests a save through stg.saveflag,
                        // except on PC or in trial mode. It then returns to the title with
                        // stg.gamemodecnt at 100.
                        if (option2cursor == OPTIONMENU2.EXIT)
                        {
                            if (stg.PC == false && Guide.IsTrialMode == false)
                            {
                                stg.saveflag = true;
                            }
                            stg.gamemode = stg.GAMEMODE.TITLE;
                            stg.gamemodecnt = 100;
                            optioncursor = OPTIONMENU.LANGUAGE;
                            changecnt = 0;

                            stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                            stg.snd.se_cancel.Play();
                        }
                    }
                    if (stg.pad.B == 1 && gameconfigflag == false && keyconfigflag == false && screenadjustflag == false)
                    {
                        if (stg.PC == false && Guide.IsTrialMode == false)
                        {
                            stg.saveflag = true;
                        }
                        stg.gamemode = stg.GAMEMODE.TITLE;
                        stg.gamemodecnt = 100;
                        optioncursor = OPTIONMENU.LANGUAGE;
                        changecnt = 0;

                        stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                        stg.snd.se_cancel.Play();
                    }
                }

                //以下はオプションメニューが開いている場合
                if (stg.gamemodecnt > 10 && gameconfigflag == true)
                {
                    // Inside game config, A acts only on EXIT, which closes the panel, and on
                    // DEFAULTSETTING. All other rows change with left and right below.
                    if (stg.pad.A == 1)
                    {
                        #region 描写以外の初期化

                        if (optioncursor == OPTIONMENU.EXIT)
                        {
                            changecnt = 0;
                            gameconfigflag = false;
                            stg.gamemodecnt = 0;

                            stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                            stg.snd.se_cancel.Play();
                        }

                        // The defaults are 0.6 for both volumes, 0.5 vibration, 1 for camerafx and
                        // bgbright, all four HUD display flags on, unrotatebg and multiwindow off,
                        // and multirandom 0. stg.snd.setvolume() is not called here, whereas the
                        // slider rows below call it right away.
                        if (optioncursor == OPTIONMENU.DEFAULTSETTING)
                        {
                            stg.saveData.volume_se = 0.6f;
                            stg.saveData.volume_bgm = 0.6f;
                            stg.saveData.vibration = 0.5f;
                            stg.saveData.camerafx = 1;

                            stg.saveData.bgbright = 1;
                            stg.saveData.showscore = true;
                            stg.saveData.showmultiplier = true;
                            stg.saveData.showrank = true;
                            stg.saveData.showlasermultiplier = true;

                            stg.saveData.unrotatebg = false;
                            stg.saveData.multiwindow = false;
                            stg.saveData.multirandom = 0;
                        }

                        #endregion
                    }

                    //Bを押してゲームコンフィグを閉じる場合の処理
                    if (stg.pad.B == 1 && screenadjustflag == false)
                    {
                        // B closes game config from any row, using the same reset as EXIT.
                        changecnt = 0;
                        gameconfigflag = false;
                        stg.gamemodecnt = 0;

                        stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                        stg.snd.se_cancel.Play();
                    }

                    #region コンフィグメニュー左右で数値を替える仕組み

                    // Left and right read the raw held count (>= 1) or the left stick past ±0.5,
                    // not the repeat pulse, so a held direction changes a value every frame. At
                    // 0.01 per step a volume goes from 0.6 to 1 in about 40 frames. If both
                    // directions are held, the left block runs after this one in the same frame.
                    if (stg.pad.RIGHT >= 1 || stg.pad.Lstick.X > 0.5f)
                    {
                        if (optioncursor == OPTIONMENU.LANGUAGE)
                        {
                            if (stg.japanese == false)
                            {
                                stg.japanese = true;
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        // Each slider is clamped after stepping, because repeated float additions
                        // of 0.01 can land just past 1. The sound plays only when the value was
                        // below the limit. Only BGM and SE call stg.snd.setvolume(), so their
                        // changes are heard at once.
                        if (optioncursor == OPTIONMENU.BGM)
                        {
                            if (stg.saveData.volume_bgm < 1)
                            {
                                stg.saveData.volume_bgm += 0.01f;
                                if (stg.saveData.volume_bgm > 1)
                                {
                                    stg.saveData.volume_bgm = 1;
                                }
                                stg.snd.setvolume();
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        if (optioncursor == OPTIONMENU.SE)
                        {
                            if (stg.saveData.volume_se < 1)
                            {
                                stg.saveData.volume_se += 0.01f;
                                if (stg.saveData.volume_se > 1)
                                {
                                    stg.saveData.volume_se = 1;
                                }
                                stg.snd.setvolume();
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        if (optioncursor == OPTIONMENU.VIBRATION)
                        {
                            if (stg.saveData.vibration < 1)
                            {
                                stg.saveData.vibration += 0.01f;
                                if (stg.saveData.vibration > 1)
                                {
                                    stg.saveData.vibration = 1;
                                }
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        if (optioncursor == OPTIONMENU.CAMERAFX)
                        {
                            if (stg.saveData.camerafx < 1)
                            {
                                stg.saveData.camerafx += 0.01f;
                                if (stg.saveData.camerafx > 1)
                                {
                                    stg.saveData.camerafx = 1;
                                }
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        if (optioncursor == OPTIONMENU.BGBRIGHT)
                        {
                            if (stg.saveData.bgbright < 1)
                            {
                                stg.saveData.bgbright += 0.01f;
                                if (stg.saveData.bgbright > 1)
                                {
                                    stg.saveData.bgbright = 1;
                                }
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        // For unlockable rows, right turns the option on and left turns it off.
                        // Both directions need gamerscore at or above that row's exoptioncondition
                        // entry, index 0 for UNROTATE through 6 for MULTIRANDOM. Below the
                        // threshold the input is ignored without a sound.
                        if (optioncursor == OPTIONMENU.UNROTATE)
                        {
                            if (stg.saveData.unrotatebg == false)
                            {
                                if (gamerscore >= exoptioncondition[0])
                                {
                                    stg.saveData.unrotatebg = true;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.SCORE)
                        {
                            if (stg.saveData.showscore == false)
                            {
                                if (gamerscore >= exoptioncondition[1])
                                {
                                    stg.saveData.showscore = true;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.MULTIPLIER)
                        {
                            if (stg.saveData.showmultiplier == false)
                            {
                                if (gamerscore >= exoptioncondition[2])
                                {
                                    stg.saveData.showmultiplier = true;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.RANK)
                        {
                            if (stg.saveData.showrank == false)
                            {
                                if (gamerscore >= exoptioncondition[3])
                                {
                                    stg.saveData.showrank = true;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.LASERMULTIPLIER)
                        {
                            if (stg.saveData.showlasermultiplier == false)
                            {
                                if (gamerscore >= exoptioncondition[4])
                                {
                                    stg.saveData.showlasermultiplier = true;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.MULTIWINDOW)
                        {
                            if (stg.saveData.multiwindow == false)
                            {
                                if (gamerscore >= exoptioncondition[5])
                                {
                                    stg.saveData.multiwindow = true;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.MULTIRANDOM)
                        {
                            // multirandom is an integer that moves one step per held frame, from 0
                            // up to 600, gated by exoptioncondition[6].
                            if (stg.saveData.multirandom < 600 && gamerscore >= exoptioncondition[6])
                            {
                                stg.saveData.multirandom += 1;
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }
                    }

                    if (stg.pad.LEFT >= 1 || stg.pad.Lstick.X < -0.5f)
                    {
                        if (optioncursor == OPTIONMENU.LANGUAGE)
                        {
                            if (stg.japanese == true)
                            {
                                stg.japanese = false;
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        if (optioncursor == OPTIONMENU.BGM)
                        {
                            if (stg.saveData.volume_bgm > 0)
                            {
                                stg.saveData.volume_bgm -= 0.01f;
                                if (stg.saveData.volume_bgm < 0)
                                {
                                    stg.saveData.volume_bgm = 0;
                                }
                                stg.snd.setvolume();
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        if (optioncursor == OPTIONMENU.SE)
                        {
                            if (stg.saveData.volume_se > 0)
                            {
                                stg.saveData.volume_se -= 0.01f;
                                if (stg.saveData.volume_se < 0)
                                {
                                    stg.saveData.volume_se = 0;
                                }
                                stg.snd.setvolume();
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        if (optioncursor == OPTIONMENU.VIBRATION)
                        {
                            if (stg.saveData.vibration > 0)
                            {
                                stg.saveData.vibration -= 0.01f;
                                if (stg.saveData.vibration < 0)
                                {
                                    stg.saveData.vibration = 0;
                                }
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        if (optioncursor == OPTIONMENU.CAMERAFX)
                        {
                            if (stg.saveData.camerafx > 0)
                            {
                                stg.saveData.camerafx -= 0.01f;
                                if (stg.saveData.camerafx < 0)
                                {
                                    stg.saveData.camerafx = 0;
                                }
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        // Background brightness has a floor of 0.71 instead of 0 and is clamped
                        // the same way as the other sliders.
                        if (optioncursor == OPTIONMENU.BGBRIGHT)
                        {
                            if (stg.saveData.bgbright > 0.71f)
                            {
                                stg.saveData.bgbright -= 0.01f;
                                if (stg.saveData.bgbright < 0.71f)
                                {
                                    stg.saveData.bgbright = 0.71f;
                                }
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }

                        if (optioncursor == OPTIONMENU.UNROTATE)
                        {
                            if (stg.saveData.unrotatebg == true)
                            {
                                if (gamerscore >= exoptioncondition[0])
                                {
                                    stg.saveData.unrotatebg = false;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.SCORE)
                        {
                            if (stg.saveData.showscore == true)
                            {
                                if (gamerscore >= exoptioncondition[1])
                                {
                                    stg.saveData.showscore = false;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.MULTIPLIER)
                        {
                            if (stg.saveData.showmultiplier == true)
                            {
                                if (gamerscore >= exoptioncondition[2])
                                {
                                    stg.saveData.showmultiplier = false;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.RANK)
                        {
                            if (stg.saveData.showrank == true)
                            {
                                if (gamerscore >= exoptioncondition[3])
                                {
                                    stg.saveData.showrank = false;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.LASERMULTIPLIER)
                        {
                            if (stg.saveData.showlasermultiplier == true)
                            {
                                if (gamerscore >= exoptioncondition[4])
                                {
                                    stg.saveData.showlasermultiplier = false;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.MULTIWINDOW)
                        {
                            if (stg.saveData.multiwindow == true)
                            {
                                if (gamerscore >= exoptioncondition[5])
                                {
                                    stg.saveData.multiwindow = false;
                                    stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                    stg.snd.se_decide.Play();
                                }
                            }
                        }

                        if (optioncursor == OPTIONMENU.MULTIRANDOM)
                        {
                            if (stg.saveData.multirandom > 0 && gamerscore >= exoptioncondition[6])
                            {
                                stg.saveData.multirandom -= 1;
                                stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                                stg.snd.se_decide.Play();
                            }
                        }
                    }

                    #endregion

                }

                // Screen adjust moves the window offset with the right stick by up to 5 units per
                // frame. Y is negated, so pushing up lowers windowposy. Position is clamped to
                // ±500 horizontally and ±300 vertically.
                if (stg.gamemodecnt > 10 && screenadjustflag == true)
                {
                    if (stg.pad.Rstick.X != 0)
                    {
                        stg.saveData.windowposx += stg.pad.Rstick.X * 5;
                    }

                    if (stg.pad.Rstick.Y != 0)
                    {
                        stg.saveData.windowposy -= stg.pad.Rstick.Y * 5;
                    }

                    stg.saveData.windowposx = MathHelper.Clamp(stg.saveData.windowposx, -500, 500);
                    stg.saveData.windowposy = MathHelper.Clamp(stg.saveData.windowposy, -300, 300);

                    // The D-pad changes size at held counts 1, 6, 11 and so on (count % 5 == 1):
                    // once on the press and then every 5 frames. A count of 0 gives 0 % 5 = 0, so
                    // released buttons do nothing. Each axis is then clamped to 30 through 150.
                    if (stg.pad.UP % 5 == 1)
                    {
                        stg.saveData.windowsizey += 1;
                    }
                    if (stg.pad.DOWN % 5 == 1)
                    {
                        stg.saveData.windowsizey -= 1;
                    }
                    if (stg.pad.RIGHT % 5 == 1)
                    {
                        stg.saveData.windowsizex += 1;
                    }
                    if (stg.pad.LEFT % 5 == 1)
                    {
                        stg.saveData.windowsizex -= 1;
                    }

                    stg.saveData.windowsizex = MathHelper.Clamp(stg.saveData.windowsizex, 30, 150);
                    stg.saveData.windowsizey = MathHelper.Clamp(stg.saveData.windowsizey, 30, 150);

                    // A confirms and closes. B does not close but resets size to 100 and position
                    // to 0. The top-level block requires screenadjustflag to be false and game
                    // config requires gameconfigflag, so neither reads this B.
                    if (stg.pad.A == 1)
                    {
                        screenadjustflag = false;
                        stg.gamemodecnt = 0;
                        changecnt = 0;
                        stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                        stg.snd.se_cancel.Play();
                    }

                    if (stg.pad.B == 1)
                    {
                        stg.saveData.windowsizex = 100;
                        stg.saveData.windowsizey = 100;
                        stg.saveData.windowposx = 0;
                        stg.saveData.windowposy = 0;
                    }
                }

                //以下はキーコンフィグの場合
                if (stg.gamemodecnt > 10 && keyconfigflag == true)
                {
                    // In key config, A and B close the panel only on EXIT. On any other row they
                    // are ordinary buttons that can be assigned.
                    if (stg.pad.A == 1 || stg.pad.B == 1)
                    {
                        if (keyconfigcursor == KEYCONFIGMENU.EXIT)
                        {
                            keyconfigflag = false;
                            stg.gamemodecnt = 0;
                            changecnt = 0;

                            stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                            stg.snd.se_cancel.Play();
                        }
                    }

                    // Nine buttons map to indexes 0 to 8: Y, B, A, X, LT, RT, LB, RB, BACK. If
                    // several start on the same frame the last test wins, so BACK takes priority.
                    // A value of -1 means nothing new was pressed.
                    int settingbuttonnum = -1;

                    if (stg.pad.Y == 1) { settingbuttonnum = 0; }
                    if (stg.pad.B == 1) { settingbuttonnum = 1; }
                    if (stg.pad.A == 1) { settingbuttonnum = 2; }
                    if (stg.pad.X == 1) { settingbuttonnum = 3; }
                    if (stg.pad.LT == 1) { settingbuttonnum = 4; }
                    if (stg.pad.RT == 1) { settingbuttonnum = 5; }
                    if (stg.pad.LB == 1) { settingbuttonnum = 6; }
                    if (stg.pad.RB == 1) { settingbuttonnum = 7; }
                    if (stg.pad.BACK == 1) { settingbuttonnum = 8; }

                    // The index is written to the saveData field for the row under the cursor. On
                    // EXIT nothing is written and no sound plays.
                    if (settingbuttonnum != -1)
                    {
                        if (keyconfigcursor == KEYCONFIGMENU.SHOT)
                        {
                            stg.saveData.SHOTBUTTON = settingbuttonnum;
                        }
                        if (keyconfigcursor == KEYCONFIGMENU.LASER)
                        {
                            stg.saveData.LASERBUTTON = settingbuttonnum;
                        }
                        if (keyconfigcursor == KEYCONFIGMENU.OVERDRIVE)
                        {
                            stg.saveData.OVERDRIVEBUTTON = settingbuttonnum;
                        }
                        if (keyconfigcursor == KEYCONFIGMENU.REVOLVEL)
                        {
                            stg.saveData.REVOLVELBUTTON = settingbuttonnum;
                        }
                        if (keyconfigcursor == KEYCONFIGMENU.REVOLVER)
                        {
                            stg.saveData.REVOLVERBUTTON = settingbuttonnum;
                        }

                        if (keyconfigcursor != KEYCONFIGMENU.EXIT)
                        {
                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();
                        }
                    }

                }
            }

            #endregion

            #region シップ選択メニュー

            // Ship select enters the game directly on A after 10 frames, with no countdown like
            // the title's. It uses the "decide" cue rather than "se_decide".
            if (stg.gamemode == stg.GAMEMODE.SHIPSELECT)
            {
                stg.gamemodecnt++;
                changecnt++;
                if (stg.pad.A == 1 && stg.gamemodecnt > 10)
                {
                    stg.gamemode = stg.GAMEMODE.INGAME;
                    stg.gamemodecnt = 0;
                    stg.gamecnt = 0;
                    stg.stagechangeflag = true;
                    stg.snd.decide = stg.snd.soundBank.GetCue("decide");
                    stg.snd.decide.Play();
                }
            }

            #endregion

            #region INGAMEの処理　物凄く複雑になっています

            // The pause menu applies only in INGAME with stg.PAUSE set. Input is ignored while
            // stg.gsys.continueflag or stg.debugpause is set, and for the first 10 frames of the
            // pause.
            if (stg.gamemode == stg.GAMEMODE.INGAME && stg.PAUSE == true)
            {
                stg.gamemodecnt++;

                changecnt++;

                if (stg.gsys.continueflag == false && stg.debugpause == false && stg.gamemodecnt > 10)
                {
                    if (stg.pad.B == 1)
                    {
                    #region engetgame.PAUSE

                        // B, and A on RESUME, leave stg.PAUSE untouched in this method. They raise
                        // stg.gsys.resumepause and call stg.setbloomdata().
                        stg.gsys.resumepause = true;
                        stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                        stg.snd.se_cancel.Play();

                        stg.setbloomdata();

                    #endregion
                    }
                    if (stg.pad.A == 1)
                    {
                        //literallyレジュームで設定
                        if (pausecursor == PAUSEMENU.RESUME)
                        {
                            stg.gsys.resumepause = true;
                            stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                            stg.snd.se_cancel.Play();

                            stg.setbloomdata();
                        }

                        // Returning to the title repeats the logo-to-title reset: initialize,
                        // title stage rotation, transferdbdtogame(0, 0) and music. It also clears
                        // stg.PAUSE, stg.multithread and any pending scene change. stg.gamemodecnt
                        // is 0 rather than 100, so the title waits 10 frames before taking a
                        // press, and a save is requested outside trial mode.
                        if (pausecursor == PAUSEMENU.GOTOTITLE)
                        {
                            stg.gamemode = stg.GAMEMODE.TITLE;
                            stg.gamemodecnt = 0;
                            changecnt = 0;
                            stg.gamecnt = 0;
                            stg.PAUSE = false;
                            scenechangecnt = 0;

                            stg.initialize();
                            stg.currentstagerot = stg.ROTSTAGE.TITLE;
                            stg.transferdbdtogame(0, 0);
                            stg.snd.bgmplay();

                            stg.snd.se_decide = stg.snd.soundBank.GetCue("se_decide");
                            stg.snd.se_decide.Play();

                            stg.multithread = false;

                            if (Guide.IsTrialMode == false)
                            {
                                stg.saveflag = true;
                            }
                        }
                    }
                }
            }

            // On game over, gameoverfinishcnt is held at 0 for the first 9 frames. Then it is set
            // by game type: 60 at frame 300 for arcade, and 30 at frame 10 for endless.
            if (stg.gamemode == stg.GAMEMODE.GAMEOVER)
            {
                stg.gamemodecnt++;
                changecnt++;

                if (stg.gamemodecnt < 10)
                {
                    gameoverfinishcnt = 0;
                }

                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    if (stg.gamemodecnt == 300)
                    {
                        gameoverfinishcnt = 60;
                    }
                }
                if (stg.gametype == stg.GAMETYPE.ENDLESS)
                {
                    if (stg.gamemodecnt == 10)
                    {
                        gameoverfinishcnt = 30;
                    }
                }

                // The move to ranking happens only on a frame where gameoverfinishcnt equals 30.
                // Arcade uses rankinchecklist() on console and rankincheckpc() on PC, and other
                // types use rankinchecklist_end(). These checks run before stg.initialize() in
                // this sequence.
                if (gameoverfinishcnt == 30)
                {
                    stg.gamemode = stg.GAMEMODE.RANKING;
                    stg.currentstagerot = stg.ROTSTAGE.TITLE;
                    stg.gamemodecnt = 0;
                    stg.gamecnt = 0;
                    changecnt = 0;
                    stg.camerarotation = 0;
                    stg.transferdbdtogame(0, 0);
                    stg.func.tonecurveupdate();
                    
                    if (stg.gametype == stg.GAMETYPE.ARCADE)
                    {
                        if (stg.PC == false)
                        {
                            stg.func.rankinchecklist();
                        }
                        if (stg.PC == true)
                        {
                            stg.func.rankincheckpc();
                        }
                    }
                    if (stg.gametype != stg.GAMETYPE.ARCADE)
                    {
                        stg.func.rankinchecklist_end();
                    }

                    if (stg.PC == false && Guide.IsTrialMode == false)
                    {
                        stg.saveflag = true;
                    }

                    stg.initialize();

                    // Ranking state is reset as when entering from the title, except that endless
                    // runs open on rankingmode 1. The RANKING block later in this method then runs
                    // in the same frame, taking stg.gamemodecnt from 0 to 1.
                    rankingredrawflag = 2;
                    rankingtype = 0;
                    rankingmode = 0;
                    rankpos = rankposdefault;

                    if (stg.gametype == stg.GAMETYPE.ENDLESS)
                    {
                        rankingmode = 1;
                    }

                    friendfilter = false;

                    // multithread is switched off on leaving play, as on the pause-to-title path.
                    stg.multithread = false;

                    stg.func.rankingtochar();
                }
            }

            // On the ranking screen all input handling below is skipped while stg.networkflag is
            // set.
            if (stg.gamemode == stg.GAMEMODE.RANKING)
            {
                stg.gamemodecnt++;
                changecnt++;

                if (stg.networkflag == false)
                {
                    //LBとRBを押しながら両スティックを押し込み、BACKを100フレーム押し続けるとサーバモードを切り替える

                    if (stg.pad.LB > 0 && stg.pad.RB > 0)
                    {
                        // The stick-press states come straight from stg.gamePadState. stg.pad.BACK
                        // must equal exactly 100, so the server mode toggle happens once per hold,
                        // on the 100th frame, and again only after BACK is released and held anew.
                        if (stg.gamePadState.Buttons.RightStick == ButtonState.Pressed)
                        {
                            if (stg.gamePadState.Buttons.LeftStick == ButtonState.Pressed)
                            {
                                if (stg.pad.BACK == 100)
                                {
                                    stg.servermode = !stg.servermode;
                                }
                            }
                        }
                    }


                    // Leaving needs more than 30 frames instead of 10. Besides the usual title
                    // return and save request, which trial mode skips, it clears servermode and
                    // sets both local rank-in positions to 10000.
                    if (Guide.IsVisible == false && stg.gamemodecnt > 30)
                    {
                        if (stg.pad.B == 1)
                        {
                            stg.gamemode = stg.GAMEMODE.TITLE;
                            stg.gamemodecnt = 100;
                            changecnt = 0;

                            stg.snd.se_cancel = stg.snd.soundBank.GetCue("se_cancel");
                            stg.snd.se_cancel.Play();

                            stg.multithread = false;

                            //トライアルは記録できない
                            if (Guide.IsTrialMode == false)
                            {
                                stg.saveflag = true;
                            }

                            stg.servermode = false;
                            stg.rankinpositionshortlocal = 10000;
                            stg.rankinpositioninfinitelocal = 10000;
                        }
                    }

                    #region 界王拳関係

                    // Y on console, outside trial mode and while stg.networkflag is clear, sets
                    // that flag and calls stg.network.init(). In server mode the same start
                    // happens automatically when stg.servercnt equals 1. In trial mode Y shows the
                    // 180-frame trial message instead.
                    if (Guide.IsVisible == false && stg.PC == false && stg.gamemodecnt > 30)
                    {
                        if (stg.pad.Y == 1 && stg.networkflag == false && Guide.IsTrialMode == false)
                        {
                            stg.networkflag = !stg.networkflag;
                            stg.network.init();
                        }

                        if (stg.servermode == true)
                        {
                            if (stg.servercnt == 1 && stg.networkflag == false && Guide.IsTrialMode == false)
                            {
                                stg.networkflag = !stg.networkflag;
                                stg.network.init();
                            }
                        }

                        //トライアルモード
                        if (stg.pad.Y == 1 && stg.networkflag == false)
                        {
                            if (Guide.IsTrialMode == true)
                            {
                                trialmodemessagecnt = 180;
                            }
                        }
                    }

                    #endregion

                    #region ランキングモード時の操作方法

                    if (Guide.IsVisible == false && stg.PC==false)
                    {

                        // Ranking navigation uses fresh presses (== 1), not repeat pulses. RIGHT
                        // on type 0 arms the horizontal slide at +20, and LEFT on type 1 arms it
                        // at -20. The type flips only in the second half of the slide, so a press
                        // during the first half restarts it.
                        if (stg.pad.RIGHT == 1 && rankingtype == 0)
                        {
                            rankingchangecntx = 20;
                            changecnt = 0;
                        }

                        if (stg.pad.LEFT == 1 && rankingtype == 1)
                        {
                            rankingchangecntx = -20;
                            changecnt = 0;
                        }

                        // DOWN on mode 0 arms the vertical slide at -18, and UP on mode 1 arms it
                        // at +18. Both clear the friend filter and friend search. X on type 1
                        // toggles the friend filter, resets the scroll and requests a full redraw.
                        if (stg.pad.DOWN == 1 && rankingmode == 0)
                        {
                            friendfilter = false;
                            friendsearch = false;
                            rankingchangecnty = -18;
                            changecnt = 0;
                        }

                        if (stg.pad.UP == 1 && rankingmode == 1)
                        {
                            friendfilter = false;
                            friendsearch = false;
                            rankingchangecnty = 18;
                            changecnt = 0;
                        }
                        //Friendフィルター
                        if (stg.pad.X == 1 && rankingtype == 1)
                        {
                            friendfilter = !friendfilter;

                            rankpos = rankposdefault;

                            rankingredrawflag = 2;
                        }
                    }

                    //右スティックでランキングスクロール↑
                    if (Guide.IsVisible == false)
                    {

                        // The right stick scrolls rankpos by Y * 50 per frame, plus 500 more at
                        // full deflection (Y exactly ±1), so 550 at the edge. Only when the stick
                        // is centred do the triggers apply, LT one way and RT the other, with the
                        // same 50 + 500 rule at a full pull.
                        if (stg.pad.Rstick.Y != 0)
                        {
                            rankpos += stg.pad.Rstick.Y * 50;

                            if (stg.pad.Rstick.Y == 1 || stg.pad.Rstick.Y == -1)
                            {
                                rankpos += stg.pad.Rstick.Y * (500);
                            }
                        }
                        else
                        {
                            rankpos += stg.pad.LTf * 50;

                            if (stg.pad.LTf == 1)
                            {
                                rankpos += stg.pad.LTf * (500);
                            }

                            rankpos -= stg.pad.RTf * 50;

                            if (stg.pad.RTf == 1)
                            {
                                rankpos -= stg.pad.RTf * (500);
                            }
                        }
                    }

                    // On PC the left stick adds a slower scroll of 10 per unit, and this runs
                    // without the Guide check.
                    if (stg.PC == true)
                    {
                        rankpos += stg.pad.Lstick.Y * 10;
                    }

                    //一番最初の位置より上にいけない
                    if (rankpos > rankposdefault)
                    {
                        // The clamp runs every frame after all scroll input. rankpos is then at
                        // most rankposdefault, and at least 350 for type 0 or -68950 for type 1.
                        // Under the row formula used below, (i - 13) * -70, the bound -68950
                        // corresponds to row 998.
                        rankpos = rankposdefault;
                    }

                    //ローカルランキングの最下位に行くと、時間がかかる+かくかくする为
                    if (rankingtype == 0)
                    {
                        if (rankpos < 350)
                        {
                            rankpos = 350;
                        }
                    }
                    if (rankingtype == 1)
                    {
                        if (rankpos < -68950)
                        {
                            rankpos = -68950;
                        }
                    }

                    //自分を表す文字列を検索して、その数字を発見する

                    if (Guide.IsVisible == false)
                    {
                        
                        // A jumps to the player's own entry: the first of up to 1000 names for the
                        // current mode that equals the signed-in gamertag. Row i gives rankpos =
                        // (i - 13) * -70, so row 20 gives -490, and setting i to 1000 ends the
                        // loop at the first match. This runs after the clamp, so row 999 (-69020)
                        // is pulled back only on the next frame. The redraw is requested even when
                        // no name matches.
                        if (stg.pad.A == 1)
                        {
                            if (stg.gamer != null && rankingtype == 1 && stg.PC==false)
                            {
                                for (int i = 0; i < 1000; i++)
                                {
                                    if (rankingmode == 0)
                                    {
                                        if (stg.saveData.globalscorename[i] == stg.gamer.Gamertag)
                                        {
                                            rankpos = ((i) - 13) * -70;
                                            i = 1000;
                                        }
                                    }
                                    if (rankingmode == 1)
                                    {
                                        if (stg.saveData.globalscorename_end[i] == stg.gamer.Gamertag)
                                        {
                                            rankpos = ((i) - 13) * -70;
                                            i = 1000;
                                        }
                                    }
                                }
                                //とりあえず全体表示を消す
                                rankingredrawflag = 2;
                            }
                        }
                        
                    }

                    #endregion

                }
            }

            #endregion

            #region プレイ実績の更新

            // The jisseki update runs in every mode except the logo and the storage wait, so it
            // continues during play, pause and menus.
            if (stg.gamemode != stg.GAMEMODE.PRETITLE)
            {
                if (stg.gamemode != stg.GAMEMODE.DEVLOGO)
                {
                    stg.jisseki.update();
                }
            }

            #endregion

        }
    }
}
