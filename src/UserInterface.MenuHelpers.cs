/*
 * Helpers for the option menu: they draw blinking "<" and ">" arrows beside the value of the
 * selected option row, and format numbers and button indices as text. Each arrow is drawn with
 * drawfont on the row given by optioncursor times myspace, offset from optionposx plus
 * optionvaluex. Which arrows appear depends on where the value stands in its range, and the blink
 * comes from stg.gamemodecnt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _3DSTG
{
    public partial class UserInterface : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Draws "&gt;" while x is below 100 and "&lt;" while x is above 0. At 0 only "&gt;" shows,
        /// at 100 only "&lt;", and at 50 both.
        /// </summary>
        public void drawarrow(int x)
        {
            // The blink test is true for remainders 21 to 49, so the arrows are visible for 29 of
            // every 50 counts of gamemodecnt.
            if (x < 100 && stg.gamemodecnt % 50 > 20)
            {
                this.drawfont(0, ">", new Vector2(this.optionposx + this.optionvaluex + 10, this.optionposy + (int)this.optioncursor * this.myspace), this.mfontspace, this.mfontsize, Color.White, 1, false);
            }
            if (x > 0 && stg.gamemodecnt % 50 > 20)
            {
                this.drawfont(0, "<", new Vector2(this.optionposx + this.optionvaluex - 95, this.optionposy + (int)this.optioncursor * this.myspace), this.mfontspace, this.mfontsize, Color.White, 1, false);
            }
        }
        /// <summary>
        /// Works like drawarrow(int) but with an upper limit of 600, so at 600 only "&lt;" is
        /// drawn.
        /// </summary>
        public void drawarrow2(int x)
        {
            if (x < 600 && stg.gamemodecnt % 50 > 20)
            {
                this.drawfont(0, ">", new Vector2(this.optionposx + this.optionvaluex + 10, this.optionposy + (int)this.optioncursor * this.myspace), this.mfontspace, this.mfontsize, Color.White, 1, false);
            }
            if (x > 0 && stg.gamemodecnt % 50 > 20)
            {
                this.drawfont(0, "<", new Vector2(this.optionposx + this.optionvaluex - 95, this.optionposy + (int)this.optioncursor * this.myspace), this.mfontspace, this.mfontsize, Color.White, 1, false);
            }
        }
        /// <summary>
        /// For a two-state value: false draws only "&gt;", true only "&lt;". The left arrow sits
        /// 205 left of the value column instead of 95, leaving room for wider value text.
        /// </summary>
        public void drawarrow3(bool x)
        {
            if (!x && stg.gamemodecnt % 50 > 20)
            {
                this.drawfont(0, ">", new Vector2(this.optionposx + this.optionvaluex + 10, this.optionposy + (int)this.optioncursor * this.myspace), this.mfontspace, this.mfontsize, Color.White, 1, false);
            }
            if (x && stg.gamemodecnt % 50 > 20)
            {
                this.drawfont(0, "<", new Vector2(this.optionposx + this.optionvaluex - 205, this.optionposy + (int)this.optioncursor * this.myspace), this.mfontspace, this.mfontsize, Color.White, 1, false);
            }
        }
        /// <summary>
        /// Makes the same choice as drawarrow3 but puts "&lt;" at the usual 95 offset.
        /// </summary>
        public void drawarrow(bool x)
        {
            if (!x)
            {
                if (stg.gamemodecnt % 50 > 20)
                {
                    this.drawfont(0, ">", new Vector2(this.optionposx + this.optionvaluex + 10, this.optionposy + (int)this.optioncursor * this.myspace), this.mfontspace, this.mfontsize, Color.White, 1, false);
                    return;
                }
            }
            else if (stg.gamemodecnt % 50 > 20)
            {
                this.drawfont(0, "<", new Vector2(this.optionposx + this.optionvaluex - 95, this.optionposy + (int)this.optioncursor * this.myspace), this.mfontspace, this.mfontsize, Color.White, 1, false);
            }
        }
        /// <summary>
        /// Pads values below 10 with a leading zero, so 7 becomes "07" and 12 stays "12".
        /// </summary>
        public string returntime(int x)
        {
            if (x < 10)
            {
                return "0" + x.ToString();
            }
            return x.ToString();
        }
        /// <summary>
        /// Maps indices 0 to 9 to controller button labels; any other index gives an empty string.
        /// </summary>
        public string returnbutton(int x)
        {
            switch (x)
            {
                case 0:
                    return "Y";
                case 1:
                    return "B";
                case 2:
                    return "A";
                case 3:
                    return "X";
                case 4:
                    return "LTrigger";
                case 5:
                    return "RTrigger";
                case 6:
                    return "LB";
                case 7:
                    return "RB";
                case 8:
                    return "BACK";
                case 9:
                    return "START";
                default:
                    return "";
            }
        }
    }
}
