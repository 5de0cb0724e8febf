/*
 * Turns each update call's gamepad and keyboard state into the shared input counters on the static
 * stg class, then runs the handler for the current game mode. update is the single entry point: it
 * rebuilds padbutton from the raw buttons, counts how many calls in a row each pad input and each
 * action (shot, laser, overdrive, revolve, start) has been held, and folds the left stick and
 * arrow keys into the direction counters. It then calls one menu, pause, gameplay or debug
 * routine. Those handlers mostly test a counter == 1 for a fresh press and write cursors, gauges,
 * camera and sound state back onto stg. Edge-triggered debug keys compare against
 * stg.prevkeyboardState and stg.prevgamePadState, which this class only reads.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace _3DSTG
{
    public class KeyManager
    {
        bool stick2pad;
        /// <summary>
        /// One slot per pad input, indexed by the numbers held in stg.saveData's button bindings: 0
        /// Y, 1 B, 2 A, 3 X, 4 left trigger, 5 right trigger, 6 LB, 7 RB, 8 Back, 9 Start. A held
        /// input writes 128, and the action checks treat anything above 64 as pressed. Slots 10 to
        /// 23 are never written here.
        /// </summary>
        public byte[] padbutton;

        /// <summary>
        /// Starts with every slot released; update clears the slots again at the top of each call.
        /// </summary>
        public KeyManager()
        {
            padbutton = new byte[24];

            for(int i=0;i< 24; i++)
            {
                padbutton[i] = 0;
            }
        }

        #region パッド更新

        /// <summary>
        /// Meant to run once per frame: every hold counter grows by one per call, so the == 1 and
        /// == 2 tests elsewhere mean the first or second frame of a press. The slots are cleared
        /// first so that an input released since the last call no longer passes the 64 threshold.
        /// </summary>
        public  void update(GamePadState gamePadState, KeyboardState keyboardState)
        {
            for (int i = 0; i < 24; i++)
            {
                padbutton[i] = 0;
            }


            // While A is held its counter goes 1, 2, 3 and so on, one step per call. Releasing
            // sets it back to 0, so a one-frame tap reads 1 exactly once.
            if (gamePadState.Buttons.A == ButtonState.Pressed || padbutton[2] > 64)
            {
                stg.pad.A++;
                // 64 * 2 = 128, which is above the 64 threshold used by every binding test below.
                padbutton[2] = 64 * 2;
            }
            else
            {
                stg.pad.A = 0;
            }
            if (gamePadState.Buttons.B == ButtonState.Pressed || padbutton[1] > 64)
            {
                stg.pad.B++;
                padbutton[1] = 64 * 2;
            }
            else
            {
                stg.pad.B = 0;
            }

            if (gamePadState.Buttons.X == ButtonState.Pressed || padbutton[3] > 64)
            {
                stg.pad.X++;
                padbutton[3] = 64 * 2;
            }
            else
            {
                stg.pad.X = 0;
            }

            if (gamePadState.Buttons.Y == ButtonState.Pressed || padbutton[0] > 64)
            {
                stg.pad.Y++;
                padbutton[0] = 64 * 2;
            }
            else
            {
                stg.pad.Y = 0;
            }

            if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed || padbutton[6] > 64)
            {
                stg.pad.LB++;
                padbutton[6] = 64 * 2;
            }
            else
            {
                stg.pad.LB = 0;
            }
            if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed || padbutton[7] > 64)
            {
                stg.pad.RB++;
                padbutton[7] = 64 * 2;
            }
            else
            {
                stg.pad.RB = 0;
            }

            // Arrow keys share the D-pad counters. On release the counter is only zeroed once the
            // stick stored by the previous call is no longer past 0.5 in that direction, so a
            // stick hold keeps counting in the stick block below instead of restarting at 1.
            if (gamePadState.DPad.Up == ButtonState.Pressed || keyboardState.IsKeyDown(Keys.Up))
            {
                stg.pad.UP++;
            }
            else
                if (stg.pad.Lstick.Y < 0.5f)
                {
                    stg.pad.UP = 0;
                }
            if (gamePadState.DPad.Down == ButtonState.Pressed || keyboardState.IsKeyDown(Keys.Down))
            {
                stg.pad.DOWN++;
            }
            else
                if (stg.pad.Lstick.Y > -0.5f)
                {
                    stg.pad.DOWN = 0;
                }
            if (gamePadState.DPad.Right == ButtonState.Pressed || keyboardState.IsKeyDown(Keys.Right))
            {
                stg.pad.RIGHT++;
            }
            else
                if (stg.pad.Lstick.X < 0.5f)
                {
                    stg.pad.RIGHT = 0;
                }
            if (gamePadState.DPad.Left == ButtonState.Pressed || keyboardState.IsKeyDown(Keys.Left))
            {
                stg.pad.LEFT++;
            }
            else
                if (stg.pad.Lstick.X > -0.5f)
                {
                    stg.pad.LEFT = 0;
                }


            if (gamePadState.Buttons.Back == ButtonState.Pressed || padbutton[8] > 64)
            {
                stg.pad.BACK++;
                padbutton[8] = 64 * 2;
            }
            else
            {
                stg.pad.BACK = 0;
            }
            if (gamePadState.Buttons.Start == ButtonState.Pressed || padbutton[9] > 64)
            {
                stg.pad.START++;
                padbutton[9] = 64 * 2;
            }
            else
            {
                stg.pad.START = 0;
            }

            //トリガー入力


            if (stg.pad.LTf > 0)
            {
                // LTf still holds the previous call's trigger depth here, because it is refreshed
                // only below, so LT starts counting one call after the trigger is first pulled.
                stg.pad.LT++;
            }
            else
            {
                stg.pad.LT = 0;
            }
            if (stg.pad.RTf > 0)
            {
                stg.pad.RT++;
            }
            else
            {
                stg.pad.RT = 0;
            }

            // Raw trigger depth from 0 to 1. The revolve mapping below uses it as an analog speed.
            stg.pad.LTf = gamePadState.Triggers.Left;
            stg.pad.RTf = gamePadState.Triggers.Right;

            // The raw stick is stored first; the arrow-key overrides further down then replace its
            // axes, and the next call's direction release checks read this final value.
            stg.pad.Lstick = gamePadState.ThumbSticks.Left;
            stg.pad.Rstick = gamePadState.ThumbSticks.Right;

            //トリガー入力してなかったら、キーを押している間ずっと



            if (stg.pad.LTf == 0 && keyboardState.IsKeyDown(Keys.A))
            {
                stg.REVOLVEL_BUTTON = 1;
            }
            if (stg.pad.RTf == 0 && keyboardState.IsKeyDown(Keys.S))
            {
                stg.REVOLVER_BUTTON = 1;
            }

            //パッドの入力
            if (stg.pad.LTf > 0 || padbutton[4] > 64)
            {
                // Triggers count as digital buttons for bindings: any pull, however light, marks
                // slot 4 (or 5 for the right trigger) as held.
                padbutton[4] = 64 * 2;
            }
            if (stg.pad.RTf > 0 || padbutton[5] > 64)
            {
                padbutton[5] = 64 * 2;

            }

            //ボタンの項目に分別
            //ショット
            if (padbutton[stg.saveData.SHOTBUTTON] > 64 || keyboardState.IsKeyDown(Keys.Z))
            {
                // The binding number from saveData picks the slot. For example, with SHOTBUTTON =
                // 2, holding A sets padbutton[2] to 128, which passes > 64, so SHOT_BUTTON rises
                // each call. Z fires whatever the binding is.
                stg.SHOT_BUTTON++;
            }
            else
            {
                stg.SHOT_BUTTON = 0;
            }
            //レーザー
            if (padbutton[stg.saveData.LASERBUTTON] > 64 || keyboardState.IsKeyDown(Keys.X))
            {
                // Keyboard X and C are fixed to laser and overdrive, next to whatever pad slot is
                // bound.
                stg.LASER_BUTTON++;
            }
            else
            {
                stg.LASER_BUTTON = 0;
            }
            //ボム
            if (padbutton[stg.saveData.OVERDRIVEBUTTON] > 64 || keyboardState.IsKeyDown(Keys.C))
            {
                stg.OVERDRIVE_BUTTON++;
            }
            else
            {
                stg.OVERDRIVE_BUTTON = 0;
            }
            //左リボルバー
            if (keyboardState.IsKeyDown(Keys.A))
            {
                // Keyboard A takes priority and gives full speed 1. Otherwise the bound slot
                // decides, and a released binding gives 0.
                stg.REVOLVEL_BUTTON = 1;
            }
            else
                if (padbutton[stg.saveData.REVOLVELBUTTON] > 64)
                {
                    // Whenever the left trigger is pulled, its depth replaces the 1, even when the
                    // binding is a face button. For example, LTf 0.4 gives REVOLVEL_BUTTON 0.4,
                    // which update_ingame turns into 1.2 of camerarotation per call.
                    if (stg.pad.LTf > 0)
                    {
                        stg.REVOLVEL_BUTTON = stg.pad.LTf;
                    }
                    else
                    {
                        stg.REVOLVEL_BUTTON = 1;
                    }
                }
                else
                {
                    stg.REVOLVEL_BUTTON = 0;
                }
            //右リボルバー
            if (keyboardState.IsKeyDown(Keys.S))
            {
                // Mirror of the left revolve, using key S, the right trigger and REVOLVERBUTTON.
                stg.REVOLVER_BUTTON = 1;
            }
            else
                if (padbutton[stg.saveData.REVOLVERBUTTON] > 64)
                {
                    if (stg.pad.RTf > 0)
                    {
                        stg.REVOLVER_BUTTON = stg.pad.RTf;
                    }
                    else
                    {
                        stg.REVOLVER_BUTTON = 1;
                    }
                }
                else
                {
                    stg.REVOLVER_BUTTON = 0;
                }

            //スタートボタン
            if (padbutton[stg.saveData.STARTBUTTON] > 64 || keyboardState.IsKeyDown(Keys.Enter))
            {
                stg.START_BUTTON++;
            }
            else
            {
                stg.START_BUTTON = 0;
            }


            //スティックでの入力
            if (!stg.debugpause)//デバッグ中は無視
            {
                // Skipped while debugpause is set. Each stick axis past 0.5 adds one to the
                // matching direction counter.
                if (stg.pad.Lstick.X > 0.5f)
                {
                    stg.pad.RIGHT++;
                    stick2pad = true;
                }
                if (stg.pad.Lstick.X < -0.5f)
                {
                    stg.pad.LEFT++;
                    stick2pad = true;
                }
                if (stg.pad.Lstick.Y > 0.5f)
                {
                    stg.pad.UP++;
                    stick2pad = true;
                }
                if (stg.pad.Lstick.Y < -0.5f)
                {
                    stg.pad.DOWN++;
                    stick2pad = true;
                }
            }

            // Arrow keys force the stored stick to full deflection after the stick block has
            // already run, so they add no second count this call. Code reading stg.pad.Lstick sees
            // a fully tilted stick. After the key is released, the next call's release check still
            // sees that value, so the direction counter keeps its value for one more call before
            // it drops to 0.
            if (keyboardState.IsKeyDown(Keys.Up))
            {
                stg.pad.Lstick.Y = 1;
            }
            if (keyboardState.IsKeyDown(Keys.Down))
            {
                stg.pad.Lstick.Y = -1;
            }
            if (keyboardState.IsKeyDown(Keys.Left))
            {
                stg.pad.Lstick.X = -1;
            }
            if (keyboardState.IsKeyDown(Keys.Right))
            {
                stg.pad.Lstick.X = 1;
            }




            // Exactly one menu handler runs per call. In OPTION the sub-screen flags are checked
            // in the order gameconfig, keyconfig, screenadjust, and update_option2 runs only when
            // none of them is set.
            if (stg.gamemode != stg.GAMEMODE.INGAME)
            {
                if (stg.gamemode == stg.GAMEMODE.PRETITLE)
                {
                    update_titlepre(gamePadState, keyboardState);
                }
                if (stg.gamemode == stg.GAMEMODE.TITLE)
                {
                    update_menu(gamePadState, keyboardState);
                }
                if (stg.gamemode == stg.GAMEMODE.OPTION)
                {
                    if (stg.userinterface.gameconfigflag)
                    {
                        update_option(gamePadState, keyboardState);
                    }
                    else
                        if (stg.userinterface.keyconfigflag)
                        {
                            update_keyconfig(gamePadState, keyboardState);
                        }
                        else
                            if (stg.userinterface.screenadjustflag)
                            {
                                update_screenadjust(gamePadState, keyboardState);
                            }
                            else
                            {
                                update_option2(gamePadState, keyboardState);
                            }
                }
                if (stg.gamemode == stg.GAMEMODE.GALLERY)
                {
                    // soundroom switches the gallery to the sound test handler.
                    if (stg.userinterface.soundroom)
                    {
                        update_sound(gamePadState, keyboardState);
                    }
                    else
                    {
                        update_gallery(gamePadState, keyboardState);
                    }
                }
                
            }
            // The pause block comes before the gameplay block, so a pause raised inside
            // update_ingame is first handled by update_pausemenu on the next call. While
            // stagechangeflag is set, neither block runs.
            if (stg.gamemode == stg.GAMEMODE.INGAME && !stg.stagechangeflag)
            {
                if (stg.PAUSE)
                {
                    update_pausemenu(gamePadState, keyboardState);
                }
            }
            if (stg.gamemode == stg.GAMEMODE.INGAME && !stg.stagechangeflag)
            {
                if (!stg.PAUSE)
                {
                    // update_debug runs first, so a debugpause toggle from Back already applies to
                    // this call's shot and revolve checks in update_ingame.
                    if (stg.DEBUGMODE)
                    {
                        update_debug(gamePadState, keyboardState);
                    }
                    update_ingame(gamePadState, keyboardState);
                }
            }

            // Runs in every game mode, menus included.
            if (stg.DEBUGMODE)//左ハイフン右プラス
            {
                debugnumber(keyboardState);
            }

        }

        #endregion


        #region スタート入力待ち


        /// <summary>
        /// On console each of the four pads is polled, and the first one holding Start or A becomes
        /// controllingPlayer and sets check_signin; gamemode is not changed on this path. On PC the
        /// shared counters are tested instead. That test does not depend on padIndex, so the first
        /// pass of the loop already decides the outcome.
        /// </summary>
        public void update_titlepre(GamePadState gamePadState, KeyboardState keyboardState)
        {
            for (PlayerIndex padIndex = PlayerIndex.One; padIndex <= PlayerIndex.Four; padIndex++)
            {



                if (!stg.PC)
                {
                    // GetState is read fresh for each index instead of using the gamePadState
                    // argument, so any of the four pads can take control.
                    if (GamePad.GetState(padIndex).Buttons.Start == ButtonState.Pressed || (GamePad.GetState(padIndex).Buttons.A == ButtonState.Pressed))
                    {
                        //選択されたコントローラに
                        stg.controllingPlayer = padIndex;

                        //サインインチェック
                        stg.check_signin = true;
                        return;

                    }
                }
                if(stg.PC)
                {
                    // == 2 passes on the second call in a row with the button held, and only once
                    // per hold because the counter keeps rising. These counters are fed only by
                    // the gamepad state given to update, so keyboard keys do not pass this test.
                    if (stg.pad.START == 2 || (stg.pad.A == 2))
                    {
                        if (stg.PC)
                        {
                            stg.gamemode = stg.GAMEMODE.TITLE;
                        }

                        //サインインチェック
                        stg.check_signin = true;

                        //サインイン画面が何回連続で出てきたのか
                         //PCならリセット
                        if (stg.PC)
                        {
                            // The count of sign-in screens shown in a row is cleared only on PC.
                            stg.userinterface.changecnt = 0;
                        }
                        //効果音
                        stg.snd.se_pause = stg.snd.soundBank.GetCue("se_pause");
                        stg.snd.se_pause.Play();
                        return;


                    }
                }

            }

        }





        #endregion

        #region タイトル
        /// <summary>
        /// Moves the title cursor on fresh presses of userinterface.DOWN and UP. Input is ignored
        /// while the system guide is open or scenechangecnt is not 0.
        /// </summary>
        public void update_menu(GamePadState gamePadState, KeyboardState keyboardState)
        {
            if (!Guide.IsVisible && stg.userinterface.scenechangecnt == 0)//画面が切り替わるときは無視
            {

                if (stg.userinterface.DOWN == 1)
                {

                    stg.userinterface.cursor++;
                    // With playstatus set, the cursor still moves but no sound plays.
                    if(!stg.userinterface.playstatus)
                    {
                        stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                        stg.snd.se_movecursor.Play();
                    }
                   
                }
                if (stg.userinterface.UP == 1)
                {

                    stg.userinterface.cursor--;
                    if (!stg.userinterface.playstatus)
                    {

                        //効果音
                        stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                        stg.snd.se_movecursor.Play();
                    }
                }
                if (stg.userinterface.cursor == UserInterface.MENU.MAX)
                {
                    stg.userinterface.cursor = UserInterface.MENU.GAMESTART;
                }
                // The enum is cast to int because stepping back from value 0 leaves -1, which has
                // no named member; it wraps to EXIT. Reaching MAX wraps to GAMESTART in the same
                // way.
                if ((int)stg.userinterface.cursor < 0)
                {
                    stg.userinterface.cursor = UserInterface.MENU.EXIT;
                }
            }

            //以下デモ

            //デモの時は、デモライセンスの購入

                    //遷移の必要はなし（アプリ的に）

            if (Guide.IsTrialMode)
            {
                // In trial mode a fresh X press leads to the purchase screen. A gamer signed in to
                // Live gets the marketplace for controllingPlayer, a gamer without Live gets a
                // warning box, and with no gamer the sign-in panel opens with one pane, not
                // limited to online profiles. This block is outside the scene change guard above.
                if (stg.pad.X == 1)
                {
                    if (stg.gamer != null)
                    {
                        if (stg.gamer.IsSignedInToLive)
                        {
                            if (!Guide.IsVisible)
                            {
                                Guide.ShowMarketplace( stg.controllingPlayer);
                            }
                        }
                        else  
                        {
                            Guide.BeginShowMessageBox("Warning", "This profile does not subscribe to XboxLIVE.", new string[]{"OK"}, 0, MessageBoxIcon.Warning, null, null);
                        }
                    }
                    else
                    {
                        if (!Guide.IsVisible)
                        {
                        Guide.ShowSignIn( 1, false );
                        }
                    }
                    
                }
            }
           
        }


        #endregion

        #region オプション


        /// <summary>
        /// Same fresh-press and wrap pattern as the title menu, over OPTIONMENU from LANGUAGE to
        /// EXIT. Every move plays the cursor sound, and no guide or scene change check applies.
        /// </summary>
        public void update_option(GamePadState gamePadState, KeyboardState keyboardState)
     {


            if (stg.userinterface.DOWN == 1)
            {

                stg.userinterface.optioncursor++;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            if (stg.userinterface.UP == 1)
            {

                stg.userinterface.optioncursor--;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            if (stg.userinterface.optioncursor == UserInterface.OPTIONMENU.MAX)
            {
                stg.userinterface.optioncursor = UserInterface.OPTIONMENU.LANGUAGE;


            }
            if ((int)stg.userinterface.optioncursor < 0)
            {
                stg.userinterface.optioncursor = UserInterface.OPTIONMENU.EXIT;

            }
        }

        #endregion

        #region オプション２

        /// <summary>
        /// Same pattern over OPTIONMENU2: MAX wraps to GAMECONFIG and -1 wraps to EXIT.
        /// </summary>
        public void update_option2(GamePadState gamePadState, KeyboardState keyboardState)
        {


            if (stg.userinterface.DOWN == 1)
            {

                stg.userinterface.option2cursor++;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            if (stg.userinterface.UP == 1)
            {

                stg.userinterface.option2cursor--;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            if (stg.userinterface.option2cursor == UserInterface.OPTIONMENU2.MAX)
            {
                stg.userinterface.option2cursor = UserInterface.OPTIONMENU2.GAMECONFIG;


            }
            if ((int)stg.userinterface.option2cursor < 0)
            {
                stg.userinterface.option2cursor = UserInterface.OPTIONMENU2.EXIT;

            }
        }

        #endregion

        #region オプション２

        /// <summary>
        /// Same pattern over KEYCONFIGMENU: MAX wraps to SHOT and -1 wraps to EXIT.
        /// </summary>
        public void update_keyconfig(GamePadState gamePadState, KeyboardState keyboardState)
        {


            if (stg.userinterface.DOWN == 1)
            {

                stg.userinterface.keyconfigcursor++;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            if (stg.userinterface.UP == 1)
            {

                stg.userinterface.keyconfigcursor--;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            if (stg.userinterface.keyconfigcursor == UserInterface.KEYCONFIGMENU.MAX)
            {
                stg.userinterface.keyconfigcursor = UserInterface.KEYCONFIGMENU.SHOT;


            }
            if ((int)stg.userinterface.keyconfigcursor < 0)
            {
                stg.userinterface.keyconfigcursor = UserInterface.KEYCONFIGMENU.EXIT;

            }
        }

        #endregion

        #region スクリーン調整


        /// <summary>
        /// Reads no input; the screen adjust sub-screen gets nothing from this class.
        /// </summary>
        public void update_screenadjust(GamePadState gamePadState, KeyboardState keyboardState)
        {
        }

        #endregion

        #region ギャラリー
        /// <summary>
        /// The cursor moves only while neither playstatus nor jisseki is set. It wraps from MAX to
        /// PLAYSTATUS and from -1 to EXIT.
        /// </summary>
        public void update_gallery(GamePadState gamePadState, KeyboardState keyboardState)
        {
            if (!(stg.userinterface.playstatus || stg.userinterface.jisseki))
            {
                if (stg.userinterface.DOWN == 1)
                {

                    stg.userinterface.gallerycursor++;
                    //効果音
                    stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                    stg.snd.se_movecursor.Play();
                }
                if (stg.userinterface.UP == 1)
                {

                    stg.userinterface.gallerycursor--;
                    //効果音
                    stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                    stg.snd.se_movecursor.Play();
                }
                if (stg.userinterface.gallerycursor == UserInterface.GALLERYMENU.MAX)
                {
                    stg.userinterface.gallerycursor = UserInterface.GALLERYMENU.PLAYSTATUS;

                }
                if ((int)stg.userinterface.gallerycursor < 0)
                {
                    stg.userinterface.gallerycursor = UserInterface.GALLERYMENU.EXIT;

                }
            }
        }
        #endregion
        #region サウンド



        /// <summary>
        /// Up and Down choose the row, and Left and Right step soundtestnum, both on fresh presses.
        /// The two are checked independently, so pressing both at once moves both and plays the
        /// cursor sound twice.
        /// </summary>
        public void update_sound(GamePadState gamePadState, KeyboardState keyboardState)
        {


            if (stg.userinterface.DOWN == 1)
            {

                stg.userinterface.soundcursor++;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();


            }
            if (stg.userinterface.UP == 1)
            {

                stg.userinterface.soundcursor--;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();

            }
            if (stg.userinterface.soundcursor == UserInterface.SOUNDMENU.MAX)
            {
                stg.userinterface.soundcursor = UserInterface.SOUNDMENU.SOUND;
            }
            if ((int)stg.userinterface.soundcursor < 0)
            {
                stg.userinterface.soundcursor = UserInterface.SOUNDMENU.EXIT;

            }


            if (stg.userinterface.LEFT == 1)
            {
                stg.userinterface.soundtestnum--;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            if (stg.userinterface.RIGHT == 1)
            {
                stg.userinterface.soundtestnum++;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            // soundtestnum stays in 0..4: Left from 0 gives -1, which wraps to 4, and Right from 4
            // gives 5, which wraps to 0.
            if (stg.userinterface.soundtestnum < 0)
            {
                stg.userinterface.soundtestnum = 4;

            }
            if (stg.userinterface.soundtestnum > 4)
            {

                stg.userinterface.soundtestnum = 0;
            }
        }


        #endregion

        #region ポーズ
        /// <summary>
        /// Same pattern over PAUSEMENU: MAX wraps to RESUME and -1 wraps to GOTOTITLE.
        /// </summary>
        public void update_pausemenu(GamePadState gamePadState, KeyboardState keyboardState)
        {


            if (stg.userinterface.DOWN == 1)
            {

                stg.userinterface.pausecursor++;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            if (stg.userinterface.UP == 1)
            {

                stg.userinterface.pausecursor--;
                //効果音
                stg.snd.se_movecursor = stg.snd.soundBank.GetCue("se_movecursor");
                stg.snd.se_movecursor.Play();
            }
            if (stg.userinterface.pausecursor == UserInterface.PAUSEMENU.MAX)
            {
                stg.userinterface.pausecursor = UserInterface.PAUSEMENU.RESUME;

            }
            if ((int)stg.userinterface.pausecursor < 0)
            {
                stg.userinterface.pausecursor = UserInterface.PAUSEMENU.GOTOTITLE;

            }
        }
        #endregion



        #region ゲーム

        /// <summary>
        /// Runs for each unpaused gameplay call, in this order: the three pause triggers, then
        /// shot, laser and overdrive, then camera revolve, then the DEBUGMODE keys.
        /// </summary>
        public void update_ingame(GamePadState gamePadState, KeyboardState keyboardState)
        {

            //ポーズ
            if (stg.gsys.pausecnt > 0)
            {
                // pausecnt works as a cooldown. It is decremented before the test, so a value of 1
                // already allows a pause on this call.
                stg.gsys.pausecnt--;
            }
            // START == 2 pauses on the second call with Start held, once per hold. A pause is
            // refused while the boss death count runs and once life has reached 0. Only this path
            // resets pausecursor to RESUME.
            if (stg.pad.START == 2 && stg.gsys.pausecnt <= 0 && stg.gsys.bossdeadcnt == 0 && stg.jiki.life > 0)
            {
                stg.userinterface.pausecursor = UserInterface.PAUSEMENU.RESUME;
                stg.PAUSE = true;
                if (stg.snd.bgm.IsPlaying)
                {
                    stg.snd.bgm.Pause();
                }
                stg.snd.pause();

            }
            //Guide
            if (Guide.IsVisible && stg.gsys.pausecnt <= 0 && !stg.PAUSE && stg.jiki.life > 0)
            {
                stg.PAUSE = true;
                if (stg.snd.bgm.IsPlaying)
                {
                    stg.snd.bgm.Pause();
                }
                stg.snd.pause();
                stg.gsys.pausewithguide = true;

            }
            //コントローラーが外れたら
            if(!gamePadState.IsConnected && !stg.PC && stg.jiki.life > 0)
            {
                stg.PAUSE = true;
                if (stg.snd.bgm.IsPlaying)
                {
                    stg.snd.bgm.Pause();
                }
                stg.snd.pause();
            }



            //ショット
          if (!stg.debugpause && !stg.debugcamera && !Guide.IsVisible && stg.jiki.life>0)
                {
                    // Auto-fire spacing: a shot fires when the hold count modulo rapidmod is 1.
                    // With 3 that is counts 1, 4, 7 and so on, starting on the press itself; with
                    // a shot boost, 2 gives 1, 3, 5. No shot fires while a laser runs. Arcade also
                    // blocks shots during the boss death count, but endless does not.
                    int rapidmod=3;

                    //ショットブーストを持っていたら、1ならなくても動作させる
                    if (stg.gsys.shotboostcnt > 0)
                    {
                        rapidmod = 2;
                    }

                    if (stg.SHOT_BUTTON % rapidmod == 1 && stg.gsys.lasercnt == 0)
                    {
                        if (stg.gametype == stg.GAMETYPE.ARCADE && stg.gsys.bossdeadcnt == 0)
                        {
                            stg.jiki.shot();
                            stg.shotnow = 4;
                            stg.vib_right=0.3f;
                        }
                        if (stg.gametype == stg.GAMETYPE.ENDLESS)
                        {
                            stg.jiki.shot();
                            stg.shotnow = 4;
                            stg.vib_right = 0.3f;
                        }
                    }

                    //レーザーボタン
                    if (stg.LASER_BUTTON == 1 && stg.gsys.gauge_laser >= 5000 && stg.gsys.lasercnt == 0)
                    {
                        // The laser needs a fresh press, a gauge of at least 5000 and no laser
                        // already running. It costs exactly 5000, so a gauge of 12000 allows two
                        // presses, leaving 7000 and then 2000. Game types other than arcade and
                        // endless do nothing here.
                        if (stg.gametype == stg.GAMETYPE.ARCADE && stg.gsys.bossdeadcnt == 0)
                        {
                            stg.gsys.gauge_laser -= 5000;
                            stg.gsys.lasercnt = 25;
                            stg.gsys.lasermultiply = 0;
                            stg.jikim.Animations[1].Reset();
                            stg.jikim.AnimationIndex = 1;
                        }
                        if (stg.gametype == stg.GAMETYPE.ENDLESS)
                        {
                            stg.gsys.gauge_laser -= 5000;
                            stg.gsys.lasercnt = 25;
                            stg.gsys.lasermultiply = 0;
                            stg.jikim.Animations[1].Reset();
                            stg.jikim.AnimationIndex = 1;
                        }

                        // Mist particles only appear when the laser fired, on waves below 51 and
                        // on rotation stages 2 and 4. Six particles are spawned at random angles
                        // around a radius of about 150.
                        if (stg.gsys.wave < 51 && stg.gsys.lasercnt > 0)
                        {
                            // lasercnt was 0 on entry to this block, so a value above 0 here means
                            // a branch above fired the laser on this call.
                            if (stg.currentstagerot == stg.ROTSTAGE.STAGE2 || stg.currentstagerot == stg.ROTSTAGE.STAGE4)
                            {
                                for (int i = 0; i < 6; i++)
                                {
                                    // Each particle starts on a ring of radius 150 with a random
                                    // offset scaled by 50 on X and Z. It moves outward along the
                                    // same angle at 400, with a fixed extra 100 on X plus random
                                    // extras.
                                    double angle = (stg.getrndf() * Math.PI) * 2;

                                    float x = (float)Math.Cos(angle);
                                    float z = (float)Math.Sin(angle);
                                    stg.mistParticles.AddParticle(new Vector3(x * 150 + stg.getrndf() * 50, -200 + stg.getrndf() * 20, z * 150 + stg.getrndf() * 50), new Vector3(x * 400 + 100 + stg.getrndf() * 100, stg.getrndf() * 20, z * 400 + stg.getrndf() * 100));
                                }
                                //レーザー雲をついか
                            }
                        }
                    }


                    //ボムボタン
                    if (stg.OVERDRIVE_BUTTON == 1 && stg.gsys.gauge_bomb >= 10000 && stg.gsys.hypercnt == 0 && stg.gsys.bossdeadcnt == 0)
                    {
                        // Overdrive empties the whole gauge instead of subtracting 10000, so any
                        // surplus is lost. hypercnt grows by 60 per earlier counted use: 180 the
                        // first time, then 240, then 300 in arcade, the only type that raises
                        // maxhyperuseon1play here. Entry requires hypercnt 0, so two overdrives
                        // never overlap.
                        stg.gsys.gauge_bomb = 0;
                        stg.gsys.bombcnt = 60;
                        stg.gsys.hypercnt = 180 + stg.maxhyperuseon1play * 60;
                        stg.jiki.invincible = 30;
                        stg.camera.quakecnt = 60;
                        stg.camera.quakepower = 0.2f;

                        //ブラー
                        stg.camera.blurpower = 1;
                        // The blur centre is the player's screen position divided by the display
                        // size. For example, spos (640, 360) on a 1280 by 720 display gives 0.5
                        // and 0.5.
                        stg.camera.blurx = stg.jiki.spos.X / stg.DISPLAYWIDTH;
                        stg.camera.blury = stg.jiki.spos.Y / stg.DISPLAYHEIGHT;

                        stg.jikim.Animations[2].Reset();
                        stg.jikim.AnimationIndex = 2;


                        //効果音
                        stg.snd.se_bomber = stg.snd.soundBank.GetCue("se_bomber");
                        stg.snd.se_bomber.Play();

                        // Arcade counts uses. Any other game type toggles overdriver instead: one
                        // overdrive turns it on, and the next turns it off and shows bonus message
                        // 9.
                        if (stg.gametype == stg.GAMETYPE.ARCADE)
                        {
                            stg.maxhyperuseon1play++;
                        }
                        else
                        {

                            //ウルトラモードの時はウルトラモードにする
                            if (!stg.gsys.overdriver)
                            {
                                stg.gsys.overdriver = true;

                            }
                            else//回収実績
                            {

                                //実績だけ
                                stg.itm.createbonusmessage(9);
                                stg.gsys.overdriver = false;

                            }

                        }


                }
            }

            //回転
            if (!stg.debugpause && stg.jiki.life>0)
            {
                // Only one revolve direction may be active; holding both counts as neither. The
                // speed is the button value times 3, so a full press moves camerarotation by 3 per
                // call and a half-pulled trigger by 1.5. Left adds to camerarotation and right
                // subtracts from it.
                if(stg.REVOLVEL_BUTTON > 0 && stg.REVOLVER_BUTTON == 0)
                {

                    stg.camerarotation += stg.REVOLVEL_BUTTON * 3;
                    stg.gsys.isrevolving = true;
                    //リボルバー音追加
                    if (!stg.snd.se_revolve.IsPlaying)
                    {
                        //効果音
                        stg.snd.se_revolve = stg.snd.soundBank.GetCue("se_revolve");
                        // se_revolve is read before this method assigns it, so stg.snd.se_revolve
                        // must already hold a cue. A new cue is fetched only after the previous
                        // one stops, so a long hold replays the sound without stacking copies.
                        stg.snd.se_revolve.Play();
                    }
                }
                else
                    if (stg.REVOLVER_BUTTON > 0 && stg.REVOLVEL_BUTTON == 0)
                    {

                        stg.camerarotation -= stg.REVOLVER_BUTTON * 3;
                        stg.gsys.isrevolving = true;
                        //リボルバー音追加
                        if (!stg.snd.se_revolve.IsPlaying)
                        {
                            //効果音
                            stg.snd.se_revolve = stg.snd.soundBank.GetCue("se_revolve");
                            stg.snd.se_revolve.Play();
                        }

                    }
                    else//回っていない状態
                    {
                        // isrevolving is cleared whether or not the sound is still playing.
                        stg.gsys.isrevolving = false;
                        if(stg.snd.se_revolve.IsPlaying)
                        {
                            // The sound is stopped immediately, so it ends on the same call that
                            // releases the button or adds the second one.
                            stg.snd.se_revolve.Stop( AudioStopOptions.Immediate);
                        }
                    }
                
            }





            // These keys act on every call while held, unless they compare against
            // stg.prevkeyboardState, which makes them fire once per press. Some keys overlap:
            // NumPad2, 3, 5 and 6 both nudge a lighting test value and jump stagecnt. S used here
            // also drives the right revolve.
            if (stg.DEBUGMODE)
            {

                //死ぬからだ
                if (keyboardState.IsKeyDown(Keys.O))
                {
                    // Holding O keeps life at 0.
                    stg.jiki.life = 0;
                }


                if (keyboardState.IsKeyDown(Keys.NumPad5))
                {
                    stg.specularptest -= 0.1f;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad6))
                {
                    stg.specularptest += 0.1f;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad2))
                {
                    stg.shininesstest -= 0.1f;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad3))
                {
                    stg.shininesstest += 0.1f;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad0))
                {
                    stg.stagecnt = 0;
                }
                if (keyboardState.IsKeyDown(Keys.G))
                {
                    stg.gsys.bossdeadcnt = 1;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad1))
                {
                    stg.stagecnt = 0;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad2))
                {
                    // The jump points are 72 * 20 = 1440 apart: 1380, 2820, 4260, 5700, 7140 and
                    // 8580. NumPad0 and NumPad1 both return to 0.
                    stg.stagecnt = 20 * 69;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad3))
                {
                    stg.stagecnt = 20 * 141;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad4))
                {
                    stg.stagecnt = 20 * 213;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad5))
                {
                    stg.stagecnt = 20 * 285;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad6))
                {
                    stg.stagecnt = 20 * 357;
                }
                if (keyboardState.IsKeyDown(Keys.NumPad7))
                {
                    stg.stagecnt = 20 * 429;
                }

                // S with minus or plus moves stagecnt and zonecnt together by 10 on every call
                // while held, so ten calls of holding move them by 100.
                if (keyboardState.IsKeyDown(Keys.S))
                {
                if (keyboardState.IsKeyDown(Keys.Subtract))
                {
                    stg.stagecnt -= 10;
                    stg.zonecnt -= 10;
                }
                if (keyboardState.IsKeyDown(Keys.Add))
                {
                    stg.stagecnt += 10;
                    stg.zonecnt += 10;
                }
                }



                if (keyboardState.IsKeyDown(Keys.R))
                {
                    if (keyboardState.IsKeyDown(Keys.Subtract))
                    {
                        // rankcount changes by 100 on every call while held, with no bound here.
                        stg.gsys.rankcount -= 100;
                    }
                    if (keyboardState.IsKeyDown(Keys.Add))
                    {
                        stg.gsys.rankcount += 100;
                    }
                }


                //最前面表示の効果を切る・オンに切替え
                if (keyboardState.IsKeyDown(Keys.M)
                    && stg.prevkeyboardState.IsKeyUp(Keys.M))
                {
                    // Toggles only on the call where M goes down, so holding M does not flicker
                    // the value.
                    stg.materialtest = !stg.materialtest;
                }

                if (keyboardState.IsKeyDown(Keys.D)
                   && stg.prevkeyboardState.IsKeyUp(Keys.D))
                {
                    stg.debuginfo = !stg.debuginfo;
                }

                //画像テスト
                if (keyboardState.IsKeyDown(Keys.F))
                {
                 

                    // Arrow keys still feed stg.pad and the stored stick in update while F is
                    // held.
                    if (keyboardState.IsKeyDown(Keys.Left))
                    {
                        stg.krtest -= 0.1f;
                    }
                    if (keyboardState.IsKeyDown(Keys.Right))
                    {
                        stg.krtest += 0.1f;
                    }
                    if (keyboardState.IsKeyDown(Keys.Up))
                    {
                        stg.powertest += 0.1f;
                    }
                    if (keyboardState.IsKeyDown(Keys.Down))
                    {
                        stg.powertest -= 0.1f;
                    }

                }

                //ずらし

                if (keyboardState.IsKeyDown(Keys.P))
                {
                   

                    if (keyboardState.IsKeyDown(Keys.Left))
                    {
                        stg.specularptest -= 0.1f;
                    }
                    if (keyboardState.IsKeyDown(Keys.Right))
                    {
                        stg.specularptest += 0.1f;
                    }
                    if (keyboardState.IsKeyDown(Keys.Up))
                    {
                        stg.shininesstest += 0.1f;
                    }
                    if (keyboardState.IsKeyDown(Keys.Down))
                    {
                        stg.shininesstest -= 0.1f;
                    }

                }

                //振幅のデバッグ
                if (keyboardState.IsKeyDown(Keys.T))
                {
                    if (keyboardState.IsKeyDown(Keys.Subtract))
                    {
                        stg.debugskyheight -= 2;
                    }
                    if (keyboardState.IsKeyDown(Keys.Add))
                    {
                        stg.debugskyheight += 2;
                    }
                }


                //振幅のデバッグ
                if (keyboardState.IsKeyDown(Keys.Y))
                {
                    if (keyboardState.IsKeyDown(Keys.Subtract))
                    {
                        stg.debugheightscale -= 0.001f;
                    }
                    if (keyboardState.IsKeyDown(Keys.Add))
                    {
                        stg.debugheightscale += 0.001f;
                    }
                }
                
                if (keyboardState.IsKeyDown(Keys.E) && stg.prevkeyboardState.IsKeyUp(Keys.E))
                {
                    // Re-initialises ebm and enm, then spawns one enemy from dbenemyno, dbmoveno
                    // and dbattackno.
                    stg.ebm.initialize();

                    stg.enm.initialize();

                    stg.enm.enemycreate(stg.dbenemyno,stg.dbmoveno,stg.dbattackno);
                }
               

                //背景アルファブレンディングの設定
              
                if (keyboardState.IsKeyDown(Keys.B))
                {
                    if (keyboardState.IsKeyDown(Keys.Left) && stg.prevkeyboardState.IsKeyUp(Keys.Left))
                    {
                        stg.blendnum--; 
                    }
                    if (keyboardState.IsKeyDown(Keys.Right) && stg.prevkeyboardState.IsKeyUp(Keys.Right))
                    {
                        stg.blendnum++;
                    }

                    if (keyboardState.IsKeyDown(Keys.Down) && stg.prevkeyboardState.IsKeyUp(Keys.Down))
                    {
                        stg.blendnum2++;
                    }
                    if (keyboardState.IsKeyDown(Keys.Up) && stg.prevkeyboardState.IsKeyUp(Keys.Up))
                    {
                        stg.blendnum2--;
                    }
                    // blendnum and blendnum2 stay in 0..14: 15 wraps to 0 and -1 wraps to 14.
                    if (stg.blendnum < 0)
                    {
                        stg.blendnum = 14;
                    }
                    if (stg.blendnum > 14)
                    {
                        stg.blendnum = 0;
                    }
                    if (stg.blendnum2 < 0)
                    {
                        stg.blendnum2 = 14;
                    }
                    if (stg.blendnum2 > 14)
                    {
                        stg.blendnum2 = 0;
                    }
                }

                //2Dのブレンディングの設定
                if (keyboardState.IsKeyDown(Keys.N))
                {
                    if (keyboardState.IsKeyDown(Keys.Subtract) && stg.prevkeyboardState.IsKeyUp(Keys.Subtract))
                    {
                        stg.blendfuncnum--;
                    }
                    if (keyboardState.IsKeyDown(Keys.Add) && stg.prevkeyboardState.IsKeyUp(Keys.Add))
                    {
                        stg.blendfuncnum++;
                    }

                    // blendfuncnum stays in 0..4 with the same wrap.
                    if (stg.blendfuncnum < 0)
                    {
                        stg.blendfuncnum = 4;
                    }
                    if (stg.blendfuncnum > 4)
                    {
                        stg.blendfuncnum = 0;
                    }
                }

                //ボーナスメッセージを満遍なく表示
                if (keyboardState.IsKeyDown(Keys.U)&& stg.prevkeyboardState.IsKeyUp(Keys.U))
                {
                    // The message number is getrndf scaled by 10 and truncated to an int.
                    stg.itm.createbonusmessage((int)(stg.getrndf()*10));
                }

                //弾を吸わせる
                if (keyboardState.IsKeyDown(Keys.K))
                {
                    // Holding K keeps reflectforcecnt at 100.
                    stg.gsys.reflectforcecnt = 100;
                }

                if (keyboardState.IsKeyDown(Keys.I))
                {
                    stg.itm.create(new Vector3(700,360,0), stg.func.getitem());
                }

                if (keyboardState.IsKeyDown(Keys.W))
                {
                    if (keyboardState.IsKeyDown(Keys.Left) && stg.prevkeyboardState.IsKeyUp(Keys.Left))
                    {
                        // W with a fresh Left, Right or Up changes wave by -1, +1 or +10, clears
                        // zonecnt and resets the camera. wave is not bounded here.
                        stg.gsys.wave--;
                        stg.zonecnt = 0;
                        //カメラリセット
                        stg.camera.reset();
                    }
                    if (keyboardState.IsKeyDown(Keys.Right) && stg.prevkeyboardState.IsKeyUp(Keys.Right))
                    {
                        stg.gsys.wave++;
                        stg.zonecnt = 0;
                        //カメラリセット
                        stg.camera.reset();
                    }
                    if (keyboardState.IsKeyDown(Keys.Up) && stg.prevkeyboardState.IsKeyUp(Keys.Up))
                    {
                        stg.gsys.wave += 10;
                        stg.zonecnt = 0;
                        //カメラリセット
                        stg.camera.reset();
                    }

                    // While W is held, the wave data for the current stage rotation and wavesector
                    // is copied into the game on every call, not only when the wave changes, and
                    // tonecurvecnt is set to 1 each time.
                    stg.transferdbdtogame((int)stg.currentstagerot, stg.gsys.wavesector);

                    stg.tonecurvecnt = 1;

                }

              

                    //カメラをリセット
                if (keyboardState.IsKeyDown(Keys.W) && keyboardState.IsKeyDown(Keys.Q))
                {
                     //カメラリセット
                     stg.camera.reset();
                }
            }

        }
        #region ナンバー


        /// <summary>
        /// Edge-triggered tuning of debugnumber1 to debugnumber5 while the matching digit key is
        /// held: D1 steps by 10, and D2 to D5 step by 1. With two digit keys held, one plus press
        /// changes both values.
        /// </summary>
        public void debugnumber(KeyboardState keyboardState)
        {

            


            if (keyboardState.IsKeyDown(Keys.D1))
            {
                if (keyboardState.IsKeyDown(Keys.Subtract) && stg.prevkeyboardState.IsKeyUp(Keys.Subtract))
                {
                    stg.debugnumber1 -= 10;
                }
                if (keyboardState.IsKeyDown(Keys.Add) && stg.prevkeyboardState.IsKeyUp(Keys.Add))
                {
                    stg.debugnumber1 += 10;
                }
            }
            if (keyboardState.IsKeyDown(Keys.D2))
            {
                if (keyboardState.IsKeyDown(Keys.Subtract) && stg.prevkeyboardState.IsKeyUp(Keys.Subtract))
                {
                    stg.debugnumber2--;
                }
                if (keyboardState.IsKeyDown(Keys.Add) && stg.prevkeyboardState.IsKeyUp(Keys.Add))
                {
                    stg.debugnumber2++;
                }
            }
            if (keyboardState.IsKeyDown(Keys.D3))
            {
                if (keyboardState.IsKeyDown(Keys.Subtract) && stg.prevkeyboardState.IsKeyUp(Keys.Subtract))
                {
                    stg.debugnumber3--;
                }
                if (keyboardState.IsKeyDown(Keys.Add) && stg.prevkeyboardState.IsKeyUp(Keys.Add))
                {
                    stg.debugnumber3++;
                }
            }
            if (keyboardState.IsKeyDown(Keys.D4))
            {
                if (keyboardState.IsKeyDown(Keys.Subtract) && stg.prevkeyboardState.IsKeyUp(Keys.Subtract))
                {
                    stg.debugnumber4--;
                }
                if (keyboardState.IsKeyDown(Keys.Add) && stg.prevkeyboardState.IsKeyUp(Keys.Add))
                {
                    stg.debugnumber4++;
                }
            }

            if (keyboardState.IsKeyDown(Keys.D5))
            {
                if (keyboardState.IsKeyDown(Keys.Subtract) && stg.prevkeyboardState.IsKeyUp(Keys.Subtract))
                {
                    stg.debugnumber5--;
                }
                if (keyboardState.IsKeyDown(Keys.Add) && stg.prevkeyboardState.IsKeyUp(Keys.Add))
                {
                    stg.debugnumber5++;
                }
            }
        }

        #endregion
        #endregion


        /// <summary>
        /// Debug camera controls driven by the pad hold counters. cammoveratio is the step per
        /// call: 0.5 normally, 5 with the right trigger held, and 50 with both triggers held. With
        /// debugpause off, X with a direction or A, or Y with B, moves lookatpos and camerapos by
        /// the same vector, so the view direction stays the same.
        /// </summary>
        private void key_cameraupdate()
        {

            if (stg.pad.RT > 0)
            {
                stg.camera.cammoveratio = 5;
                if (stg.pad.LT > 0)
                {
                    stg.camera.cammoveratio = 50;
                }
            }
            else
            {
                stg.camera.cammoveratio = 0.5f;
            }

            //パースペクティブ変動
            if (stg.pad.RB > 0  && stg.debugpause)
            {
                if (stg.pad.DOWN > 0)
                {
                    stg.camera.perspectiveratio += 1;
                }
                if (stg.pad.UP > 0)
                {
                    stg.camera.perspectiveratio -= 1;
                }
                if (stg.pad.RIGHT > 0)
                {
                    stg.camera.perspectiveratiobg += 1;
                }
                if (stg.pad.LEFT > 0)
                {
                    stg.camera.perspectiveratiobg -= 1;
                }


                // Both perspective values are clamped to 1..179: 0 or below becomes 1, and 180 or
                // above becomes 179.
                if (stg.camera.perspectiveratio <= 0)
                {
                    stg.camera.perspectiveratio = 1;
                }
                if (stg.camera.perspectiveratio >= 180)
                {
                    stg.camera.perspectiveratio = 180 - 1;
                }

                if (stg.camera.perspectiveratiobg <= 0)
                {
                    stg.camera.perspectiveratiobg = 1;
                }
                if (stg.camera.perspectiveratiobg >= 180)
                {
                    stg.camera.perspectiveratiobg = 180 - 1;
                }
            }

            if (!stg.debugpause)
            {
                //カメラ注視点・位置
                if (stg.pad.X > 0)
                {
                    if (stg.pad.UP > 0)
                    {
                        stg.camera.lookatpos.Y += stg.camera.cammoveratio;
                        stg.camera.camerapos.Y += stg.camera.cammoveratio;
                    }
                    if (stg.pad.DOWN > 0)
                    {
                        stg.camera.lookatpos.Y -= stg.camera.cammoveratio;
                        stg.camera.camerapos.Y -= stg.camera.cammoveratio;
                    }
                    if (stg.pad.LEFT > 0)
                    {
                        stg.camera.lookatpos += stg.camera.sideDirection * stg.camera.cammoveratio;
                        stg.camera.camerapos += stg.camera.sideDirection * stg.camera.cammoveratio;
                    }
                    if (stg.pad.RIGHT > 0)
                    {
                        stg.camera.lookatpos -= stg.camera.sideDirection * stg.camera.cammoveratio;
                        stg.camera.camerapos -= stg.camera.sideDirection * stg.camera.cammoveratio;
                    }
                    if (stg.pad.A > 0)
                    {
                        // A moves against frontDirection, while Y with B below moves along it.
                        stg.camera.lookatpos -= stg.camera.frontDirection * stg.camera.cammoveratio;
                        stg.camera.camerapos -= stg.camera.frontDirection * stg.camera.cammoveratio;
                    }
                }
                if (stg.pad.Y > 0 && stg.pad.B > 0)
                {
                    stg.camera.lookatpos += stg.camera.frontDirection * stg.camera.cammoveratio;
                    stg.camera.camerapos += stg.camera.frontDirection * stg.camera.cammoveratio;
                }
            }
            // Back == 20 toggles debugcamera once, on the twentieth call in a row with Back held.
            // Because update_debug toggles debugpause when the count is 1, a long hold changes
            // both.
            if (stg.pad.BACK == 20)
            {
                stg.debugcamera = !stg.debugcamera;
            }
        }

        //デバッグ関数
        public void update_debug(GamePadState gamePadState, KeyboardState keyboardState)
        {
            // Called only in DEBUGMODE, before update_ingame. The camera keys are handled first on
            // every call.
            key_cameraupdate();//カメラの移動とかなんだかんだ

            if (stg.pad.BACK == 1)
            {
                // A fresh Back press toggles debugpause and reloads the wave data into the game.
                // Arcade always uses sector 0. Other types first point debugmenu at the current
                // stage and sector, so the stick-click copy and paste below act on that sector.
                stg.debugpause = !stg.debugpause;
                stg.debugbgcnt = 0;



                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    stg.transferdbdtogame((int)stg.currentstagerot, 0);//セクションは0扱い
                }
                else
                {
                    stg.debugmenu.cstg = (int)stg.currentstagerot;
                    stg.debugmenu.csect = stg.gsys.wavesector;
                    stg.transferdbdtogame((int)stg.currentstagerot, stg.gsys.wavesector);
                }

            }


            //セクション内のウエーブデータをコピーする
            if (gamePadState.Buttons.LeftStick == ButtonState.Pressed)
            {

                // Edge-triggered through prevgamePadState. A left stick click copies the wave data
                // of the debugmenu stage and sector, and a right stick click pastes it into
                // whichever stage and sector debugmenu holds at that moment.
                if (stg.prevgamePadState.Buttons.LeftStick == ButtonState.Released)
                {
                    stg.copydbd(stg.debugmenu.cstg, stg.debugmenu.csect);
                }

            }
            //セクション内のウエーブデータを貼り付ける
            if (gamePadState.Buttons.RightStick == ButtonState.Pressed)
            {

                if (stg.prevgamePadState.Buttons.RightStick == ButtonState.Released)
                {
                    stg.pastedbd(stg.debugmenu.cstg, stg.debugmenu.csect);
                }

            }
            stg.PlaybackStatus = true;


            //デバッグだから、ジキの位置をコンバボ中でも中央に持ってくる。
            if (stg.pad.LB > 0 && stg.pad.RB > 0)
            {
                // Holding LB and RB snaps the player to the origin on every call.
                stg.jiki.pos = Vector3.Zero;

            }

        }


    }
}
