/*
 * Composes the user-interface layer of each frame on top of the shared main render target. What it
 * draws depends on stg.gamemode: fades, menus, pause and continue prompts, the arcade result
 * screen, button hints, debug text and trophy pop-ups. It reads shared state from stg (mode, frame
 * and mode counters, gsys values) and this component's own counters. Draw also decrements
 * gameoverfinishcnt and each pop-up's life, and it starts sound cues, so fade and pop-up timing
 * assumes one Draw per frame. Up to four sprite batch passes run in fixed order: the main alpha
 * pass, the optional debug pass, the additive pop-up pass and the optional copy to the back
 * buffer.
 */
using System;
using System.Collections.Generic;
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
        /// Builds the overlay in the order of the blocks below, and within one batch each later
        /// draw covers the earlier ones. Full-screen fades are therefore drawn after the pictures
        /// they cover, and button hints come last in the main pass so no fade hides them.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // gamecnt times 10 is taken as degrees, so sin completes one cycle every 36 counts.
            sin = (float)Math.Sin( MathHelper.ToRadians(stg.gamecnt * 10));
            // Everything up to the final block is drawn into stg.mainrendertarget rather than to
            // the screen. The block guarded by drawonbackbuffer at the end copies that target to
            // the back buffer.
            GraphicsDevice.SetRenderTarget(0, stg.mainrendertarget);
            // The parameterless Begin uses alpha blending, so the alpha channel of each Color
            // below controls fade strength.
            spriteBatch.Begin();
            if (stg.gamemode == stg.GAMEMODE.DEVLOGO)
            {
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(0, 0, 0, 0));

                // While scenechangecnt is 0, the logo fades in once gamemodecnt passes 30, with
                // alpha = (gamemodecnt − 30) × 0.02. For example, 55 gives 0.5, and full opacity
                // is reached at 80.
                if (scenechangecnt == 0)
                {
                    if (stg.gamemodecnt > 30)
                    {
                        spriteBatch.Draw(devlogopic, new Vector2(100, 90), new Color(1, 1, 1, (stg.gamemodecnt - 30) * 0.02f));
                    }
                }
                else if (scenechangecnt > 10)
                {
                    // After a scene change starts, the logo alpha follows scenechangecnt instead:
                    // 35 gives (35 − 10) × 0.02 = 0.5. For values 1 to 10 neither branch runs, so
                    // the logo is not drawn.
                    spriteBatch.Draw(devlogopic, new Vector2(100, 90), new Color(1, 1, 1, (scenechangecnt - 10) * 0.02f));
                }

                // The loading text and picture show only while the global frame counter is below
                // 10, which means counts 0 through 9.
                if (stg.gamecnt < 10)
                {
                    drawfont(0, chr_nowloading, new Vector2(700, 665), 34, mfontsize * 1.5f, Color.White, 1, false);
         
                    spriteBatch.Draw(loadingpic, new Vector2(128, 88), Color.White);

                }
            }


            // When paused, continueflag chooses between the pause menu and the continue countdown,
            // so only one of the two appears.
            if (stg.gamemode == stg.GAMEMODE.INGAME && stg.PAUSE == true)
            {
                if (stg.gsys.continueflag == false)
                {
                    drawfont(0, chr_pause, new Vector2(530, 300), mfontspace + 8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    // The arrow's y is 460 + pausecursor × 40, matching the 40 px spacing of the
                    // two items. Cursor 0 points at resume (460) and 1 at back to title (500).
                    drawfont(0, chr_arrow, new Vector2(500, 460 + (int)pausecursor * 40), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, chr_resume, new Vector2(540, 460), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, chr_backtotitle, new Vector2(540, 500), mfontspace, mfontsize, Color.White, 1, false);
                }
                else
                {
                    spriteBatch.DrawString(stg.fontArial, "CONTINUE?", new Vector2(600, 300), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                    // Integer division by 60 gives whole multiples of 60 counts. For example, 599
                    // shows 9 and 59 shows 0.
                    int continuesec = stg.gsys.continuecnt / 60;
                    // Draws the number at scale 5, against scale 2 for the heading above, so the
                    // countdown is the dominant element.
                    spriteBatch.DrawString(stg.fontArial, continuesec.ToString(), new Vector2(600, 350), Color.White, 0, Vector2.Zero, 5, SpriteEffects.None, 0);
                }

            }
            // PRETITLE, TITLE and OPTION share this block. The inner check skips the title picture
            // and fades for OPTION, so only PRETITLE and TITLE draw them.
            if (stg.gamemode == stg.GAMEMODE.PRETITLE || stg.gamemode == stg.GAMEMODE.TITLE || stg.gamemode == stg.GAMEMODE.OPTION)
            {
                int titleposy = 100;
                if (stg.gamemode == stg.GAMEMODE.PRETITLE)
                {
                    // On the pretitle screen, the title picture sits 28 px lower than on the title
                    // screen (128 against 100).
                    titleposy = 128;
                }
                if (stg.gamemode != stg.GAMEMODE.OPTION)
                {
                    // Once gotoingame is set the title picture is no longer drawn, leaving only
                    // the white flash below.
                    if (gotoingame == false)
                    {
                        if (changecnt < 20)
                        {
                            // Fades the title in with alpha = changecnt × 0.05: 10 gives 0.5, and
                            // from 20 on the else branch draws it fully opaque.
                            spriteBatch.Draw(titlepic, new Vector2(128, titleposy), new Color(1, 1, 1, changecnt * 0.05f));
                        }
                        else
                        {
                            spriteBatch.Draw(titlepic, new Vector2(128, titleposy), Color.White);
                        }
                    }

                    // A black cover fades out over the first 100 counts of the mode. At
                    // gamemodecnt 40 the alpha is 0.6, and the clamp holds it at 0 from 100 onward
                    // instead of letting it go negative.
                    alpha = 1 - stg.gamemodecnt * 0.01f;
                    if (alpha < 0)
                    {
                        alpha = 0;
                    }
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(0, 0, 0, alpha));
                    // When leaving for the game, a white flash starts fully opaque at
                    // scenechangecnt 0 and fades linearly. At 100 it has gone, and the clamp holds
                    // it at 0 from then on.
                    if (scenechangecnt >= 0 && gotoingame == true)
                    {
                        alpha = 1 - scenechangecnt * 0.01f;
                        if (alpha < 0)
                        {
                            alpha = 0;
                        }
                        spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(1, 1, 1, alpha));
                    }
                }
            }
            // The title menu is drawn only in multiwindowmode. Items are stacked myspace apart
            // from menuposy, and the arrow sits 50 px to their left on row (int)cursor. The order
            // of the calls below therefore fixes which item each cursor value points at.
            if (stg.gamemode == stg.GAMEMODE.TITLE && stg.multiwindowmode == true)
            {
                int menucnt = 0;
                drawfont(0, chr_arrow, new Vector2(menuposx - 50, menuposy + (int)cursor * myspace), mfontspace, mfontsize, Color.White, 1, false);
                drawfont(0, chr_SHORT_RANGE_MODE, new Vector2(menuposx, menuposy + menucnt * myspace), mfontspace, mfontsize, Color.White, 1, false);
                menucnt++;
                drawfont(0, chr_INFINITE_RANGE_MODE, new Vector2(menuposx, menuposy + menucnt * myspace), mfontspace, mfontsize, Color.White, 1, false);
                menucnt++;
                drawfont(0, chr_RANKING, new Vector2(menuposx, menuposy + menucnt * myspace), mfontspace, mfontsize, Color.White, 1, false);
                menucnt++;
                drawfont(0, chr_GALLERY, new Vector2(menuposx, menuposy + menucnt * myspace), mfontspace, mfontsize, Color.White, 1, false);
                menucnt++;
                drawfont(0, chr_HOW_TO_PLAY, new Vector2(menuposx, menuposy + menucnt * myspace), mfontspace, mfontsize, Color.White, 1, false);
                menucnt++;
                drawfont(0, chr_CREDITS, new Vector2(menuposx, menuposy + menucnt * myspace), mfontspace, mfontsize, Color.White, 1, false);
                menucnt++;
                drawfont(0, chr_OPTIONS, new Vector2(menuposx, menuposy + menucnt * myspace), mfontspace, mfontsize, Color.White, 1, false);
                menucnt++;
                drawfont(0, chr_QUIT, new Vector2(menuposx, menuposy + menucnt * myspace), mfontspace, mfontsize, Color.White, 1, false);
                menucnt++;
                menucnt++;
            }

            if (stg.gamemode == stg.GAMEMODE.CREDIT)
            {
                // Draws a 512 × 171 source region of hako at scale 0.6, which is about 307 × 103
                // px on screen, with its top-left corner at (460, 550).
                spriteBatch.Draw(hako, new Vector2(460, 550), new Rectangle(0, 0, 512, 171), Color.White, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 1);
            }

            if (stg.gamemode == stg.GAMEMODE.INGAME)
            {
                // At the start of a stage a white flash fades out with alpha = 1 − stagecnt ×
                // 0.01. Stagecnt 25 gives 0.75, and the flash is skipped once stagecnt reaches
                // 100.
                if (stg.stagecnt < 100)
                {
                    alpha = 1 - stg.stagecnt * 0.01f;
                    if (alpha < 0)
                    {
                        alpha = 0;
                    }
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(1, 1, 1, alpha));
                }

                if (stg.gsys.bossdeadcnt > 260)
                {
                    // After the boss death counter passes 260, a white cover grows by 0.033 per
                    // count. It reaches 0.99 at 290.
                    alpha = (stg.gsys.bossdeadcnt - 260) * 0.033f;
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(1, 1, 1, alpha));
                }

                if (stg.gsys.resultcnt > 0)
                {
                    // The black result cover has alpha (100 − resultcnt) × 0.01. Resultcnt 1 gives
                    // 0.99 and resultcnt 100 gives 0.
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(0, 0, 0, (100 - stg.gsys.resultcnt) * 0.01f));
                }
            }

            // Repeats the four pause items at the same positions as the earlier pause block, but
            // after the in-game fades. In multiwindowmode the menu therefore sits above those
            // overlays.
            if (stg.gamemode == stg.GAMEMODE.INGAME && stg.PAUSE == true && stg.multiwindowmode == true && stg.gsys.continueflag == false)
            {
                drawfont(0, chr_pause, new Vector2(530, 300), mfontspace + 8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                drawfont(0, chr_arrow, new Vector2(500, 460 + (int)pausecursor * 40), mfontspace, mfontsize, Color.White, 1, false);
                drawfont(0, chr_resume, new Vector2(540, 460), mfontspace, mfontsize, Color.White, 1, false);
                drawfont(0, chr_backtotitle, new Vector2(540, 500), mfontspace, mfontsize, Color.White, 1, false);

            }

            if (stg.gamemode == stg.GAMEMODE.HOWTOPLAY)
            {
                // Page 0 draws no picture here. Pages 1 to 3 draw the picture whose name ends in
                // page2, page3 or page4, choosing the _j or _e variant by stg.japanese.
                switch (howtopage)
                {
                    case (0): break;
                    case (1):
                        if (stg.japanese)
                        {
                            spriteBatch.Draw(howto_page2_j, new Vector2(128, 118), Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(howto_page2_e, new Vector2(128, 118), Color.White);
                        }
                        break;
                    case (2):
                        if (stg.japanese)
                        {
                            spriteBatch.Draw(howto_page3_j, new Vector2(128, 118), Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(howto_page3_e, new Vector2(128, 118), Color.White);
                        }
                        break;
                    case (3):
                        if (stg.japanese)
                        {
                            spriteBatch.Draw(howto_page4_j, new Vector2(128, 118), Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(howto_page4_e, new Vector2(128, 118), Color.White);
                        }
                        break;
                    default: break;
                }
                ;
            }

            if (stg.gamemode == stg.GAMEMODE.RANKING)
            {
                // The ranking screen fades in from black. gameoverfinishcnt is decremented before
                // drawing, and alpha is count × 0.033, so a count of 31 is first drawn at 30
                // (0.99) and reaches 0 on the last frame.
                if (gameoverfinishcnt > 0)
                {
                    gameoverfinishcnt--;
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(0, 0, 0, gameoverfinishcnt * 0.033f));
                }
            }


            if (stg.gamemode == stg.GAMEMODE.GAMEOVER)
            {
                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                    // In arcade mode, the game-over screen starts with a white cover rising at
                    // 0.02 per count, fully opaque by gamemodecnt 50. The labels and values then
                    // appear one row every 30 counts: rank average at 30, enemies at 60, bullets
                    // at 90, misses at 120 and score at 150.
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(1, 1, 1, stg.gamemodecnt * 0.02f));
                    if (stg.gamemodecnt > 30)
                    {
                        drawfont(0, chr_Rank_average, new Vector2(350, 120), 20, new Vector2(1, 1), uibgreen, 1, false);

                    }
                    if (stg.gamemodecnt > 60)
                    {
                        drawfont(0, chr_Enemy_destroyed, new Vector2(350, 200), 20, new Vector2(1, 1), uibgreen, 1, false);

                    }
                    if (stg.gamemodecnt > 90)
                    {

                        drawfont(0, chr_Bullet_destroyed, new Vector2(350, 280), 20, new Vector2(1, 1), uibgreen, 1, false);

                    }
                    if (stg.gamemodecnt > 120)
                    {

                        drawfont(0, chr_Miss_count, new Vector2(350, 360), 20, new Vector2(1, 1), uibgreen, 1, false);

                    }
                    if (stg.gamemodecnt > 150)
                    {

                        drawfont(0, chr_SCORE, new Vector2(350, 540), 30, new Vector2(1.5f, 1.5f), uibgreen, 1, false);

                    }
                    if (stg.gamemodecnt > 150)
                    {
                        // Splits the score into three four-digit groups. For 123,456,789, number1
                        // = 1, number2 = (123,456,789 − 100,000,000) / 10,000 = 2345 and number3 =
                        // 6789. Because the int maximum is 2,147,483,647, number1 is at most 21.
                        int number1 = stg.gsys.score / 100000000;
                        int number2 = (stg.gsys.score - number1 * 100000000) / 10000;
                        int number3 = stg.gsys.score % 10000;
                        // chr_number2 is chosen for a group below 1000 only while it is the
                        // leading group, that is, the score is below 100,000,000 for the middle
                        // group or below 10,000 for the lowest. Otherwise chr_number is used. For
                        // example, 50,012 gives number2 = 5 from chr_number2 and number3 = 12 from
                        // chr_number.
                        if (number1 < 1000) { ch0 = stg.chr_number2[number1]; } else { ch0 = stg.chr_number[number1]; }
                        if (number2 < 1000 && stg.gsys.score < 100000000) { ch1 = stg.chr_number2[number2]; } else { ch1 = stg.chr_number[number2]; }
                        if (number3 < 1000 && stg.gsys.score < 10000) { ch2 = stg.chr_number2[number3]; } else { ch2 = stg.chr_number[number3]; }

                        // The lowest group is always drawn, so a score of 0 still shows a digit.
                        // Groups are placed 160 px apart, and a higher group is skipped while it and
                        // the groups above it are 0.
                        drawfont(0, ch2, new Vector2(1000, 540), 40, new Vector2(1.5f, 1.5f), uibgreen, -1, false);

                        if (number2 > 0 || number1 > 0)
                        {
                            drawfont(0, ch1, new Vector2(840, 540), 40, new Vector2(1.5f, 1.5f), uibgreen, -1, false);
                        }
                        if (number1 > 0)
                        {
                            drawfont(0, ch0, new Vector2(680, 540), 40, new Vector2(1.5f, 1.5f), uibgreen, -1, false);
                        }

                    }


                    // The average is taken over stagecnt stages. The dividend is cast to float, so
                    // the division is floating point: a stagecnt of 0 yields infinity or NaN
                    // rather than an exception.
                    float avrpower = (float)stg.gsys.rankaverage / stg.stagecnt;
                    string avrpowerstr = avrpower.ToString();
                    // Forces a four-character string. "3" becomes "3.00", "2.5" is padded to
                    // "2.50", and "1.2345" is cut to "1.23" by Remove, which truncates instead of
                    // rounding.
                    if (avrpowerstr.Length == 1) { avrpowerstr += ".00"; }
                    while (avrpowerstr.Length < 4)
                    {
                        avrpowerstr += "0";
                    }
                    avrpowerstr = avrpowerstr.Remove(4, avrpowerstr.Length - 4);
                    // The value appears at the same 30-count threshold as its label so the two
                    // show together. The other values below follow the same pattern.
                    if (stg.gamemodecnt > 30)
                    {
                        drawfont(0, avrpowerstr, new Vector2(900, 120), 20, new Vector2(1, 1), uibgreen, -1, false);

                    }

                    if (stg.gamemodecnt > 60)
                    {
                        drawfont(0, stg.gsys.enemydestroyed.ToString(), new Vector2(900, 200), 20, new Vector2(1, 1), uibgreen, -1, false);

                    }

                    if (stg.gamemodecnt > 90)
                    {
                        drawfont(0, stg.gsys.bulletdestroyed.ToString(), new Vector2(900, 280), 20, new Vector2(1, 1), uibgreen, -1, false);

                    }

                    if (stg.gamemodecnt > 120)
                    {

                        drawfont(0, stg.gsys.misscount.ToString(), new Vector2(900, 360), 20, new Vector2(1, 1), uibgreen, -1, false);

                    }
                }

                if (stg.gametype == stg.GAMETYPE.ENDLESS)
                {
                    // Endless mode draws none of the statistics and covers the whole screen in
                    // opaque black.
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(0, 0, 0, 1));
                }

                // In arcade mode, a black cover fades in while gameoverfinishcnt counts down to
                // 30. After the decrement, alpha = 1 − (count − 30) × 0.033: a count of 60 is
                // first drawn at 59 (about 0.04), and 31 becomes 30, which is drawn fully black.
                // The block then stops with the count left at 30.
                if (stg.gametype == stg.GAMETYPE.ARCADE && gameoverfinishcnt > 30)
                {
                    gameoverfinishcnt--;
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(0, 0, 0, 1 - (gameoverfinishcnt - 30) * 0.033f));
                }

                // Endless mode counts down to 30 without drawing, because its screen is already
                // black from the cover above.
                if (stg.gametype == stg.GAMETYPE.ENDLESS && gameoverfinishcnt > 30)
                {
                    gameoverfinishcnt--;
                }
            }
            if (stg.storagemessagecnt > 0)
            {
                // Both the saving banner and the trial banners below use a 50 px strip from y 310
                // to 360, darkened with 0.7 black behind the text.
                spriteBatch.Draw(stg.dot, new Rectangle(0, 310, stg.DISPLAYWIDTH, 50), new Color(0, 0, 0, 0.7f));
                drawfont(0, chr_nowsaving, new Vector2(460, 365), 34, mfontsize * 1.5f, Color.White, 1, false);
            }
            // The trial messages appear only on the ranking screen, or in the gallery while the
            // sound room entry is selected.
            if (trialmodemessagecnt > 0 && stg.gamemode == stg.GAMEMODE.RANKING)
            {
                spriteBatch.Draw(stg.dot, new Rectangle(0, 310, stg.DISPLAYWIDTH, 50), new Color(0, 0, 0, 0.7f));
                drawfont(0, chr_trial, new Vector2(110, 355), 14, new Vector2(0.8f, 1.2f), Color.White, 1, false);

            }
            if (trialmodemessagecnt > 0 && stg.gamemode == stg.GAMEMODE.GALLERY && gallerycursor == GALLERYMENU.SOUNDROOM)
            {
                spriteBatch.Draw(stg.dot, new Rectangle(0, 310, stg.DISPLAYWIDTH, 50), new Color(0, 0, 0, 0.7f));
                drawfont(0, chr_trialsound, new Vector2(360, 355), 14, new Vector2(0.8f, 1.2f), Color.White, 1, false);

            }
            if (stg.gamemode == stg.GAMEMODE.TITLE && gotoingame == false)
            {
                draw_A_BUTTON(new Vector2(1070, 660));
                drawfont(0, chr_OK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
                // The purchase hint is added only while Guide.IsTrialMode reports trial mode,
                // placed to the left of the OK hint.
                if (Guide.IsTrialMode)
                {
                    draw_X_BUTTON(new Vector2(800, 660));
                    drawfont(0, chr_PURCHASE, new Vector2(820, 680), 22, mfontsize, Color.White, 1, false);
                }
            }

            if (stg.gamemode == stg.GAMEMODE.RANKING)
            {
                // While a network update is running, the only hint is Y to stop it. Otherwise the
                // scroll, update and back hints show, and the friend filter and my-rank hints
                // appear only for rankingtype 1.
                if (stg.networkflag)
                {
                    draw_Y_BUTTON(new Vector2(460, 660));
                    drawfont(0, chr_STOPNETWORKUPDATE, new Vector2(480, 680), 20, new Vector2(1, 1.2f), Color.White, 1, false);
                }
                else
                {

                    draw_STICK_R_BUTTON(new Vector2(100, 660));
                    draw_LT_BUTTON(new Vector2(140, 660));
                    draw_RT_BUTTON(new Vector2(170, 660));
                    drawfont(0, chr_SCROLL, new Vector2(190, 680), 14, new Vector2(0.7f, 1.2f), Color.White, 1, false);
                    if (rankingtype == 1)
                    {
                        draw_X_BUTTON(new Vector2(330, 660));
                        drawfont(0, chr_FRIENDFILTER, new Vector2(350, 680), 14, new Vector2(0.7f, 1.2f), Color.White, 1, false);
                        draw_A_BUTTON(new Vector2(900, 660));
                        drawfont(0, chr_MYRANK, new Vector2(920, 680), 14, new Vector2(0.7f, 1.2f), Color.White, 1, false);
                    }
                    draw_Y_BUTTON(new Vector2(610, 660));
                    drawfont(0, chr_NETWORKUPDATE, new Vector2(630, 680), 14, new Vector2(0.7f, 1.2f), Color.White, 1, false);
                    draw_B_BUTTON(new Vector2(1100, 660));
                    drawfont(0, chr_BACK, new Vector2(1120, 680), 14, new Vector2(0.7f, 1.2f), Color.White, 1, false);
                }
            }
            if (stg.gamemode == stg.GAMEMODE.GALLERY)
            {
                // In the play-status and jisseki views, A and B share one back label. The sound
                // room pairs A and B with play and stop only on its SOUND row.
                if (playstatus || jisseki)
                {
                    draw_A_BUTTON(new Vector2(1030, 660));
                    draw_B_BUTTON(new Vector2(1070, 660));
                    drawfont(0, chr_BACK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
                }
                else if (soundroom)
                {
                    if (soundcursor == SOUNDMENU.SOUND)
                    {
                        draw_A_BUTTON(new Vector2(830, 660));
                        drawfont(0, chr_PLAY, new Vector2(850, 680), 22, mfontsize, Color.White, 1, false);
                        draw_B_BUTTON(new Vector2(1070, 660));
                        drawfont(0, chr_STOP, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
                    }
                    else
                    {
                        draw_A_BUTTON(new Vector2(1030, 660));
                        draw_B_BUTTON(new Vector2(1070, 660));
                        drawfont(0, chr_BACK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
                    }
                }
                else
                {
                    draw_A_BUTTON(new Vector2(820, 660));
                    drawfont(0, chr_OK, new Vector2(840, 680), 22, mfontsize, Color.White, 1, false);
                    draw_B_BUTTON(new Vector2(1070, 660));
                    drawfont(0, chr_BACK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
                }
            }
            if (stg.gamemode == stg.GAMEMODE.HOWTOPLAY)
            {
                draw_A_BUTTON(new Vector2(820, 660));
                drawfont(0, chr_CHANGE, new Vector2(840, 680), 22, mfontsize, Color.White, 1, false);
                draw_B_BUTTON(new Vector2(1070, 660));
                drawfont(0, chr_BACK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
            }
            if (stg.gamemode == stg.GAMEMODE.OPTION)
            {
                // The OK and back hints show only when none of the three option sub-screens is
                // open. In screen adjust, B means default and A means back, the reverse of
                // elsewhere. No hints are drawn here for keyconfigflag.
                if (gameconfigflag == false && keyconfigflag == false && screenadjustflag == false)
                {
                    draw_A_BUTTON(new Vector2(820, 660));
                    drawfont(0, chr_OK, new Vector2(840, 680), 22, mfontsize, Color.White, 1, false);
                    draw_B_BUTTON(new Vector2(1070, 660));
                    drawfont(0, chr_BACK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
                }
                if (screenadjustflag == true)
                {
                    draw_STICK_L_BUTTON(new Vector2(280, 660));
                    drawfont(0, chr_SCALE, new Vector2(300, 680), 22, mfontsize, Color.White, 1, false);
                    draw_STICK_R_BUTTON(new Vector2(550, 660));
                    drawfont(0, chr_POSITION, new Vector2(570, 680), 22, mfontsize, Color.White, 1, false);
                    draw_B_BUTTON(new Vector2(820, 660));
                    drawfont(0, chr_DEFAULT, new Vector2(840, 680), 22, mfontsize, Color.White, 1, false);
                    draw_A_BUTTON(new Vector2(1070, 660));
                    drawfont(0, chr_BACK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
                }
                if (gameconfigflag == true)
                {
                    draw_B_BUTTON(new Vector2(1070, 660));
                    drawfont(0, chr_BACK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
                }
            }
            if (stg.gamemode == stg.GAMEMODE.CREDIT)
            {
                draw_A_BUTTON(new Vector2(1030, 660));
                draw_B_BUTTON(new Vector2(1070, 660));
                drawfont(0, chr_BACK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
            }

            if (stg.gamemode == stg.GAMEMODE.INGAME && stg.PAUSE == true)
            {
                draw_A_BUTTON(new Vector2(870, 660));
                drawfont(0, chr_OK, new Vector2(890, 680), 22, mfontsize, Color.White, 1, false);
                // While paused, the START and B icons share one back label.
                draw_START_BUTTON(new Vector2(1030, 660));
                draw_B_BUTTON(new Vector2(1070, 660));
                drawfont(0, chr_BACK, new Vector2(1090, 680), 22, mfontsize, Color.White, 1, false);
            }
            // Closes the main pass so the debug pass can open its own batch with default settings.
            spriteBatch.End();
            if (stg.DEBUGMODE == true && stg.debuginfo == true)
            {
                spriteBatch.Begin();
                if (stg.materialtest == true)
                {
                    // Each debug line is first drawn in black one pixel right and down, then drawn
                    // in white over it, giving a drop shadow.
                    spriteBatch.DrawString(stg.Font, "KR: " + stg.krtest.ToString(), new Vector2(1001, 301), Color.Black);
                    spriteBatch.DrawString(stg.Font, "Power: " + stg.powertest.ToString(), new Vector2(1001, 316), Color.Black);
                    spriteBatch.DrawString(stg.Font, "SpecularPower: " + stg.specularptest.ToString(), new Vector2(1001, 336), Color.Black);
                    spriteBatch.DrawString(stg.Font, "Shininess" + stg.shininesstest.ToString(), new Vector2(1001, 351), Color.Black);

                    spriteBatch.DrawString(stg.Font, "KR: " + stg.krtest.ToString(), new Vector2(1000, 300), Color.White);
                    spriteBatch.DrawString(stg.Font, "Power: " + stg.powertest.ToString(), new Vector2(1000, 315), Color.White);
                    spriteBatch.DrawString(stg.Font, "SpecularPower: " + stg.specularptest.ToString(), new Vector2(1000, 335), Color.White);
                    spriteBatch.DrawString(stg.Font, "Shininess" + stg.shininesstest.ToString(), new Vector2(1000, 350), Color.White);

                }
                // Reads bsm.boss[0], so this debug pass requires the boss array to have at least
                // one element.
                spriteBatch.DrawString(stg.Font, "bosslife: " + stg.bsm.boss[0].life.ToString(), new Vector2(640, 360), Color.White);
                spriteBatch.DrawString(stg.Font, "multithread: " + stg.multithread.ToString(), new Vector2(1000, 400), Color.White);
                spriteBatch.DrawString(stg.Font, "debugnum1: " + stg.debugnumber1.ToString(), new Vector2(1000, 500), Color.White);
                spriteBatch.DrawString(stg.Font, "debugnum2: " + stg.debugnumber2.ToString(), new Vector2(1000, 515), Color.White);
                spriteBatch.DrawString(stg.Font, "debugnum3: " + stg.debugnumber3.ToString(), new Vector2(1000, 530), Color.White);
                spriteBatch.DrawString(stg.Font, "debugnum4: " + stg.debugnumber4.ToString(), new Vector2(1000, 545), Color.White);
                spriteBatch.DrawString(stg.Font, "debugnum5: " + stg.debugnumber5.ToString(), new Vector2(1000, 560), Color.White);
                spriteBatch.DrawString(stg.Font, "e_appear: " + stg.gsys.inf_enemyappeared.ToString(), new Vector2(700, 200), Color.White);
                spriteBatch.DrawString(stg.Font, "e_destroy: " + stg.gsys.inf_enemydestroyed.ToString(), new Vector2(700, 215), Color.White);
                spriteBatch.DrawString(stg.Font, "nodamage: " + stg.gsys.inf_nodamage.ToString(), new Vector2(700, 230), Color.White);
                // Lists ten waves, numbered wavesector × 10 + 1 through + 10. Waves 1 to 9 of the
                // sector read random10[1] to [9], and wave 10 reads random10[0]. Each stage is
                // shown one-based: with wavesector 2, wave 30 shows random10[0] + 1.
                for (int i = 1; i < 11; i++)
                {
                    int stageno = 0;
                    if (i == 10)
                    {
                        stageno = stg.random10[0] + 1;
                    }
                    else
                    {
                        stageno = stg.random10[i] + 1;
                    }
                    int waveno = stg.gsys.wavesector * 10 + i;
                    // Rows are 15 px apart, starting at y 215 for i = 1 and ending at 350 for i =
                    // 10.
                    spriteBatch.DrawString(stg.Font, "wave" + waveno + ":" + stageno, new Vector2(500, 200 + i * 15), Color.White);
                }
                spriteBatch.DrawString(stg.Font, "networkcnt: " + stg.network.networkcnt.ToString(), new Vector2(800, 480), Color.White);
                spriteBatch.DrawString(stg.Font, "finishcnt: " + stg.network.forcefinishcnt.ToString(), new Vector2(800, 460), Color.White);
                spriteBatch.DrawString(stg.Font, "sendtimes: " + stg.network.sendtimes.ToString(), new Vector2(800, 500), Color.White);
                spriteBatch.DrawString(stg.Font, "receivetimes: " + stg.network.receivetimes.ToString(), new Vector2(800, 520), Color.White);
                spriteBatch.DrawString(stg.Font, "Blendfunc: " + stg.blendfunctionarray[stg.blendfuncnum].ToString(), new Vector2(1000, 450), Color.White);
                spriteBatch.DrawString(stg.Font, "SourceBlend: " + stg.blendarray[stg.blendnum].ToString(), new Vector2(1000, 465), Color.White);
                spriteBatch.DrawString(stg.Font, "DestinationBlend: " + stg.blendarray[stg.blendnum2].ToString(), new Vector2(1000, 480), Color.White);
                spriteBatch.DrawString(stg.Font, "camerapers: " + stg.camera.perspectiveratio.ToString(), new Vector2(1150, 15), Color.White);
                spriteBatch.DrawString(stg.Font, "campers_bg: " + stg.camera.perspectiveratiobg.ToString(), new Vector2(1150, 30), Color.White);
                spriteBatch.End();
            }

            // Trophy pop-ups use additive blending, so they brighten whatever is under them
            // instead of covering it.
            spriteBatch.Begin(SpriteBlendMode.Additive);
            // Vertical offset for the pop-ups. Each active one moves the next 100 px up, so they
            // sit at 630, 530, 430 and so on, in array order.
            int cnt = 0;
            for (int i = 0; i < 10; i++)
            {
                if (stg.jisseki.pokon[i].life > 0)
                {
                    // The cue is fetched and played on each frame whose life is still 299 or more
                    // before the decrement. A pop-up starting at 299 plays it once, and each count
                    // above 299 adds one more play.
                    if (stg.jisseki.pokon[i].life >= 299)
                    {
                        stg.snd.se_pause = stg.snd.soundBank.GetCue("se_pause");
                        stg.snd.se_pause.Play();
                    }
                    // The countdown happens here, so a pop-up stays visible for as many Draw calls
                    // as its starting life.
                    stg.jisseki.pokon[i].life--;
                    // Cuts the 128 × 128 icon for this trophy from jissekicursorpos[number]. The
                    // origin (64, 64) makes the 0.7-based scale act around the icon's centre.
                    spriteBatch.Draw(jisseki_unlocked, new Vector2(400, 630 + cnt), new Rectangle((int)jissekicursorpos[stg.jisseki.pokon[i].number].X, (int)jissekicursorpos[stg.jisseki.pokon[i].number].Y, 128, 128), stg.func.getcolor3(stg.gamecnt * 10), 0, new Vector2(64, 64), 0.7f + stg.func.getsin(stg.gamecnt * 10) * 0.04f, SpriteEffects.None, 1);
                    drawfont(0, chr_TROPHY_UNLOCKED, new Vector2(460, 630 + cnt), 20, new Vector2(1, 1), stg.func.getcolor3(stg.gamecnt * 10), 1, false);
                    drawfont(0, stg.jisseki.jissekiname[stg.jisseki.pokon[i].number], new Vector2(460, 660 + cnt), 13, new Vector2(0.8f, 1), stg.func.getcolor3(stg.gamecnt * 10), 1, false);

                    cnt -= 100;
                }
            }

            spriteBatch.End();

            // The render target must be switched to the back buffer (null) before GetTexture reads
            // the main target in the copy below.
            if (stg.drawonbackbuffer == true)
            {
                GraphicsDevice.SetRenderTarget(0, null);
                GraphicsDevice.Clear(Color.Black);

                // SpriteBlendMode.None copies the target opaquely, ignoring its alpha.
                spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);
                // The origin (640, 360) and the position 640 + windowposx, 360 + windowposy make
                // scaling act about that point. The saved sizes are divided by 100, so windowsizex
                // 95 gives 0.95. With zero offsets and sizes of 100, the copy lands 1:1 in place.
                spriteBatch.Draw(stg.mainrendertarget.GetTexture(), new Vector2(640 + stg.saveData.windowposx, 360 + stg.saveData.windowposy), null, Color.White, 0, new Vector2(640, 360), new Vector2(stg.saveData.windowsizex / 100f, stg.saveData.windowsizey / 100f), SpriteEffects.None, 0);
                spriteBatch.End();
            }

            
        }
    }
}
