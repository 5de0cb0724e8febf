/*
 * Draws the 2D layer for the pretitle, title, option, in-game, credit, how-to-play, gallery and
 * ranking screens in one method, DrawOverlay. It reads game state from stg and the menu cursors,
 * flags and counters held on this class. Text goes through drawfont, which is called with a font
 * index, a string, a position, a spacing, a scale, a colour and an alignment of 1 or -1; pictures
 * go straight to spriteBatch. Menus put item n at a base y plus n * myspace, and the cursor arrow
 * uses the same formula with the cursor's integer value. Japanese help lines are cut as 32-pixel
 * rows from a text sheet and laid over a translucent black bar, and blinking hints use gamemodecnt
 * % 50 > 20.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace _3DSTG
{
    public partial class UserInterface : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Draws the whole 2D overlay for the current game mode inside one SpriteBatch Begin/End
        /// pair. Each mode block is independent and keyed on stg.gamemode, so only the matching
        /// block draws. Some blocks also change game state while drawing: they count down message
        /// lives, clamp the score, life, rank count and multiplier, and zero the trial message
        /// counter. Calling this more than once per frame would advance those timers twice.
        /// </summary>
        public void DrawOverlay()
        {
            // This pulse value is stored on the field sin for use elsewhere. At 10 degrees per
            // gamecnt tick it completes one cycle every 36 ticks.
            sin = (float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 10));
            // Every draw below relies on this Begin; the single End at the bottom closes it. An
            // early return between the two would leave the batch open and make the next Begin
            // throw.
            spriteBatch.Begin();

            if (stg.gamemode == stg.GAMEMODE.PRETITLE)
            {
                // The PRETITLE screen holds only two fixed strings and no cursor: the start prompt
                // at 1.5 scale, and a smaller line further down at y 640.
                drawfont(0, chr_PUSH_START_BUTTON, new Vector2(380f, 500f), 30, new Vector2(1.5f, 1.5f), Color.White, 1,false);
                drawfont(0, chr_2010, new Vector2(450f, 640f), 20, new Vector2(1f, 1f), Color.White, 1,false);
            }

            if (stg.gamemode == stg.GAMEMODE.TITLE)
            {
                // row is the item index, and each item's y is menuposy + row * myspace. It is
                // advanced after every item, so inserting an item pushes each later one down by
                // myspace.
                int row = 0;
                // The arrow's y uses the same menuposy + index * myspace formula as the items. So
                // the cursor enum's integer values must match the order the items are drawn in
                // below.
                drawfont(0, chr_arrow, new Vector2(menuposx - 50, menuposy + (int)cursor * myspace), mfontspace, mfontsize, Color.White, 1, false);
                drawfont(0, chr_SHORT_RANGE_MODE, new Vector2(menuposx, menuposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                row++;
                drawfont(0, chr_INFINITE_RANGE_MODE, new Vector2(menuposx, menuposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                row++;
                drawfont(0, chr_RANKING, new Vector2(menuposx, menuposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                row++;
                drawfont(0, chr_GALLERY, new Vector2(menuposx, menuposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                row++;
                drawfont(0, chr_HOW_TO_PLAY, new Vector2(menuposx, menuposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                row++;
                drawfont(0, chr_CREDITS, new Vector2(menuposx, menuposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                row++;
                drawfont(0, chr_OPTIONS, new Vector2(menuposx, menuposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                row++;
                // QUIT is drawn at row 7, the eighth and last selectable item. The two increments
                // that follow bring row to 9 for the trial line.
                drawfont(0, chr_QUIT, new Vector2(menuposx, menuposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                // The second increment leaves a blank row between QUIT and the trial-mode line.
                row++;
                row++;
                // The trial line sits after the blank row and is drawn only while the platform
                // reports trial mode.
                if (Guide.IsTrialMode)
                {
                    // The increment after this line is not read again in this block.
                    drawfont(0, chr_TRIALMODE, new Vector2(menuposx, menuposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                }
                // The title picture is drawn last so it covers the menu text while gotoingame is
                // set.
                if (gotoingame)
                {
                    // It is drawn untinted at a fixed (128, 100), independent of menuposx and
                    // menuposy.
                    spriteBatch.Draw(titlepic, new Vector2(128f, 100f), new Color(1f, 1f, 1f));
                }
            }

            if (stg.gamemode == stg.GAMEMODE.OPTION)
            {
                // row is declared again in each mode block, and each option sub-screen resets it
                // to 0 before laying out its own rows.
                int row = 0;
                // The trophy gamerscore is read once here and compared against exoptioncondition
                // to decide which extra options are shown as unlocked.
                int gamerscore = stg.jisseki.getgamerscore();
                // The option main menu shows only when none of the three sub-screens is open. The
                // sub-screens are tested separately below, so setting two flags at once would draw
                // both over each other.
                if (!gameconfigflag && !keyconfigflag && !screenadjustflag)
                {
                    // On the main option screen the arrow follows option2cursor against
                    // optionmainposy. That base is separate from the keyconfposy and optionposy
                    // bases the sub-screens use.
                    drawfont(0, chr_arrow, new Vector2(menuposx - 50, optionmainposy + (int)option2cursor * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    row = 0;
                    // Every screen heading shares this style: x 500, y 120, spacing mfontspace + 8
                    // and a 1.5 by 1.8 scale. Only the screen adjust heading moves, to x 450.
                    drawfont(0, chr_OPTIONS, new Vector2(500f, 120f), mfontspace + 8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    drawfont(0, chr_GAMECONFIG, new Vector2(menuposx, optionmainposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                    drawfont(0, chr_KEYCONFIG, new Vector2(menuposx, optionmainposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                    drawfont(0, chr_SCREEN_ADJUST, new Vector2(menuposx, optionmainposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                    // EXIT is row 3, so the arrow lines up with these four rows only for
                    // option2cursor values 0 to 3.
                    drawfont(0, chr_EXIT, new Vector2(menuposx, optionmainposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                }
                if (keyconfigflag)
                {
                    // The arrow is indexed by keyconfigcursor, so that enum's order must follow
                    // the rows below: SHOT, LASER, OVERDRIVE, REVOLVEL, REVOLVER, EXIT.
                    drawfont(0, chr_arrow, new Vector2(menuposx - 50, keyconfposy + (int)keyconfigcursor * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    row = 0;
                    drawfont(0, chr_KEYCONFIG, new Vector2(500f, 120f), mfontspace + 8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    // Each key row puts the action name at menuposx and the bound button 300
                    // pixels to its right, on the same y.
                    drawfont(0, chr_SHOT, new Vector2(menuposx, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    // On PC the raw button value is printed with ToString. Otherwise returnbutton
                    // turns it into a label. Exactly one of the two branches runs, and each
                    // advances row once, so row moves on by one either way.
                    if (stg.PC)
                    {
                        drawfont(0, stg.saveData.SHOTBUTTON.ToString(), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (!stg.PC)
                    {
                        // returnbutton maps 0 to 9 to pad button names. Any other stored value
                        // returns an empty string, so the value column stays blank for that row.
                        drawfont(0, returnbutton(stg.saveData.SHOTBUTTON), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    drawfont(0, chr_LASER, new Vector2(menuposx, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    if (stg.PC)
                    {
                        drawfont(0, stg.saveData.LASERBUTTON.ToString(), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (!stg.PC)
                    {
                        drawfont(0, returnbutton(stg.saveData.LASERBUTTON), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    drawfont(0, chr_OVERDRIVE, new Vector2(menuposx, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    if (stg.PC)
                    {
                        drawfont(0, stg.saveData.OVERDRIVEBUTTON.ToString(), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (!stg.PC)
                    {
                        drawfont(0, returnbutton(stg.saveData.OVERDRIVEBUTTON), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    drawfont(0, chr_REVOLVEL, new Vector2(menuposx, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    if (stg.PC)
                    {
                        drawfont(0, stg.saveData.REVOLVELBUTTON.ToString(), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (!stg.PC)
                    {
                        drawfont(0, returnbutton(stg.saveData.REVOLVELBUTTON), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    drawfont(0, chr_REVOLVER, new Vector2(menuposx, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    if (stg.PC)
                    {
                        drawfont(0, stg.saveData.REVOLVERBUTTON.ToString(), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (!stg.PC)
                    {
                        drawfont(0, returnbutton(stg.saveData.REVOLVERBUTTON), new Vector2(menuposx + 300, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    // EXIT lands on row 5 because each of the five key rows advanced row exactly
                    // once.
                    drawfont(0, chr_EXIT, new Vector2(menuposx, keyconfposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                }
                if (screenadjustflag)
                {
                    // The screen adjust view has no cursor arrow. It shows only the heading, the
                    // two size values and the circle picture.
                    drawfont(0, chr_SCREEN_ADJUST, new Vector2(450f, 120f), mfontspace + 8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    // The window size values are printed as stored and suffixed with " %". This
                    // code does not scale or clamp them.
                    drawfont(0, "size X: "+stg.saveData.windowsizex.ToString()+" %", new Vector2(500f, 380f), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, "size Y: " + stg.saveData.windowsizey.ToString() + " %", new Vector2(500f, 420f), mfontspace, mfontsize, Color.White, 1, false);
                    // The adjust circle is drawn untinted at a fixed (384, 128), while the size
                    // lines use fixed y values of 380 and 420.
                    spriteBatch.Draw(stg.scadjustcircle,new Vector2(384,128),Color.White);
                }
                if (gameconfigflag)
                {
                    row = 0;
                    // The heading uses the shared heading style at x 500.
                    drawfont(0, chr_GAMECONFIG, new Vector2(500f, 120f), mfontspace + 8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    // Here the arrow uses optioncursor against optionposy. drawarrow, drawarrow2
                    // and drawarrow3 build their y from the same base and the same cursor, so
                    // every value arrow lands on the row the cursor arrow points at.
                    drawfont(0, chr_arrow, new Vector2(optionposx - 50, optionposy + (int)optioncursor * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, chr_LANGUAGE, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    // The language row uses drawarrow3 with a bool, unlike the numeric rows, which
                    // use drawarrow with an int.
                    if (optioncursor == OPTIONMENU.LANGUAGE)
                    {
                        // With stg.japanese false only '>' blinks, and with it true only '<'. The
                        // arrow therefore always points toward the one other language.
                        drawarrow3(stg.japanese);
                    }
                    if (stg.japanese)
                    {
                        // Every value in this list is drawn at optionposx + optionvaluex with
                        // alignment -1, while the row names use optionposx with alignment 1.
                        drawfont(0, chr_JAPANESE, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                        row++;
                    }
                    else
                    {
                        drawfont(0, chr_ENGLISH, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                        row++;
                    }
                    // The settings are stored as fractions and shown as whole percentages; for
                    // example, volume_bgm 0.75 becomes 75. The results index chr_number2, so each
                    // stored value must stay within the range that the table's length allows once
                    // multiplied by 100. A value of exactly 1.0 gives index 100.
                    int bgmpercent = (int)(stg.saveData.volume_bgm * 100f);
                    // The (int) cast truncates, so a stored 0.759 gives 75 rather than 76. Each
                    // percentage is then used as a chr_number2 index rather than being formatted,
                    // so 75 draws chr_number2[75].
                    int sepercent = (int)(stg.saveData.volume_se * 100f);
                    int vibrationpercent = (int)(stg.saveData.vibration * 100f);
                    int camerafxpercent = (int)(stg.saveData.camerafx * 100f);
                    int bgbrightpercent = (int)(stg.saveData.bgbright * 100f);
                    drawfont(0, chr_BGM_VOLUME, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, stg.chr_number2[bgmpercent], new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                    row++;
                    drawfont(0, chr_SE_VOLUME, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, stg.chr_number2[sepercent], new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                    row++;
                    drawfont(0, chr_CONTROLLER_VIBRATION, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, stg.chr_number2[vibrationpercent], new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                    row++;
                    drawfont(0, chr_CAMERA_QUAKEFX, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, stg.chr_number2[camerafxpercent], new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                    row++;
                    drawfont(0, chr_BGBRIGHTNESS, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    // The "%" glyph and the number share the same x, 12 pixels left of the other
                    // values. The number is drawn with alignment -1 and the glyph with 1, so they
                    // extend from the same anchor point in opposite directions.
                    drawfont(0, chr_POURCENT, new Vector2(optionposx + optionvaluex - 12, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    // With bgbright 0.5 this row shows chr_number2[50] beside the '%' glyph, and
                    // both are anchored at the same x.
                    drawfont(0, stg.chr_number2[bgbrightpercent], new Vector2(optionposx + optionvaluex - 12, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                    row++;
                    // The value arrows are drawn after all the value rows, so the arrow sits over
                    // the row the cursor is on.
                    if (optioncursor == OPTIONMENU.BGM)
                    {
                        // At bgmpercent 40 both arrows blink. At 100 only '<' shows and at 0 only
                        // '>', because all five percentage rows share drawarrow(int)'s 0 to 100
                        // limits.
                        drawarrow(bgmpercent);
                    }
                    if (optioncursor == OPTIONMENU.SE)
                    {
                        drawarrow(sepercent);
                    }
                    if (optioncursor == OPTIONMENU.VIBRATION)
                    {
                        drawarrow(vibrationpercent);
                    }
                    if (optioncursor == OPTIONMENU.CAMERAFX)
                    {
                        drawarrow(camerafxpercent);
                    }
                    if (optioncursor == OPTIONMENU.BGBRIGHT)
                    {
                        drawarrow(bgbrightpercent);
                    }
                    // Each extra option unlocks when gamerscore reaches its threshold in
                    // exoptioncondition, indexes 0 to 6 in row order. A locked option still takes
                    // up a row, shown as chr_HATENA. This keeps the row positions, and the cursor
                    // mapping, the same whether or not an option is unlocked.
                    if (gamerscore >= exoptioncondition[0])
                    {
                        // An unlocked flag row shows its name, then the blinking arrow when it is
                        // selected, then ON or OFF in the value column. The value draw and row++
                        // appear in both branches, so row advances by one either way.
                        drawfont(0, chr_UNROTATE_BACKGROUND, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        if (optioncursor == OPTIONMENU.UNROTATE)
                        {
                            // drawarrow(bool) shows '>' while the flag is off and '<' while it is
                            // on, using the same 95-pixel left offset as the numeric rows.
                            drawarrow(stg.saveData.unrotatebg);
                        }
                        if (stg.saveData.unrotatebg)
                        {
                            drawfont(0, chr_ON, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                        else
                        {
                            drawfont(0, chr_OFF, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                    }
                    else
                    {
                        // chr_HATENA replaces only the name. A locked row gets no value and no
                        // value arrow, even when optioncursor is on it, though the cursor arrow
                        // itself is still drawn there.
                        drawfont(0, chr_HATENA, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    // Each threshold is checked on its own. A later option can therefore be
                    // unlocked while an earlier one stays locked, whenever exoptioncondition is
                    // not in ascending order.
                    if (gamerscore >= exoptioncondition[1])
                    {
                        drawfont(0, chr_DISPLAY_SCORE, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        if (optioncursor == OPTIONMENU.SCORE)
                        {
                            drawarrow(stg.saveData.showscore);
                        }
                        if (stg.saveData.showscore)
                        {
                            drawfont(0, chr_ON, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                        else
                        {
                            drawfont(0, chr_OFF, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                    }
                    else
                    {
                        drawfont(0, chr_HATENA, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (gamerscore >= exoptioncondition[2])
                    {
                        drawfont(0, chr_DISPLAY_MULTIPLIER, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        if (optioncursor == OPTIONMENU.MULTIPLIER)
                        {
                            drawarrow(stg.saveData.showmultiplier);
                        }
                        if (stg.saveData.showmultiplier)
                        {
                            drawfont(0, chr_ON, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                        else
                        {
                            drawfont(0, chr_OFF, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                    }
                    else
                    {
                        drawfont(0, chr_HATENA, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (gamerscore >= exoptioncondition[3])
                    {
                        drawfont(0, chr_DISPLAY_RANK, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        if (optioncursor == OPTIONMENU.RANK)
                        {
                            drawarrow(stg.saveData.showrank);
                        }
                        if (stg.saveData.showrank)
                        {
                            drawfont(0, chr_ON, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                        else
                        {
                            drawfont(0, chr_OFF, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                    }
                    else
                    {
                        drawfont(0, chr_HATENA, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (gamerscore >= exoptioncondition[4])
                    {
                        drawfont(0, chr_DISPLAY_LASERMULTIPLIER, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        if (optioncursor == OPTIONMENU.LASERMULTIPLIER)
                        {
                            drawarrow(stg.saveData.showlasermultiplier);
                        }
                        if (stg.saveData.showlasermultiplier)
                        {
                            drawfont(0, chr_ON, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                        else
                        {
                            drawfont(0, chr_OFF, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                    }
                    else
                    {
                        drawfont(0, chr_HATENA, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (gamerscore >= exoptioncondition[5])
                    {
                        drawfont(0, chr_MULTIWINDOW, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        if (optioncursor == OPTIONMENU.MULTIWINDOW)
                        {
                            drawarrow(stg.saveData.multiwindow);
                        }
                        if (stg.saveData.multiwindow)
                        {
                            drawfont(0, chr_ON, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                        else
                        {
                            drawfont(0, chr_OFF, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                    }
                    else
                    {
                        drawfont(0, chr_HATENA, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    if (gamerscore >= exoptioncondition[6])
                    {
                        drawfont(0, chr_MULTIRANDOM, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        if (optioncursor == OPTIONMENU.MULTIRANDOM)
                        {
                            // multirandom is an integer level, not a flag, so it uses drawarrow2.
                            // Level 0 prints OFF, and any other level prints that number from
                            // chr_number2.
                            drawarrow2(stg.saveData.multirandom);
                        }
                        if (stg.saveData.multirandom == 0)
                        {
                            drawfont(0, chr_OFF, new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                        else
                        {
                            // multirandom is used directly as the chr_number2 index, unscaled,
                            // unlike the percentage rows. drawarrow2 hides '>' once it reaches
                            // 600.
                            drawfont(0, stg.chr_number2[stg.saveData.multirandom], new Vector2(optionposx + optionvaluex, optionposy + row * myspace), mfontspace, mfontsize, Color.White, -1, false);
                            row++;
                        }
                    }
                    else
                    {
                        drawfont(0, chr_HATENA, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                        row++;
                    }
                    // DEFAULT SETTING and EXIT follow the seven gated rows at rows 13 and 14. They
                    // keep that place whatever is unlocked, because locked rows still advance row.
                    drawfont(0, chr_DEFAULT_SETTING, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                    drawfont(0, chr_EXIT, new Vector2(optionposx, optionposy + row * myspace), mfontspace, mfontsize, Color.White, 1, false);
                    // The Japanese help strip is cut from the japanese sheet, one 32-pixel-high
                    // row per option cursor value. Row n starts at y = n * 32; for example, cursor
                    // 3 reads y 96 to 128.
                    if (stg.japanese)
                    {
                        // The bar covers the full display width at y 620. It is 32 pixels high and
                        // 70 percent opaque black, and the help row is drawn 4 pixels lower at x
                        // 128.
                        spriteBatch.Draw(stg.dot, new Rectangle(0, 620, stg.DISPLAYWIDTH, 32), new Color(0f, 0f, 0f, 0.7f));
                        // Cursor values 6 to 12 are the seven gated options. Each one maps to
                        // exoptioncondition[cursor - 6], so cursor 6 checks index 0 and cursor 12
                        // checks index 6. Values outside that range always show their own help
                        // row.
                        if ((int)optioncursor < 6 || (int)optioncursor > 12)
                        {
                            // Each help row is drawn twice at the same place. With alpha blending,
                            // the second pass strengthens the row's partially transparent pixels.
                            spriteBatch.Draw(japanese, new Vector2(128f, 624f), new Rectangle(0, (int)optioncursor * 32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                            spriteBatch.Draw(japanese, new Vector2(128f, 624f), new Rectangle(0, (int)optioncursor * 32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                        }
                        else
                        {
                            // For cursor 9 this checks exoptioncondition[3], the rank display
                            // threshold. Row 9 of the sheet is shown only once gamerscore reaches
                            // that threshold.
                            if (gamerscore >= exoptioncondition[(int)optioncursor - 6])
                            {
                                spriteBatch.Draw(japanese, new Vector2(128f, 624f), new Rectangle(0, (int)optioncursor * 32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                                spriteBatch.Draw(japanese, new Vector2(128f, 624f), new Rectangle(0, (int)optioncursor * 32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                            }
                            else
                            {
                                // A locked option shows row 15 of the sheet in place of its own
                                // help text.
                                spriteBatch.Draw(japanese, new Vector2(128f, 624f), new Rectangle(0, 15 * 32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                                spriteBatch.Draw(japanese, new Vector2(128f, 624f), new Rectangle(0, 15 * 32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                            }
                        }
                    }
                }
            }

            if (stg.gamemode == stg.GAMEMODE.INGAME)
            {

                // The 70 slots of efm.multidraw are aged and drawn only while the laser multiplier
                // display is on. While it is off, their life is not decremented here.
                if (stg.saveData.showlasermultiplier)
                {
                    // All 70 slots are visited every frame. A slot with life 0 or below is skipped
                    // entirely, so it is neither projected, moved nor drawn.
                    for (int i = 0; i < 70; i++)
                    {
                        if (stg.efm.multidraw[i].life > 0)
                        {
                            // The popup's world position is projected to the screen every frame,
                            // then pushed by the offsets below.
                            stg.efm.multidraw[i].spos = stg.camera.viewport.Project(stg.efm.multidraw[i].pos, stg.projection, stg.view, stg.camera.gamematrix);
                            // Life counts down only while the game is not paused, so paused popups
                            // stay frozen in place.
                            if (!stg.PAUSE)
                            {
                                stg.efm.multidraw[i].life--;
                            }
                            // shownmulti is both the index into stg.chr_multi and the driver of
                            // the popup's spacing and scale below.
                            int shownmulti = 1;
                            // In gametype 0, the shown number counts up by one per frame of age,
                            // capped at multi; for example, with multi 5 it shows 1, 2, 3, 4, 5,
                            // 5, and so on. In other types it ramps up over the first 30 frames
                            // and holds at multi once life drops below 30. For example, at life 45
                            // with multi 8, it shows (int)(8 * 15 / 30) = 4. It is kept at least
                            // 1.
                            if (stg.gametype == 0)
                            {
                                // Life is at most 60 here, so shownmulti stays at or above 0. A life
                                // value above 60 would give a negative chr_multi index.
                                shownmulti = 60 - stg.efm.multidraw[i].life;
                                // No lower bound of 1 is applied in this branch. At life 60
                                // shownmulti is 0, and chr_multi[0] is drawn.
                                if (shownmulti > stg.efm.multidraw[i].multi)
                                {
                                    shownmulti = stg.efm.multidraw[i].multi;
                                }
                            }
                            else
                            {
                                // Outside gametype 0 the full multi is shown for lives 29 down to
                                // 1. At life 30 the ramp already gives multi * 30 / 30 = multi.
                                if (stg.efm.multidraw[i].life < 30)
                                {
                                    shownmulti = stg.efm.multidraw[i].multi;
                                }
                                else
                                {
                                    // The division by 30.0f keeps the fraction before the
                                    // truncating cast. For example, life 50 with multi 9 gives
                                    // (int)(9 * 10 / 30) = 3.
                                    shownmulti = (int)(stg.efm.multidraw[i].multi * ((60 - stg.efm.multidraw[i].life) / 30.0f));
                                }
                                if (shownmulti > stg.efm.multidraw[i].multi)
                                {
                                    shownmulti = stg.efm.multidraw[i].multi;
                                }
                                // This lower bound keeps early frames from showing 0. With multi 2
                                // at life 59, the ramp gives (int)(2 / 30) = 0, which is raised to
                                // 1.
                                if (shownmulti < 1)
                                {
                                    shownmulti = 1;
                                }
                            }
                            // The popup drifts up and to the right by one pixel on each axis per
                            // frame of age; at life 40 it has moved 20 pixels on each.
                            stg.efm.multidraw[i].spos.X += 60f - stg.efm.multidraw[i].life;
                            stg.efm.multidraw[i].spos.Y -= 60f - stg.efm.multidraw[i].life;
                            // During the last 8 frames of life, the vertical scale is multiplied
                            // by life * 0.1, so the text flattens before it disappears. At life 8
                            // the height is 0.8 of normal.
                            if (stg.efm.multidraw[i].life > 8)
                            {
                                // In ENDLESS, multipliers of 16 and above get a pulsing colour
                                // driven by stagecnt; all others use a fixed pink.
                                if (stg.gametype == stg.GAMETYPE.ENDLESS && shownmulti >= 16)
                                {
                                    // Spacing is 30 + 2 * shownmulti and scale is 1.5 + 0.15 *
                                    // shownmulti, so a multiplier of 10 draws with spacing 50 at
                                    // 3.0 scale. The pulse takes the absolute sine of stagecnt *
                                    // 40 degrees, which repeats every 4.5 stagecnt ticks. Red and
                                    // blue range from 0.7 to 1.0 and green from 0.4 to 0.6.
                                    drawfont(2, stg.chr_multi[shownmulti], new Vector2(stg.efm.multidraw[i].spos.X, stg.efm.multidraw[i].spos.Y), (int)(30f + shownmulti * 2f), new Vector2(1.5f + shownmulti * 0.15f, 1.5f + shownmulti * 0.15f), new Color((float)Math.Abs(Math.Sin(MathHelper.ToRadians(stg.stagecnt * 40f))) * 0.3f + 0.7f, (float)Math.Abs(Math.Sin(MathHelper.ToRadians(stg.stagecnt * 40f))) * 0.2f + 0.4f, (float)Math.Abs(Math.Sin(MathHelper.ToRadians(stg.stagecnt * 40f))) * 0.3f + 0.7f, 1f), 1, false);
                                }
                                else
                                {
                                    // Font 2 with the fixed colour (255, 150, 255) is used for
                                    // every multiplier below 16, and for all multipliers outside
                                    // ENDLESS.
                                    drawfont(2, stg.chr_multi[shownmulti], new Vector2(stg.efm.multidraw[i].spos.X, stg.efm.multidraw[i].spos.Y), (int)(30f + shownmulti * 2f), new Vector2(1.5f + shownmulti * 0.15f, 1.5f + shownmulti * 0.15f), new Color(255, 150, 255), 1, false);
                                }
                            }
                            else
                            {
                                if (stg.gametype == stg.GAMETYPE.ENDLESS && shownmulti >= 16)
                                {
                                    // In this last phase the width factor is 0.1 per step instead
                                    // of 0.15, so a multiplier of 10 narrows from 3.0 to 2.5 wide.
                                    // The height is 2.5 * life * 0.1, which gives 2.0 at life 8
                                    // and 0.25 at life 1.
                                    drawfont(2, stg.chr_multi[shownmulti], new Vector2(stg.efm.multidraw[i].spos.X, stg.efm.multidraw[i].spos.Y), (int)(30f + shownmulti * 2f), new Vector2(1.5f + shownmulti * 0.1f, (1.5f + shownmulti * 0.1f) * stg.efm.multidraw[i].life * 0.1f), new Color((float)Math.Abs(Math.Sin(MathHelper.ToRadians(stg.stagecnt * 40f))) * 0.3f + 0.7f, (float)Math.Abs(Math.Sin(MathHelper.ToRadians(stg.stagecnt * 40f))) * 0.2f + 0.4f, (float)Math.Abs(Math.Sin(MathHelper.ToRadians(stg.stagecnt * 40f))) * 0.3f + 0.7f, 1f), 1, false);
                                }
                                else
                                {
                                    drawfont(2, stg.chr_multi[shownmulti], new Vector2(stg.efm.multidraw[i].spos.X, stg.efm.multidraw[i].spos.Y), (int)(30f + shownmulti * 2f), new Vector2(1.5f + shownmulti * 0.1f, (1.5f + shownmulti * 0.1f) * stg.efm.multidraw[i].life * 0.1f), new Color(255, 150, 255), 1, false);
                                }
                            }
                        }
                    }
                }

                // While the cheat flag is set the score is forced to 0 every frame, so this runs
                // before the score is drawn.
                if (stg.gsys.cheatflag)
                {
                    stg.gsys.score = 0;
                }
                if (stg.saveData.showscore)
                {
                    // The score label and all three digit groups add uiquake to their positions,
                    // so they shake together.
                    drawfont(0, chr_SCORE, new Vector2(750f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, 1, false);
                    // The score is split into groups of up to four digits; for example, 1234567890
                    // becomes 12, 3456 and 7890. A group is drawn from chr_number2 when it is the
                    // leading group and has fewer than four digits. Otherwise chr_number is used,
                    // presumably a zero-padded form, so inner groups keep their leading zeros.
                    int highgroup = stg.gsys.score / 100000000;
                    int middlegroup = (stg.gsys.score - highgroup * 100000000) / 10000;
                    int lowgroup = stg.gsys.score % 10000;
                    // For score 50000: highgroup is 0, middlegroup is 5 and lowgroup is 0.
                    if (highgroup < 1000)
                    {
                        ch0 = stg.chr_number2[highgroup];
                    }
                    else
                    {
                        ch0 = stg.chr_number[highgroup];
                    }
                    // The score < 100000000 test switches the middle group to chr_number as soon
                    // as a high group exists. For example, score 100050000 draws its middle group
                    // 5 from chr_number[5].
                    if (middlegroup < 1000 && stg.gsys.score < 100000000)
                    {
                        ch1 = stg.chr_number2[middlegroup];
                    }
                    else
                    {
                        ch1 = stg.chr_number[middlegroup];
                    }
                    // The low group uses chr_number2 only while the whole score is below 10000.
                    // For score 50000 the low group 0 is drawn from chr_number[0].
                    if (lowgroup < 1000 && stg.gsys.score < 10000)
                    {
                        ch2 = stg.chr_number2[lowgroup];
                    }
                    else
                    {
                        ch2 = stg.chr_number[lowgroup];
                    }
                    // The low group is always drawn, at x 1100. The groups to its left, at 1020
                    // and 940, appear only when needed, 80 pixels apart.
                    drawfont(0, ch2, new Vector2(1100f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, -1, false);
                    // An all-zero middle group is skipped unless a higher group exists. In that
                    // case chr_number[0] fills the gap.
                    if (middlegroup > 0)
                    {
                        drawfont(0, ch1, new Vector2(1020f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, -1, false);
                    }
                    else if (stg.gsys.score >= 100000000)
                    {
                        drawfont(0, stg.chr_number[0], new Vector2(1020f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, -1, false);
                    }
                    // With score 50000 only two groups appear: chr_number2[5] at 1020 and
                    // chr_number[0] at 1100.
                    if (highgroup > 0)
                    {
                        drawfont(0, ch0, new Vector2(940f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, -1, false);
                    }
                }
                // The item count appears only in gametype 0 with the multiplier display on. It
                // reuses the ch1 and ch2 fields that the score block also writes.
                if (stg.saveData.showmultiplier && stg.gametype == 0)
                {
                    drawfont(0, chr_x, new Vector2(150f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, 1, false);
                    // The item count is split into a high part and a low four-digit part, using
                    // the same padding rule as the score.
                    int highpart = stg.gsys.itemgetcnt / 10000;
                    int lowpart = stg.gsys.itemgetcnt % 10000;
                    // For example, itemgetcnt 123456 gives highpart 12, drawn from chr_number2 at
                    // x 190, and lowpart 3456, drawn from chr_number at x 270.
                    if (highpart < 1000)
                    {
                        ch1 = stg.chr_number2[highpart];
                    }
                    else
                    {
                        ch1 = stg.chr_number[highpart];
                    }
                    if (lowpart < 1000 && stg.gsys.itemgetcnt < 10000)
                    {
                        ch2 = stg.chr_number2[lowpart];
                    }
                    else
                    {
                        ch2 = stg.chr_number[lowpart];
                    }
                    drawfont(0, ch2, new Vector2(270f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, -1, false);
                    // highpart is drawn only when it is above 0, so counts under 10000 show a
                    // single group.
                    if (highpart > 0)
                    {
                        drawfont(0, ch1, new Vector2(190f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, -1, false);
                    }
                }

                if (stg.saveData.showscore && stg.gametype == stg.GAMETYPE.ENDLESS)
                {
                    // The life value is clamped to 0 in place, because it is used as an index into
                    // chr_number2.
                    if (stg.jiki.life < 0)
                    {
                        stg.jiki.life = 0;
                    }

                    drawfont(0, chr_LIFE, new Vector2(100f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, 1, false);
                    // The life number is drawn with alignment 1 at x 210, the same alignment as
                    // its label. The score groups use -1.
                    drawfont(0, stg.chr_number2[stg.jiki.life], new Vector2(210f, 100f) + uiquake, 20, new Vector2(1f, 1f), uicolor, 1, false);
                }

                // The boost labels share the life display's conditions: showscore must be on and
                // gametype must be ENDLESS.
                if (stg.saveData.showscore && stg.gametype == stg.GAMETYPE.ENDLESS)
                {
                    // Each active boost timer shows its own label at a fixed x along y 638. The
                    // labels do not shift to close gaps when some timers are at 0.
                    if (stg.gsys.shotboostcnt > 0)
                    {
                        drawfont(0, chr_SHOT, new Vector2(92f, 638f) + uiquake, 16, new Vector2(0.9f, 1.2f), uicolor, 1, false);
                    }
                    if (stg.gsys.laserboostcnt > 0)
                    {
                        drawfont(0, chr_LASER, new Vector2(195f, 638f) + uiquake, 15, new Vector2(0.9f, 1.2f), uicolor, 1, false);
                    }
                    if (stg.gsys.doubleshotcnt > 0)
                    {
                        drawfont(0, chr_DOUBLE, new Vector2(303f, 638f) + uiquake, 14, new Vector2(0.8f, 1.2f), uicolor, 1, false);
                    }
                    if (stg.gsys.reflectforcecnt > 0)
                    {
                        drawfont(0, chr_REFLECT, new Vector2(410f, 638f) + uiquake, 13, new Vector2(0.7f, 1.2f), uicolor, 1, false);
                    }
                    if (stg.gsys.slowcnt > 0)
                    {
                        drawfont(0, chr_SLOW, new Vector2(531f, 638f) + uiquake, 16, new Vector2(0.9f, 1.2f), uicolor, 1, false);
                    }

                }

                if (stg.saveData.showrank && stg.gametype == 0)
                {
                    // The rank number is drawn in font 2 at three times scale near the lower
                    // right. stg.gsys.rank is used unclamped as the chr_number2 index.
                    drawfont(2, stg.chr_number2[stg.gsys.rank], new Vector2(1050f, 650f) + uiquake, 20, new Vector2(3f, 3f), uicolor2, 1, false);
                    // rankcount is capped at 4999 here, but only while the rank display is on in
                    // gametype 0.
                    if (stg.gsys.rankcount >= 5000)
                    {
                        stg.gsys.rankcount = 4999;
                    }
                }

                if (stg.saveData.showmultiplier && stg.gametype == stg.GAMETYPE.ENDLESS)
                {
                    // The ENDLESS multiplier is clamped to 16 in place. Times 100 this gives at
                    // most index 1600, so 16.0 is drawn from chr_number as "1600", and the
                    // separate dot is drawn as part of the value.
                    if (stg.gsys.infinitemultiplier > 16f)
                    {
                        stg.gsys.infinitemultiplier = 16f;
                    }


                    // The cast truncates, so 3.456 becomes 345 and the third decimal is dropped.
                    int scaledmultiplier = (int)(stg.gsys.infinitemultiplier * 100f);



                    // Values below 10.00 (a scaled value under 1000) use chr_number2, without
                    // padding.
                    if (scaledmultiplier < 1000)
                    {
                        // A multiplier of 3.5 becomes 350 and is drawn from chr_number2[350]. A
                        // multiplier of 12.25 becomes 1225 and uses chr_number[1225].
                        drawinfmulti(2, stg.chr_number2[scaledmultiplier], new Vector2(1100f, 650f) + uiquake, 50, new Vector2(2.5f, 3f), uicolor2, -1, false);
                    }
                    else
                    {
                        drawinfmulti(2, stg.chr_number[scaledmultiplier], new Vector2(1100f, 650f) + uiquake, 50, new Vector2(2.5f, 3f), uicolor2, -1, false);
                    }


                    // The dot glyph is drawn at x 1025, 75 pixels left of the number's anchor at
                    // 1100. The chr_bonus label and the bonus count sit at 1035 and 1044 in
                    // smaller sizes, and the count uses font 1.
                    drawfont(2, chr_dot, new Vector2(1025f, 655f) + uiquake, 50, new Vector2(2.5f, 3f), uicolor2, -1,false);
                    drawfont(2, chr_bonus, new Vector2(1035f, 650f) + uiquake, 14, new Vector2(0.8f, 0.9f), uicolor2, -1,false);
                    // bonuscnt is used directly as the chr_number2 index.
                    drawfont(1, stg.chr_number2[stg.gsys.bonuscnt], new Vector2(1044f, 666f) + uiquake, 20, new Vector2(1f, 0.8f), uicolor2, -1,false);

                }
                // GAME OVER fades in as resultcnt falls. The alpha is (180 - resultcnt) * 0.0055,
                // which gives about 0.99 at resultcnt 0. It is drawn twice to strengthen it.
                if (stg.gametype == stg.GAMETYPE.ENDLESS && stg.gsys.resultcnt > 0)
                {
                    drawfont(0, chr_GAMEOVER, new Vector2(500f, 360f), 30, new Vector2(1.5f, 1.5f), new Color(1f, 1f, 1f, (180 - stg.gsys.resultcnt) * 0.0055f), 1, false);
                    drawfont(0, chr_GAMEOVER, new Vector2(500f, 360f), 30, new Vector2(1.5f, 1.5f), new Color(1f, 1f, 1f, (180 - stg.gsys.resultcnt) * 0.0055f), 1, false);
                }

                // messagerow counts only the active bonus messages, so they stack in consecutive
                // 30-pixel rows with no gaps for empty slots.
                int messagerow = 0;
                // The ten slots are scanned in index order. A lower-numbered active slot is
                // therefore always drawn above a higher-numbered one, whatever order the messages
                // started in.
                for (int j = 0; j < 10; j++)
                {
                    if (stg.itm.bonusmessage[j].life > 0)
                    {
                        if (!stg.PAUSE)
                        {
                            // The decrement happens before the slide offset is computed, so a
                            // message stored with life L is first drawn using L - 1.
                            stg.itm.bonusmessage[j].life--;
                        }
                        int slideoffset = 0;
                        // During the first frames of a message (life above 170), it slides in from
                        // the right at 20 pixels per frame; at life 175 it sits 100 pixels to the
                        // right.
                        if (stg.itm.bonusmessage[j].life > 170)
                        {
                            slideoffset = (stg.itm.bonusmessage[j].life - 170) * 20;
                        }
                        // Types 0 to 9 each pick one label. Any other type draws nothing and takes
                        // no row, though its life still counts down.
                        switch (stg.itm.bonusmessage[j].type)
                        {
                            case 0:
                                // All bonus labels share x 800 plus the slide, spacing 20, a 1.1
                                // by 1.3 scale and a colour from stg.func.getcolor2 driven by
                                // stagecnt * 30.
                                drawfont(0, chr_bonus_enemy, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                            case 1:
                                drawfont(0, chr_bonus_nomiss, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                            case 2:
                                drawfont(0, chr_bonus_500_bullet, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                            case 3:
                                drawfont(0, chr_bonus_5nomiss, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                            case 4:
                                drawfont(0, chr_bonus_10nomiss, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                            case 5:
                                drawfont(0, chr_bonus_reflect, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                            case 6:
                                drawfont(0, chr_bonus_nicerecovery, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                            case 7:
                                drawfont(0, chr_bonus_quickdestruction, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                            case 8:
                                drawfont(0, chr_bonus_stealth, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                            case 9:
                                drawfont(0, chr_bonus_overdriver, new Vector2(800 + slideoffset, 200 + messagerow * 30), 20, new Vector2(1.1f, 1.3f), stg.func.getcolor2(stg.stagecnt * 30), 1,false);
                                messagerow++;
                                break;
                        }
                    }
                }
                if (stg.gametype == 0)
                {
                    // Miss messages are aged and drawn only in gametype 0. All live ones of the
                    // same type share one x, so two of the same type and age overlap exactly.
                    for (int k = 0; k < 128; k++)
                    {
                        if (stg.itm.missmessage[k].life > 0)
                        {
                            if (!stg.PAUSE)
                            {
                                stg.itm.missmessage[k].life--;
                            }
                            switch (stg.itm.missmessage[k].type)
                            {
                                case 0:
                                    // Miss penalties fall 4 pixels per frame. The offset assumes
                                    // life starts at 20.
                                    drawfont(0, chr_MINUS_20, new Vector2(210f, 100 + (20 - stg.itm.missmessage[k].life) * 4), 20, new Vector2(1f, 1f), new Color(255, 50, 100), 1,false);
                                    break;
                                case 1:
                                    // The -100 label starts 20 pixels further left than the -20
                                    // label. Both fall at the same rate and reach y 140 at life
                                    // 10.
                                    drawfont(0, chr_MINUS_100, new Vector2(190f, 100 + (20 - stg.itm.missmessage[k].life) * 4), 20, new Vector2(1f, 1f), new Color(255, 50, 100), 1,false);
                                    break;
                            }
                        }
                    }
                }
                if (stg.gametype == 0)
                {
                    // During warp frames 11 to 69, a flash follows a sine curve. In gametype 0 it
                    // is white and its phase is scaled by bgbright. In other types it is black,
                    // with up to 0.5 alpha.
                    if (stg.stagewarpcnt < 70 && stg.stagewarpcnt > 10)
                    {
                        // With bgbright 1 the angle runs from 3 to 177 degrees over warp frames 11
                        // to 69 and peaks near frame 40, where alpha reaches 0.2. With bgbright 0
                        // the alpha stays 0. With bgbright 0.5 the angle only reaches 88.5
                        // degrees, so the flash rises without fading back.
                        spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(1f, 1f, 1f, (float)Math.Sin(MathHelper.ToRadians((stg.stagewarpcnt - 10) * 3f * stg.saveData.bgbright)) * 0.2f));
                    }
                }
                else
                {
                    if (stg.stagewarpcnt < 70 && stg.stagewarpcnt > 10)
                    {
                        // Here the angle is not scaled. The black overlay reaches 0.5 alpha at
                        // frame 40 and falls back to about 0.026 at frame 69.
                        spriteBatch.Draw(stg.dot, new Rectangle(0, 0, stg.DISPLAYWIDTH, stg.DISPLAYHEIGHT), new Color(0f, 0f, 0f, (float)Math.Sin(MathHelper.ToRadians((stg.stagewarpcnt - 10) * 3f)) * 0.5f));
                    }
                    // The WAVE banner shows while a warp is running, or during the first 100
                    // frames of a stage. In the latter case it uses 100 - stagecnt as the timer.
                    if (stg.stagewarpcnt > 0 || stg.stagecnt < 100)
                    {
                        // The banner is hidden once jiki.life is 0 or below.
                        if (stg.jiki.life > 0)
                        {
                            int bannertimer = stg.stagewarpcnt;
                            if (stg.stagecnt < 100)
                            {
                                // At stage start the timer counts down as stagecnt rises: stagecnt
                                // 0 gives 100 and stagecnt 99 gives 1.
                                bannertimer = 100 - stg.stagecnt;
                            }
                            int bannerx = 500;
                            // The number shown is the next wave while the warp timer is 50 or
                            // more. Once it falls below 50, or at stage start, it is the current
                            // wave.
                            int shownwave = stg.gsys.wave + 1;
                            if (stg.stagecnt < 100)
                            {
                                shownwave = stg.gsys.wave;
                            }
                            if (bannertimer < 50)
                            {
                                shownwave = stg.gsys.wave;
                            }
                            // The banner slides in from the left above 80 and out to the right
                            // below 20, at 40 pixels per frame; at timer 90 its x is 500 - 400 =
                            // 100.
                            if (bannertimer > 80)
                            {
                                // At timer 100 this puts the banner at x -300, off the left edge.
                                // For timers from 20 to 80 it rests at x 500.
                                bannerx = 500 - (bannertimer - 80) * 40;
                            }
                            if (bannertimer < 20)
                            {
                                // At timer 1 the banner is at x 1260 and its number at 1460.
                                bannerx = 500 + (20 - bannertimer) * 40;
                            }
                            drawfont(0, chr_WAVE, new Vector2(bannerx, 360f) + uiquake, 30, new Vector2(1.5f, 1.5f), uicolor, 1,false);
                            // Unlike the WAVE label, the wave number is not offset by uiquake.
                            drawfont(0, stg.chr_number2[shownwave], new Vector2(bannerx + 200, 360f), 30, new Vector2(1.5f, 1.5f), uicolor, 1, false);
                        }
                    }
                }
            }

            if (stg.gamemode == stg.GAMEMODE.CREDIT)
            {

                // Credits use the shared heading style. Each credit line is placed from menuposx
                // and menuposy, 160 pixels above the menu base.
                drawfont(0, chr_CREDITS, new Vector2(500f, 120f), mfontspace+8, new Vector2(1.5f, 1.8f), Color.White, 1, false);


                int row = 0;
                // Lines fall on rows 0, 1, 3, 5, 6 and 9, and the extra increments leave blank
                // rows between them. Rows 0, 1 and 5 start at menuposx - 200, rows 3 and 6 at
                // menuposx + 200, and the last line at menuposx - 50 at a smaller 1.2 scale.
                drawfont(0, chr_credit1, new Vector2(menuposx - 200, menuposy + row * myspace - 160), mfontspace+4, new Vector2(1.4f, 1.4f), Color.White, 1, false);
                row++;
                drawfont(0, chr_credit2, new Vector2(menuposx - 200, menuposy + row * myspace - 160), mfontspace+4, new Vector2(1.4f, 1.4f), Color.White, 1, false);
                row++;
                row++;
                drawfont(0, chr_credit3, new Vector2(menuposx + 200, menuposy + row * myspace - 160), mfontspace + 4, new Vector2(1.4f, 1.4f), Color.White, 1, false);
                row++;
                row++;
                drawfont(0, chr_credit4, new Vector2(menuposx - 200, menuposy + row * myspace - 160), mfontspace + 4, new Vector2(1.4f, 1.4f), Color.White, 1, false);
                row++;
                drawfont(0, chr_credit5, new Vector2(menuposx + 200, menuposy + row * myspace - 160), mfontspace + 4, new Vector2(1.4f, 1.4f), Color.White, 1, false);
                row++;
                row++;
                row++;
                drawfont(0, chr_credit6, new Vector2(menuposx-50, menuposy + row * myspace - 160), mfontspace, new Vector2(1.2f, 1.2f), Color.White, 1, false);
                row++;

            }

            if (stg.gamemode == stg.GAMEMODE.HOWTOPLAY)
            {
                drawfont(0, chr_HOW_TO_PLAY, new Vector2(500f, 120f), mfontspace+8, new Vector2(1.5f, 1.8f), Color.White, 1, false);

                // The pad picture appears only on page 0, at (128, 180). The other pages show only
                // the heading, the page label and the arrows here.
                if (howtopage == 0)
                {
                    spriteBatch.Draw(pad,new Vector2(128,180),Color.White);
                }
                // Only howtopage values 0 to 3 have a page label; any other value leaves the label
                // out.
                switch (howtopage)
                {
                    case 0:
                        drawfont(0, chr_page1, new Vector2(570f, 670f), mfontspace, new Vector2(1f, 1.2f), Color.White, 1,false);
                        break;
                    case 1:
                        drawfont(0, chr_page2, new Vector2(570f, 670f), mfontspace, new Vector2(1f, 1.2f), Color.White, 1,false);
                        break;
                    case 2:
                        drawfont(0, chr_page3, new Vector2(570f, 670f), mfontspace, new Vector2(1f, 1.2f), Color.White, 1, false);
                        break;
                    case 3:
                        drawfont(0, chr_page4, new Vector2(570f, 670f), mfontspace, new Vector2(1f, 1.2f), Color.White, 1, false);
                        break;
                }
                // The arrows blink: they show for 29 of every 50 frames, when the remainder is 21
                // to 49.
                if (stg.gamemodecnt % 50 > 20)
                {
                    // Both arrows are drawn on every page, including the first and the last. They
                    // use font 2 at three times scale, tinted uiwater.
                    drawfont(2, chr_RIGHT, new Vector2(1140f, 410f), 20, new Vector2(3f, 3f), uiwater, 1,false);
                }
                if (stg.gamemodecnt % 50 > 20) { 
                    drawfont(2, chr_LEFT, new Vector2(40f, 410f), 20, new Vector2(3f, 3f), uiwater, 1,false);
                }
                
            }

            if (stg.gamemode == stg.GAMEMODE.GALLERY)
            {
                // In this branch row is shared by the menu and the sound room blocks; the record
                // view counts with recordrow instead.
                int row = 0;
                // Three flags select the gallery view. The menu shows only when none of them is
                // set, and each of the other views is tested on its own.
                if (!playstatus && !jisseki && !soundroom)
                {
                    drawfont(0, chr_GALLERY, new Vector2(500f, 120f), mfontspace+8, new Vector2(1.5f, 1.8f), Color.White, 1,false);
                    // Gallery rows sit 50 pixels above menuposy + row * myspace, and the arrow
                    // applies the same -50 to gallerycursor. So the GALLERYMENU values have to
                    // follow the row order PLAYRECORD, TROPHIES, SOUNDROOM, EXIT.
                    drawfont(0, chr_arrow, new Vector2(menuposx - 50, menuposy + (int)gallerycursor * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, chr_PLAYRECORD, new Vector2(menuposx, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                    drawfont(0, chr_TROPHIES, new Vector2(menuposx, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                    drawfont(0, chr_SOUNDROOM, new Vector2(menuposx, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                    drawfont(0, chr_EXIT, new Vector2(menuposx, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                }
                if (soundroom)
                {
                    drawfont(0, chr_SOUNDROOM, new Vector2(500f, 120f), mfontspace+8, new Vector2(1.5f, 1.8f), Color.White, 1,false);
                    // row is still 0 here, because the menu block above is skipped whenever
                    // soundroom is set. The track row is therefore row 0 and EXIT is row 1.
                    drawfont(0, chr_arrow, new Vector2(menuposx - 50, menuposy + (int)soundcursor * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                    drawfont(0, chr_SOUNDTITLE, new Vector2(menuposx, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                    if (soundcursor == SOUNDMENU.SOUND)
                    {
                        if (stg.gamemodecnt % 50 > 20)
                        {
                            // The track selector arrows sit at menuposx + 170 and + 490 and blink
                            // together, with no end check. The track names between them use
                            // per-name x offsets from 200 to 260.
                            drawfont(0, ">", new Vector2(menuposx + 490, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                        }
                        if (stg.gamemodecnt % 50 > 20)
                        {
                            drawfont(0, "<", new Vector2(menuposx + 170, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                        }
                    }
                    // soundtestnum is read through stg.userinterface. A value outside 0 to 4 draws
                    // no name and skips the increment, so EXIT then lands on row 0 under the track
                    // label.
                    switch (stg.userinterface.soundtestnum)
                    {
                        case 0:
                            drawfont(0, chr_TITLE, new Vector2(menuposx + 250, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                            row++;
                            break;
                        case 1:
                            drawfont(0, chr_SHORT1, new Vector2(menuposx + 220, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                            row++;
                            break;
                        case 2:
                            drawfont(0, chr_INFINITE1, new Vector2(menuposx + 200, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                            row++;
                            break;
                        case 3:
                            drawfont(0, chr_INFINITE2, new Vector2(menuposx + 260, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                            row++;
                            break;
                        case 4:
                            drawfont(0, chr_INFINITE3, new Vector2(menuposx + 250, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                            row++;
                            break;
                    }
                    drawfont(0, chr_EXIT, new Vector2(menuposx, menuposy + row * myspace - 50), mfontspace, mfontsize, Color.White, 1, false);
                    row++;
                }
                // The trial-mode notice is cleared as soon as the gallery cursor leaves SOUNDROOM.
                if (trialmodemessagecnt > 0 && gallerycursor != GALLERYMENU.SOUNDROOM)
                {
                    trialmodemessagecnt = 0;
                }
                // The notice is drawn only in Japanese, from row 29 of japanese_j over a bar at y
                // 600. In English nothing is shown for it here.
                if (trialmodemessagecnt > 0 && gallerycursor == GALLERYMENU.SOUNDROOM && stg.japanese)
                {
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 600, stg.DISPLAYWIDTH, 32), new Color(0f, 0f, 0f, 0.7f));

                    spriteBatch.Draw(japanese_j, new Vector2(128f, 604f), new Rectangle(0, 29*32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                    spriteBatch.Draw(japanese_j, new Vector2(128f, 604f), new Rectangle(0, 29 * 32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                }
                if (playstatus)
                {
                    // Records use their own base, recordposx and recordposy, and have no cursor.
                    // Values sit at recordposx + recordvaluex with alignment -1.
                    int recordrow = 0;
                    drawfont(0, chr_PLAYRECORD, new Vector2(500f, 120f), mfontspace+8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    drawfont(0, chr_SHORT_RANGE_playtime, new Vector2(recordposx, recordposy + recordrow * myspace), mfontspace-4, mfontsize, Color.White, 1, false);
                    // The stored playtime is in frames at 60 per second, so 216000 frames make one
                    // hour. For example, 230000 frames shows 01:03:53.
                    int hours = stg.saveData.playtime_arcade / 216000;
                    // minutes is the remainder after whole hours divided by 3600 frames, and
                    // seconds is the remainder after whole minutes divided by 60. Each of the two
                    // therefore stays below 60.
                    int minutes = stg.saveData.playtime_arcade % 216000 / 3600;
                    int seconds = stg.saveData.playtime_arcade % 216000 % 3600 / 60;
                    // Hours are not capped, so past 99 hours that field grows to three digits, for
                    // example 100:00:00.
                    drawfont(0, returntime(hours) + ":" + returntime(minutes) + ":" + returntime(seconds), new Vector2(recordposx + recordvaluex, recordposy + recordrow * myspace), mfontspace, mfontsize, Color.White, -1, false);
                    recordrow++;

                    drawfont(0, chr_INFINITE_RANGE_playtime, new Vector2(recordposx, recordposy + recordrow * myspace), mfontspace - 4, mfontsize, Color.White, 1, false);
                    // The same conversion is repeated for playtime_endless, reusing the three
                    // variables.
                    hours = stg.saveData.playtime_endless / 216000;
                    minutes = stg.saveData.playtime_endless % 216000 / 3600;
                    seconds = stg.saveData.playtime_endless % 216000 % 3600 / 60;
                    drawfont(0, returntime(hours) + ":" + returntime(minutes) + ":" + returntime(seconds), new Vector2(recordposx + recordvaluex, recordposy + recordrow * myspace), mfontspace, mfontsize, Color.White, -1, false);
                    recordrow++;

                    drawfont(0, chr_SHORT_RANGE_play_count, new Vector2(recordposx, recordposy + recordrow * myspace), mfontspace-4, mfontsize, Color.White, 1, false);
                    // Counts are printed with ToString at spacing mfontspace - 2, so they can run
                    // to any number of digits without a table lookup.
                    drawfont(0, stg.saveData.playcount_arcade.ToString(), new Vector2(recordposx + recordvaluex, recordposy + recordrow * myspace), mfontspace-2, mfontsize, Color.White, -1, false);
                    recordrow++;

                    drawfont(0, chr_INFINITE_RANGE_play_count, new Vector2(recordposx, recordposy + recordrow * myspace), mfontspace-4, mfontsize, Color.White, 1, false);
                    drawfont(0, stg.saveData.playcount_endless.ToString(), new Vector2(recordposx + recordvaluex, recordposy + recordrow * myspace), mfontspace-2, mfontsize, Color.White, -1, false);
                    recordrow++;

                    drawfont(0, chr_Enemy_destroyed, new Vector2(recordposx, recordposy + recordrow * myspace), mfontspace - 4, mfontsize, Color.White, 1, false);
                    // Entries 2, 5 and 6 of saveData.jisseki feed the enemy, bullet and multiplier
                    // item totals. The trophy progress bars below use the same entries for
                    // trophies 2, 5 and 6.
                    drawfont(0, stg.saveData.jisseki[2].ToString(), new Vector2(recordposx + recordvaluex, recordposy + recordrow * myspace), mfontspace - 2, mfontsize, Color.White, -1, false);
                    recordrow++;

                    drawfont(0, chr_Bullet_destroyed, new Vector2(recordposx, recordposy + recordrow * myspace), mfontspace - 4, mfontsize, Color.White, 1, false);
                    drawfont(0, stg.saveData.jisseki[5].ToString(), new Vector2(recordposx + recordvaluex, recordposy + recordrow * myspace), mfontspace - 2, mfontsize, Color.White, -1, false);
                    recordrow++;

                    drawfont(0, chr_Multiplier_item_got, new Vector2(recordposx, recordposy + recordrow * myspace), mfontspace - 4, mfontsize, Color.White, 1, false);
                    drawfont(0, stg.saveData.jisseki[6].ToString(), new Vector2(recordposx + recordvaluex, recordposy + recordrow * myspace), mfontspace - 2, mfontsize, Color.White, -1, false);
                    recordrow++;

                    drawfont(0, chr_Misscount, new Vector2(recordposx, recordposy + recordrow * myspace), mfontspace - 4, mfontsize, Color.White, 1, false);
                    drawfont(0, stg.saveData.hidan.ToString(), new Vector2(recordposx + recordvaluex, recordposy + recordrow * myspace), mfontspace - 2, mfontsize, Color.White, -1, false);
                    recordrow++;
                }
                // The trophy view reads gamerscore again through stg.jisseki, separately from the
                // option screen's read.
                if (jisseki)
                {
                    drawfont(0, chr_TROPHIES, new Vector2(500f, 120f), mfontspace+8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    int gamerscore = stg.jisseki.getgamerscore();
                    // The gamerscore is drawn from chr_number2 with alignment -1 at x 660, and the
                    // 'G' with alignment 1 at x 680.
                    drawfont(0, stg.chr_number2[gamerscore], new Vector2(660f, 160f), mfontspace+6, new Vector2(1.3f, 1.3f), Color.White, -1, false);
                    drawfont(0, "G", new Vector2(680f, 160f), mfontspace+6, new Vector2(1.3f, 1.3f), Color.White, 1, false);
                    // slidex starts at 0 on every call. Once changecnt is past 100 it is never
                    // assigned, so no tile is offset.
                    int slidex = 0;
                    // The grid has 3 rows of 7 tiles, 21 trophies numbered tilecolumn + 7 *
                    // tilerow; row 1, column 2 is trophy 9. Each tile is drawn at (196 + column *
                    // 128, 170 + row * 128) and cut from the same cell of the sheet.
                    for (int tilerow = 0; tilerow < 3; tilerow++)
                    {
                        for (int tilecolumn = 0; tilecolumn < 7; tilecolumn++)
                        {
                            // The trophy tiles slide in from the right while changecnt is 100 or
                            // less, and each column starts 100 pixels further out. Once changecnt
                            // passes 100, slidex keeps its last value; it is 0 only for column 0 at
                            // the moment changecnt reaches 100.
                            if (changecnt <= 100)
                            {
                                // slidex reaches 0 when changecnt equals 10 + tilecolumn. At
                                // changecnt 5, column 0 is 500 pixels to the right and column 6 is
                                // 1100, and from changecnt 16 every column is in place.
                                slidex = 1000 - changecnt * 100 + tilecolumn * 100;
                            }
                            // The clamp holds each tile at its grid position once changecnt is
                            // past 10 + tilecolumn.
                            if (slidex < 0)
                            {
                                slidex = 0;
                            }
                            // A locked trophy is drawn as the locked tile, plus an unlocked strip
                            // rising from the bottom. The strip's height is its progress out of
                            // that trophy's target; for example, jisseki[3] = 250 of 500 gives 64
                            // pixels. Progress beyond the target is not capped here.
                            if (!stg.saveData.jissekiflag[tilecolumn + 7 * tilerow])
                            {
                                spriteBatch.Draw(jisseki_locked, new Vector2(196 + tilecolumn * 128 + slidex, 170 + tilerow * 128), new Rectangle(tilecolumn * 128, tilerow * 128, 128, 128), Color.White);
                                int stripheight = 0;
                                // The switch picks each trophy's target, and the height is 128
                                // times progress over target, truncated to whole pixels.
                                switch (tilecolumn + 7 * tilerow)
                                {
                                    // Trophy 0 has no progress bar; its strip height stays 0.
                                    case 0:
                                        break;
                                    case 1:
                                        // The target here is 216000, the same frames-per-hour
                                        // figure used for playtime above, so a value of 108000
                                        // gives a 64-pixel strip.
                                        stripheight = (int)(128f * (stg.saveData.jisseki[1] / 216000f));
                                        break;
                                    case 2:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[2] / 10000f));
                                        break;
                                    case 3:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[3] / 500f));
                                        break;
                                    case 4:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[4] / 3000f));
                                        break;
                                    case 5:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[5] / 50000f));
                                        break;
                                    case 6:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[6] / 100000f));
                                        break;
                                    case 7:
                                        // Trophies 7 to 9 and 20 have a target of only 5, so each
                                        // unit of progress adds about 25 pixels; 2 of 5 gives 51.
                                        stripheight = (int)(128f * (stg.saveData.jisseki[7] / 5f));
                                        break;
                                    case 8:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[8] / 5f));
                                        break;
                                    case 9:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[9] / 5f));
                                        break;
                                    case 10:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[10] / 10000000f));
                                        break;
                                    case 11:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[11] / 30000000f));
                                        break;
                                    case 12:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[12] / 50000000f));
                                        break;
                                    case 13:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[13] / 30f));
                                        break;
                                    case 14:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[14] / 50f));
                                        break;
                                    case 15:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[15] / 100f));
                                        break;
                                    case 16:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[16] / 10000000f));
                                        break;
                                    case 17:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[17] / 30000000f));
                                        break;
                                    case 18:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[18] / 50000000f));
                                        break;
                                    case 19:
                                        // Trophy 19's target is 10, so a value of 3 gives 38
                                        // pixels.
                                        stripheight = (int)(128f * (stg.saveData.jisseki[19] / 10f));
                                        break;
                                    case 20:
                                        stripheight = (int)(128f * (stg.saveData.jisseki[20] / 5f));
                                        break;
                                }
                                // While the trophies are entering, the progress bar grows with
                                // changecnt.
                                if (changecnt < 100)
                                {
                                    // At changecnt 50 a 64-pixel strip is drawn 32 pixels high.
                                    // From changecnt 100 on it keeps its full height.
                                    stripheight = (int)(stripheight * (changecnt * 0.01f));
                                }
                                // The strip is placed 128 - stripheight below the tile top and cut
                                // from the same offset in the unlocked sheet, so it fills the
                                // bottom of the tile. It is greyed to 170 of 255 on each channel.
                                spriteBatch.Draw(jisseki_unlocked, new Vector2(196 + tilecolumn * 128 + slidex, 170 + tilerow * 128 + 128 - stripheight), new Rectangle(tilecolumn * 128, tilerow * 128 + 128 - stripheight, 128, stripheight), new Color(170, 170, 170));
                            }
                            else
                            {
                                // Unlocked trophies are drawn whole from jisseki_unlocked at full
                                // white, with no strip.
                                spriteBatch.Draw(jisseki_unlocked, new Vector2(196 + tilecolumn * 128 + slidex, 170 + tilerow * 128), new Rectangle(tilecolumn * 128, tilerow * 128, 128, 128), Color.White);
                            }
                        }
                    }
                    // Trophy 20's name starts further left than the others.
                    if (jissekicursor == 20)
                    {
                        // jissekicursor is used without a check as an index into jissekiname, and
                        // below into the sheet rows and jissekicursorpos.
                        drawfont(0, stg.jisseki.jissekiname[jissekicursor], new Vector2(250f, 620f), mfontspace-8, new Vector2(0.8f, 1f), Color.White, 1, false);
                    }
                    else
                    {
                        drawfont(0, stg.jisseki.jissekiname[jissekicursor], new Vector2(400f, 620f), mfontspace-8, new Vector2(0.8f, 1f), Color.White, 1, false);
                    }
                    if (stg.japanese)
                    {
                        // This is the same 32-pixel bar at y 620 that the option help uses.
                        spriteBatch.Draw(stg.dot, new Rectangle(0, 620, stg.DISPLAYWIDTH, 32), new Color(0f, 0f, 0f, 0.7f));

                        // Trophy help in Japanese comes from row jissekicursor of japanese_j, so
                        // trophy 5 reads y 160 to 192.
                        spriteBatch.Draw(japanese_j, new Vector2(128f, 624f), new Rectangle(0, jissekicursor * 32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                        spriteBatch.Draw(japanese_j, new Vector2(128f, 624f), new Rectangle(0, jissekicursor * 32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                    }
                    // The select frame's position comes from jissekicursorpos, which is relative
                    // to the grid origin (196, 170).
                    spriteBatch.Draw(jisseki_select, new Vector2(jissekicursorpos[jissekicursor].X + 196f, jissekicursorpos[jissekicursor].Y + 170f), stg.func.getcolor3(stg.gamecnt * 10));
                }
            }
            if (stg.gamemode == stg.GAMEMODE.RANKING)
            {
                // rankingmode 0 shows the short range heading, and any other value shows the
                // infinite range one. Only the short range heading moves down to y 120 on PC.
                if (rankingmode == 0)
                {
                    if (!stg.PC)
                    {
                        drawfont(0, chr_SHORT_RANGE_MODE, new Vector2(400f, 90f), mfontspace + 8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    }
                    if (stg.PC)
                    {
                        drawfont(0, chr_SHORT_RANGE_MODE, new Vector2(400f, 120f), mfontspace + 8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    }
                    // The down arrow in mode 0 and the up arrow in the other mode blink only off
                    // PC, and only while networkflag is clear.
                    if (stg.gamemodecnt % 50 > 20 && !stg.networkflag && !stg.PC)
                    {
                        drawfont(2, chr_DOWN, new Vector2(620f, 660f), 20, new Vector2(3f, 3f), uiwater, 1, false);
                    }
                }
                else
                {
                    drawfont(0, chr_INFINITE_RANGE_MODE, new Vector2(360f, 90f), mfontspace + 8, new Vector2(1.5f, 1.8f), Color.White, 1, false);
                    if (stg.gamemodecnt % 50 > 20 && !stg.networkflag && !stg.PC)
                    {
                        drawfont(2, chr_UP, new Vector2(600f, 240f), 20, new Vector2(3f, 3f), uiwater, 1, false);
                    }
                }
                // The local and global labels and their side arrows appear only off PC.
                // rankingtype 0 offers the right arrow and rankingtype 1 the left arrow.
                if (rankingtype == 0 && !stg.PC)
                {
                    drawfont(0, chr_LOCAL_RANKING, new Vector2(490f, 130f), mfontspace, new Vector2(1f, 1.2f), Color.White, 1, false);
                    if (stg.gamemodecnt % 50 > 20 && !stg.networkflag)
                    {
                        drawfont(2, chr_RIGHT, new Vector2(1150f, 460f), 20, new Vector2(3f, 3f), uiwater, 1, false);
                    }
                }
                if (rankingtype == 1 && !stg.PC)
                {
                    drawfont(0, chr_GLOBAL_RANKING, new Vector2(480f, 130f), mfontspace, new Vector2(1f, 1.2f), Color.White, 1, false);
                    if (stg.gamemodecnt % 50 > 20 && !stg.networkflag && !stg.PC)
                    {
                        drawfont(2, chr_LEFT, new Vector2(80f, 460f), 20, new Vector2(3f, 3f), uiwater, 1, false);
                    }
                }
                if (!stg.PC)
                {
                    // friendfilter chooses between the FRIEND and OVERALL labels at (540, 160),
                    // both drawn only off PC.
                    if (friendfilter)
                    {
                        drawfont(0, chr_FRIEND, new Vector2(540f, 160f), mfontspace, new Vector2(1f, 1.2f), Color.White, 1, false);
                    }
                    else
                    {
                        drawfont(0, chr_OVERALL, new Vector2(540f, 160f), mfontspace, new Vector2(1f, 1.2f), Color.White, 1, false);
                    }
                }

                if (stg.network.upmessage != null)
                {
                    // stg.network.upmessage is drawn as given at (200, 70) whenever it is not
                    // null, on PC as well as off it.
                    drawfont(0, stg.network.upmessage, new Vector2(200f, 70f), 24, new Vector2(1f, 1f), Color.White, 1, false);
                }

                // Ranking help lines use fixed rows of japanese_j: 31 for the trial notice and 30
                // for the network notice, each 32 pixels high.
                if (trialmodemessagecnt > 0 && stg.japanese)
                {
                    // Unlike in the gallery, trialmodemessagecnt is not cleared in this block. The
                    // notice stays in Japanese for as long as the counter is above 0.
                    spriteBatch.Draw(stg.dot, new Rectangle(0, 600, stg.DISPLAYWIDTH, 32), new Color(0f, 0f, 0f, 0.7f));
                    spriteBatch.Draw(japanese_j, new Vector2(128f, 604f), new Rectangle(0, 31*32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                    spriteBatch.Draw(japanese_j, new Vector2(128f, 604f), new Rectangle(0, 31*32, 1024, 32), new Color(1f, 1f, 1f, 1f));
                }
                // The network notice is drawn only outside trial mode. In English it uses
                // chr_needgold, drawn twice to strengthen it.
                if (!Guide.IsTrialMode && stg.networkflag)
                {
                    if (stg.japanese)
                    {
                        spriteBatch.Draw(stg.dot, new Rectangle(0, 600, stg.DISPLAYWIDTH, 32), new Color(0f, 0f, 0f, 0.7f));
                        // The Japanese network notice is drawn once, tinted by getcolor2(gamecnt *
                        // 2), unlike the doubled white help rows elsewhere.
                        spriteBatch.Draw(japanese_j, new Vector2(128f, 604f), new Rectangle(0, 30*32, 1024, 32), stg.func.getcolor2(stg.gamecnt * 2));
                    }
                    else
                    {
                        spriteBatch.Draw(stg.dot, new Rectangle(0, 600, stg.DISPLAYWIDTH, 32), new Color(0f, 0f, 0f, 0.7f));
                        // The English notice is the chr_needgold string at (240, 635), inside the
                        // same bar and with the same tint as the Japanese one.
                        drawfont(0, chr_needgold, new Vector2(240f, 635f), 14, new Vector2(0.8f, 1.2f), stg.func.getcolor2(stg.gamecnt * 2), 1,false);
                        drawfont(0, chr_needgold, new Vector2(240f, 635f), 14, new Vector2(0.8f, 1.2f), stg.func.getcolor2(stg.gamecnt * 2), 1,false);
                    }
                }
            }
            // This End flushes every draw queued since Begin.
            spriteBatch.End();
        }
    }
}
