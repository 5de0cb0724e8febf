/*
 * Draws bitmap-font text and the scrolling ranking table for the UserInterface component. Each
 * text helper turns characters into glyphs from the atlas fontpic[pic], finding each glyph's cell
 * through fontpos[character - 32]. The variants differ in alignment, rotation, per-glyph offsets
 * and which SpriteBatch they draw with. drawranking renders the ranking into stg.rankingtarget
 * with these helpers, then restores the previous render target and depth buffer. State shared
 * across calls includes the chr field, the scroll value rankpos, the friend-search cache
 * (friendsearch, friendrank, numberoffriendrankin) and the rankingredrawflag countdown.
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
    public partial class UserInterface : DrawableGameComponent
    {
        /// <summary>
        /// Menu entries with fixed integer values; MAX equals the number of entries before it, so
        /// it can serve as a count or wrap bound.
        /// </summary>
        public enum GALLERYMENU
        {
            PLAYSTATUS = 0,
            JISSEKI = 1,
            SOUNDROOM = 2,
            EXIT = 3,
            MAX = 4
        }

        /// <summary>
        /// Key-config entries numbered from 0; MAX equals the number of entries before it.
        /// </summary>
        public enum KEYCONFIGMENU
        {
            SHOT = 0,
            LASER = 1,
            OVERDRIVE = 2,
            REVOLVEL = 3,
            REVOLVER = 4,
            EXIT = 5,
            MAX = 6
        }

        /// <summary>
        /// Darkens a full-width band 50 px tall starting at y 310 with 70% opaque black, then
        /// writes chr_nowsaving left to right from x 460, anchored at y 365, at 1.5 times
        /// mfontsize.
        /// </summary>
        public void drawsave(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(stg.dot, new Rectangle(0, 310, stg.DISPLAYWIDTH, 50), new Color(0f, 0f, 0f, 0.7f));
            drawfont(0, chr_nowsaving, new Vector2(460f, 365f), 34, mfontsize * 1.5f, Color.White, 1, false);
        }

        /// <summary>
        /// Writes into the shared chr field, so later code reading chr sees this string. Horizontal
        /// text uses 64x64 atlas cells anchored at their bottom-left corner (origin 0,64). Vertical
        /// (tate) text uses 32x32 cells rotated by ±90 degrees. The scale is halved before drawing.
        /// Any dir value other than those tested draws nothing.
        /// </summary>
        public void drawfont(int pic, string str, Vector2 pos, int space, Vector2 size, Color color, int dir, bool tate)
        {
            chr = str.ToCharArray();
            // Halving the scale means a caller passing size 2 gets glyphs at full cell size.
            size *= 0.5f;
            if (!tate)
            {
                // dir 1 lays glyphs left to right, with the first glyph's anchor at pos.
                if (dir == 1)
                {
                    for (int i = 0; i < chr.Length; i++)
                    {
                        // Characters below 32 would give a negative index into fontpos, so the
                        // text must stay within the range fontpos covers.
                        spriteBatch.Draw(fontpic[pic], new Vector2(pos.X + i * space, pos.Y), new Rectangle((int)fontpos[chr[i] - 32].X, (int)fontpos[chr[i] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                    }
                }
                else if (dir == -1)
                {
                    for (int j = chr.Length; j > 0; j--)
                    {
                        // When j counts down from Length, chr[Length - j] walks the string forward
                        // from its first character while the x offset shrinks.
                        spriteBatch.Draw(fontpic[pic], new Vector2(pos.X - j * space, pos.Y), new Rectangle((int)fontpos[chr[chr.Length - j] - 32].X, (int)fontpos[chr[chr.Length - j] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                    }
                }
            }
            else if (dir == 1)
            {
                for (int k = 0; k < chr.Length; k++)
                {
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X, pos.Y + k * space), new Rectangle((int)fontpos[chr[k] - 32].X, (int)fontpos[chr[k] - 32].Y, 32, 32), color, MathHelper.ToRadians(90f), new Vector2(0f, 32f), size, SpriteEffects.None, 0f);
                }
            }
            else if (dir == -1)
            {
                for (int l = chr.Length; l > 0; l--)
                {
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X, pos.Y - l * space), new Rectangle((int)fontpos[chr[chr.Length - l] - 32].X, (int)fontpos[chr[chr.Length - l] - 32].Y, 32, 32), color, MathHelper.ToRadians(90f), new Vector2(0f, 32f), size, SpriteEffects.None, 0f);
                }
            }
            else if (dir == 2)
            {
                for (int m = 0; m < chr.Length; m++)
                {
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X, pos.Y - m * space), new Rectangle((int)fontpos[chr[m] - 32].X, (int)fontpos[chr[m] - 32].Y, 32, 32), color, MathHelper.ToRadians(-90f), new Vector2(0f, 32f), size, SpriteEffects.None, 0f);
                }
            }
            else if (dir == -2)
            {
                for (int n = chr.Length; n > 0; n--)
                {
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X, pos.Y + n * space), new Rectangle((int)fontpos[chr[chr.Length - n] - 32].X, (int)fontpos[chr[chr.Length - n] - 32].Y, 32, 32), color, MathHelper.ToRadians(-90f), new Vector2(0f, 32f), size, SpriteEffects.None, 0f);
                }
            }
        }

        /// <summary>
        /// Same as the horizontal branches of drawfont, but dir 1 adds an indent that pushes
        /// shorter strings right. Vertical text is ignored.
        /// </summary>
        public void drawfont2(int pic, char[] chr, Vector2 pos, int space, Vector2 size, Color color, int dir, bool tate)
        {
            size *= 0.5f;
            if (!tate)
            {
                if (dir == 1)
                {
                    // The indent is 8 px for each character short of 15. A 10-character string
                    // moves right by 40 px, and a string longer than 15 moves left.
                    float indent = (15 - chr.Length) * 8;
                    for (int i = 0; i < chr.Length; i++)
                    {
                        spriteBatch.Draw(fontpic[pic], new Vector2(pos.X + i * space + indent, pos.Y), new Rectangle((int)fontpos[chr[i] - 32].X, (int)fontpos[chr[i] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                    }
                }
                else if (dir == -1)
                {
                    // dir -1 has no indent: the right edge is anchored at pos, exactly as in
                    // drawfont.
                    for (int j = chr.Length; j > 0; j--)
                    {
                        spriteBatch.Draw(fontpic[pic], new Vector2(pos.X - j * space, pos.Y), new Rectangle((int)fontpos[chr[chr.Length - j] - 32].X, (int)fontpos[chr[chr.Length - j] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Character-array overload of drawfont with the same layout rules. The parameter chr
        /// shadows the shared field, so this overload leaves the field unchanged.
        /// </summary>
        public void drawfont(int pic, char[] chr, Vector2 pos, int space, Vector2 size, Color color, int dir, bool tate)
        {
            size *= 0.5f;
            if (!tate)
            {
                // Horizontal left-to-right: each glyph's anchor lies at pos.X + i*space.
                if (dir == 1)
                {
                    for (int i = 0; i < chr.Length; i++)
                    {
                        spriteBatch.Draw(fontpic[pic], new Vector2(pos.X + i * space, pos.Y), new Rectangle((int)fontpos[chr[i] - 32].X, (int)fontpos[chr[i] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                    }
                }
                else if (dir == -1)
                {
                    for (int j = chr.Length; j > 0; j--)
                    {
                        spriteBatch.Draw(fontpic[pic], new Vector2(pos.X - j * space, pos.Y), new Rectangle((int)fontpos[chr[chr.Length - j] - 32].X, (int)fontpos[chr[chr.Length - j] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                    }
                }
            }
            else if (dir == 1)
            {
                for (int k = 0; k < chr.Length; k++)
                {
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X, pos.Y + k * space), new Rectangle((int)fontpos[chr[k] - 32].X, (int)fontpos[chr[k] - 32].Y, 32, 32), color, MathHelper.ToRadians(90f), new Vector2(0f, 32f), size, SpriteEffects.None, 0f);
                }
            }
            else if (dir == -1)
            {
                for (int l = chr.Length; l > 0; l--)
                {
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X, pos.Y - l * space), new Rectangle((int)fontpos[chr[chr.Length - l] - 32].X, (int)fontpos[chr[chr.Length - l] - 32].Y, 32, 32), color, MathHelper.ToRadians(90f), new Vector2(0f, 32f), size, SpriteEffects.None, 0f);
                }
            }
            else if (dir == 2)
            {
                for (int m = 0; m < chr.Length; m++)
                {
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X, pos.Y - m * space), new Rectangle((int)fontpos[chr[m] - 32].X, (int)fontpos[chr[m] - 32].Y, 32, 32), color, MathHelper.ToRadians(-90f), new Vector2(0f, 32f), size, SpriteEffects.None, 0f);
                }
            }
            else if (dir == -2)
            {
                for (int n = chr.Length; n > 0; n--)
                {
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X, pos.Y + n * space), new Rectangle((int)fontpos[chr[chr.Length - n] - 32].X, (int)fontpos[chr[chr.Length - n] - 32].Y, 32, 32), color, MathHelper.ToRadians(-90f), new Vector2(0f, 32f), size, SpriteEffects.None, 0f);
                }
            }
        }

        /// <summary>
        /// Right-aligned horizontal text in which only the last two characters are nudged 8 px
        /// right. Any other dir or tate combination draws nothing.
        /// </summary>
        public void drawinfmulti(int pic, char[] chr, Vector2 pos, int space, Vector2 size, Color color, int dir, bool tate)
        {
            size *= 0.5f;
            // shift is reset inside the loop for every glyph, so the offset applies only while i
            // is 2 or 1.
            int shift = 0;
            if (!tate && dir == -1)
            {
                for (int i = chr.Length; i > 0; i--)
                {
                    shift = 0;
                    // i <= 2 selects the final two characters. For "12345" with space 10 and pos.X
                    // 100, the anchors fall at 50, 60, 70, then 88 and 98.
                    if (i <= 2)
                    {
                        shift = 8;
                    }
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X - i * space + shift, pos.Y), new Rectangle((int)fontpos[chr[chr.Length - i] - 32].X, (int)fontpos[chr[chr.Length - i] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                }
            }
        }

        /// <summary>
        /// Same as the other drawinfmulti, but it draws through the SpriteBatch passed in rather
        /// than the component's own, so the caller controls Begin and End on that batch.
        /// </summary>
        public void drawinfmulti(int pic, char[] chr, Vector2 pos, int space, Vector2 size, Color color, int dir, bool tate, SpriteBatch spriteBatch)
        {
            size *= 0.5f;
            int shift = 0;
            if (!tate && dir == -1)
            {
                for (int i = chr.Length; i > 0; i--)
                {
                    shift = 0;
                    if (i <= 2)
                    {
                        shift = 8;
                    }
                    spriteBatch.Draw(fontpic[pic], new Vector2(pos.X - i * space + shift, pos.Y), new Rectangle((int)fontpos[chr[chr.Length - i] - 32].X, (int)fontpos[chr[chr.Length - i] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                }
            }
        }

        /// <summary>
        /// Horizontal-only version of the string drawfont that draws through the SpriteBatch passed
        /// in. It still overwrites the shared chr field, and tate text draws nothing.
        /// </summary>
        public void drawfont(int pic, string str, Vector2 pos, int space, Vector2 size, Color color, int dir, bool tate, SpriteBatch spriteBatch)
        {
            chr = str.ToCharArray();
            size *= 0.5f;
            if (!tate)
            {
                if (dir == 1)
                {
                    for (int i = 0; i < chr.Length; i++)
                    {
                        spriteBatch.Draw(fontpic[pic], new Vector2(pos.X + i * space, pos.Y), new Rectangle((int)fontpos[chr[i] - 32].X, (int)fontpos[chr[i] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                    }
                }
                else if (dir == -1)
                {
                    for (int j = chr.Length; j > 0; j--)
                    {
                        spriteBatch.Draw(fontpic[pic], new Vector2(pos.X - j * space, pos.Y), new Rectangle((int)fontpos[chr[chr.Length - j] - 32].X, (int)fontpos[chr[chr.Length - j] - 32].Y, 64, 64), color, 0f, new Vector2(0f, 64f), size, SpriteEffects.None, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Renders the ranking screen into stg.rankingtarget. Row y positions are base + index*70 +
        /// rankpos, so changing rankpos scrolls the whole table. The result stays in that target
        /// for later presentation.
        /// </summary>
        public void drawranking()
        {
            // Exits unless in ranking mode. Type 0 redraws on every call. Other types redraw only
            // when rankpos differs from exrankpos or rankingredrawflag is still positive.
            if (stg.gamemode != stg.GAMEMODE.RANKING || (exrankpos == rankpos && rankingredrawflag <= 0 && rankingtype != 0))
            {
                return;
            }
            // The target is switched and the depth buffer swapped before Begin. The saved depth
            // buffer is put back after End.
            base.GraphicsDevice.SetRenderTarget(0, stg.rankingtarget);
            stg.oldDepthBuffer = base.GraphicsDevice.DepthStencilBuffer;
            base.GraphicsDevice.DepthStencilBuffer = stg.rankingDepthBuffer;
            // Clearing to fully transparent black leaves areas with no drawing see-through when
            // the target is composited.
            base.GraphicsDevice.Clear(new Color(0, 0, 0, 0));
            spriteBatch.Begin();
            // Three 1024 px copies of the background are stacked one tile apart and offset by
            // rankpos % 1024 so the pattern wraps while scrolling. For rankpos -1500 the remainder
            // is -476, placing the tiles at y -730, 294 and 1318.
            spriteBatch.Draw(stg.rankingbg, new Vector2(0f, rankpos % 1024f - 1024f + 770f), Color.Gray);
            spriteBatch.Draw(stg.rankingbg, new Vector2(0f, rankpos % 1024f + 770f), Color.Gray);
            spriteBatch.Draw(stg.rankingbg, new Vector2(0f, rankpos % 1024f + 1024f + 770f), Color.Gray);
            // rankingmode 0 reads the plain score arrays. Any other mode reads the matching _end
            // arrays.
            if (rankingmode == 0)
            {
                if (!stg.PC)
                {
                    // Type 0 is the local top ten.
                    if (rankingtype == 0)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            // The player's newly entered row pulses: sin(gamecnt*10 degrees) makes
                            // alpha swing between 0.6 and 1.0 over 36 gamecnt steps.
                            if (i == stg.rankinpositionshortlocal)
                            {
                                rankcolor = new Color(150f, 255f, 200f, (float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 10f)) * 0.2f + 0.8f);
                            }
                            else
                            {
                                rankcolor = rankincolor;
                            }
                            // The rank label comes from entry i+1, so row 0 uses entry 1. It is
                            // drawn twice, one pixel apart on both axes, for a heavier stroke.
                            drawfont(2, stg.chr_number2[i + 1], new Vector2(placepos, placeposy + i * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                            drawfont(2, stg.chr_number2[i + 1], new Vector2(placepos + 1, 1 + placeposy + i * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                            // drawfont2 with dir -1 right-aligns the score at scorepos. With dir 1
                            // it indents the name by its length.
                            drawfont2(0, stg.chr_hiscore[i], new Vector2(scorepos, scoreposy + i * 70 + (int)rankpos), 28, new Vector2(1.5f, 2.6f), rankcolor, -1, false);
                            drawfont2(0, stg.chr_scorename[i], new Vector2(namepos, nameposy + i * 70 + (int)rankpos), 18, new Vector2(0.8f, 2f), rankcolor, 1, false);
                            drawfont(0, stg.chr_scoreinfo[i], new Vector2(infopos, 135 + i * 70 + (int)rankpos), 8, new Vector2(0.4f, 1.2f), rankcolor, 1, false);
                        }
                    }
                }
                else if (rankingtype == 0)
                {
                    // Alternate layout used when stg.PC is set. It moves columns sideways, draws
                    // the score in uigreen with plain drawfont, and leaves out the name column.
                    for (int j = 0; j < 10; j++)
                    {
                        drawfont(2, stg.chr_number2[j + 1], new Vector2(placepos + 100, placeposy + j * 70 + (int)rankpos), 21, new Vector2(1f, 2.8f), rankcolor, -1, false);
                        drawfont(2, stg.chr_number2[j + 1], new Vector2(placepos + 101, 1 + placeposy + j * 70 + (int)rankpos), 21, new Vector2(1f, 2.8f), rankcolor, -1, false);
                        drawfont(0, stg.chr_hiscore[j], new Vector2(scorepos - 400, scoreposy + j * 70 + (int)rankpos), 30, new Vector2(1.5f, 2.6f), uigreen, -1, false);
                        drawfont(0, stg.chr_scoreinfo[j], new Vector2(infopos + 200, 135 + j * 70 + (int)rankpos), 9, new Vector2(0.5f, 1.2f), rankcolor, 1, false);
                    }
                }
                // Type 1 is the global table of 1000 entries.
                if (rankingtype == 1)
                {
                    if (!friendfilter)
                    {
                        // All 1000 entries are visited, but only rows inside a window around the
                        // scroll position are drawn.
                        for (int i = 0; i < 1000; i++)
                        {
                            // The window is open at both ends. For rankpos -700, -rankpos/70 is
                            // 10, so rows 12 to 31 are drawn.
                            if (i < -rankpos / 70f + 22f && i > -rankpos / 70f + 1f)
                            {
                                drawfont(2, stg.chr_number2[i + 1], new Vector2(placepos, placeposy + i * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                                drawfont(2, stg.chr_number2[i + 1], new Vector2(placepos + 1, 1 + placeposy + i * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                                drawfont2(0, stg.chr_globalhiscore[i], new Vector2(scorepos, scoreposy + i * 70 + (int)rankpos), 28, new Vector2(1.5f, 2.6f), rankcolor, -1, false);
                                drawfont2(0, stg.chr_globalscorename[i], new Vector2(namepos, nameposy + i * 70 + (int)rankpos), 18, new Vector2(0.8f, 2f), rankcolor, 1, false);
                                drawfont(0, stg.chr_globalscoreinfo[i], new Vector2(infopos, 135 + i * 70 + (int)rankpos), 8, new Vector2(0.4f, 1.2f), rankcolor, 1, false);
                            }
                        }
                        // Clearing the flag makes the next call with the friend filter rebuild the
                        // friend list.
                        friendsearch = false;
                    }
                    else
                    {
                        int count = 0;
                        // Scrolling is clamped to a lower bound of -count*70 + 910, using the
                        // count from the last completed search. With 5 matches the bound is 560.
                        if (rankpos < -numberoffriendrankin * 70 + 910)
                        {
                            rankpos = -numberoffriendrankin * 70 + 910;
                        }
                        // The search runs on one call and draws no rows. The rows appear on a
                        // later call that passes the early-return check.
                        if (!friendsearch)
                        {
                            for (int j = 0; j < 1000; j++)
                            {
                                for (int k = 0; k < stg.friendcount; k++)
                                {
                                    // friendrank collects global indices in rank order. An entry
                                    // that matches more than one friend tag, or matches a friend
                                    // and the signed-in gamer, is added once per match.
                                    if (stg.saveData.globalscorename[j] == stg.friendgamertag[k])
                                    {
                                        friendrank[count] = j;
                                        count++;
                                    }
                                }
                                // The signed-in player's own entries are included as well, unless
                                // there is no gamer.
                                if (stg.gamer != null && stg.saveData.globalscorename[j] == stg.gamer.Gamertag)
                                {
                                    friendrank[count] = j;
                                    count++;
                                }
                            }
                            // The count is stored so later calls can draw and clamp without
                            // searching again.
                            numberoffriendrankin = count;
                            friendsearch = true;
                        }
                        else
                        {
                            for (int k = 0; k < numberoffriendrankin; k++)
                            {
                                // Friend rows are packed at consecutive 70 px slots, but the label
                                // shows each entry's global rank, friendrank[k] + 1.
                                drawfont(2, stg.chr_number2[friendrank[k] + 1], new Vector2(placepos, placeposy + k * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                                drawfont(2, stg.chr_number2[friendrank[k] + 1], new Vector2(placepos + 1, 1 + placeposy + k * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                                drawfont2(0, stg.chr_globalhiscore[friendrank[k]], new Vector2(scorepos, scoreposy + k * 70 + (int)rankpos), 28, new Vector2(1.5f, 2.6f), rankcolor, -1, false);
                                drawfont2(0, stg.chr_globalscorename[friendrank[k]], new Vector2(namepos, nameposy + k * 70 + (int)rankpos), 18, new Vector2(0.8f, 2f), rankcolor, 1, false);
                                drawfont(0, stg.chr_globalscoreinfo[friendrank[k]], new Vector2(infopos, 135 + k * 70 + (int)rankpos), 8, new Vector2(0.4f, 1.2f), rankcolor, 1, false);
                            }
                            // With no matches, a single message is drawn in place of any rows.
                            if (numberoffriendrankin == 0)
                            {
                                drawfont(0, chr_NO_FRIEND_RANKIN, new Vector2(namepos - 250, 150 + (int)rankpos), 30, new Vector2(1.5f, 2f), rankcolor, 1, false);
                            }
                        }
                    }
                }
            }
            else
            {
                if (rankingtype == 0)
                {
                    // Local top ten for the other mode, highlighting
                    // stg.rankinpositioninfinitelocal instead.
                    for (int l = 0; l < 10; l++)
                    {
                        // Same pulse as the other mode: alpha from 0.6 to 1.0 over 36 gamecnt
                        // steps.
                        if (l == stg.rankinpositioninfinitelocal)
                        {
                            rankcolor = new Color(150f, 255f, 200f, (float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 10f)) * 0.2f + 0.8f);
                        }
                        else
                        {
                            rankcolor = rankincolor;
                        }
                        drawfont(2, stg.chr_number2[l + 1], new Vector2(placepos, placeposy + l * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                        drawfont(2, stg.chr_number2[l + 1], new Vector2(placepos + 1, 1 + placeposy + l * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                        drawfont2(0, stg.chr_hiscore_end[l], new Vector2(scorepos, scoreposy + l * 70 + (int)rankpos), 28, new Vector2(1.5f, 2.6f), rankcolor, -1, false);
                        drawfont2(0, stg.chr_scorename_end[l], new Vector2(namepos, nameposy + l * 70 + (int)rankpos), 18, new Vector2(0.8f, 2f), rankcolor, 1, false);
                        drawfont(0, stg.chr_scoreinfo_end[l], new Vector2(infopos, 135 + l * 70 + (int)rankpos), 8, new Vector2(0.4f, 1.2f), rankcolor, 1, false);
                    }
                }
                if (rankingtype == 1)
                {
                    if (!friendfilter)
                    {
                        for (int m = 0; m < 1000; m++)
                        {
                            // This mode's window is wider. For rankpos -700, rows 11 to 39 are
                            // drawn.
                            if (m < -rankpos / 70f + 30f && m > -rankpos / 70f + 0f)
                            {
                                drawfont(2, stg.chr_number2[m + 1], new Vector2(placepos, placeposy + m * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                                drawfont(2, stg.chr_number2[m + 1], new Vector2(placepos + 1, 1 + placeposy + m * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                                drawfont2(0, stg.chr_globalhiscore_end[m], new Vector2(scorepos, scoreposy + m * 70 + (int)rankpos), 28, new Vector2(1.5f, 2.6f), rankcolor, -1, false);
                                drawfont2(0, stg.chr_globalscorename_end[m], new Vector2(namepos, nameposy + m * 70 + (int)rankpos), 18, new Vector2(0.8f, 2f), rankcolor, 1, false);
                                drawfont(0, stg.chr_globalscoreinfo_end[m], new Vector2(infopos, 135 + m * 70 + (int)rankpos), 8, new Vector2(0.4f, 1.2f), rankcolor, 1, false);
                            }
                        }
                        // Invalidates the friend cache, as in the other mode.
                        friendsearch = false;
                    }
                    else
                    {
                        int count = 0;
                        // Same scroll clamp as the other mode, based on the previous search's
                        // count.
                        if (rankpos < -numberoffriendrankin * 70 + 910)
                        {
                            rankpos = -numberoffriendrankin * 70 + 910;
                        }
                        if (!friendsearch)
                        {
                            // The same friend scan, but over globalscorename_end.
                            for (int n = 0; n < 1000; n++)
                            {
                                for (int o = 0; o < stg.friendcount; o++)
                                {
                                    if (stg.saveData.globalscorename_end[n] == stg.friendgamertag[o])
                                    {
                                        friendrank[count] = n;
                                        count++;
                                    }
                                }
                                if (stg.gamer != null && stg.saveData.globalscorename_end[n] == stg.gamer.Gamertag)
                                {
                                    friendrank[count] = n;
                                    count++;
                                }
                            }
                            // Caches this mode's count and marks the search as done until the
                            // filter is turned off.
                            numberoffriendrankin = count;
                            friendsearch = true;
                        }
                        else
                        {
                            // The friend rows of this mode, placed in the same packed layout.
                            for (int rank = 0; rank < numberoffriendrankin; rank++)
                            {
                                drawfont(2, stg.chr_number2[friendrank[rank] + 1], new Vector2(placepos, placeposy + rank * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                                drawfont(2, stg.chr_number2[friendrank[rank] + 1], new Vector2(placepos + 1, 1 + placeposy + rank * 70 + (int)rankpos), 21, new Vector2(1.2f, 2.8f), rankcolor, -1, false);
                                drawfont2(0, stg.chr_globalhiscore_end[friendrank[rank]], new Vector2(scorepos, scoreposy + rank * 70 + (int)rankpos), 28, new Vector2(1.5f, 2.6f), rankcolor, -1, false);
                                drawfont2(0, stg.chr_globalscorename_end[friendrank[rank]], new Vector2(namepos, nameposy + rank * 70 + (int)rankpos), 18, new Vector2(0.8f, 2f), rankcolor, 1, false);
                                drawfont(0, stg.chr_globalscoreinfo_end[friendrank[rank]], new Vector2(infopos, 135 + rank * 70 + (int)rankpos), 8, new Vector2(0.4f, 1.2f), rankcolor, 1, false);
                            }
                            // Shows the no-friend message when the search found nothing.
                            if (numberoffriendrankin == 0)
                            {
                                drawfont(0, chr_NO_FRIEND_RANKIN, new Vector2(namepos - 250, 150 + (int)rankpos), 30, new Vector2(1.5f, 2f), rankcolor, 1, false);
                            }
                        }
                    }
                }
            }
            // Ending the batch flushes the queued glyphs into rankingtarget before the target is
            // switched back.
            spriteBatch.End();
            // Output goes back to the back buffer or to stg.mainrendertarget, depending on
            // stg.drawonbackbuffer.
            if (stg.drawonbackbuffer)
            {
                base.GraphicsDevice.SetRenderTarget(0, null);
            }
            else
            {
                base.GraphicsDevice.SetRenderTarget(0, stg.mainrendertarget);
            }
            // Restores the depth buffer saved before drawing.
            base.GraphicsDevice.DepthStencilBuffer = stg.oldDepthBuffer;
            // The flag counts down on each completed draw, so setting it to N forces at least N
            // more redraws of a type-1 table even when rankpos has not changed.
            rankingredrawflag--;
        }
    }
}
