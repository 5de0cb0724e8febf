/*
 * Declares the item indices of the option, option-submenu, title, pause and sound menus as int
 * enums nested in UserInterface. Each enum starts at 0 and counts up in declared order. Each ends
 * in MAX, whose value equals the number of items before it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace _3DSTG
{
    /// <summary>
    /// ユーザーインターフェース関連はすべて継承させる
    /// </summary>
    public partial class UserInterface : DrawableGameComponent
    {
        /// <summary>
        /// LANGUAGE = 0 through EXIT = 14 makes MAX 15. Inserting an item shifts every later value.
        /// </summary>
        public enum OPTIONMENU : int
        {
            LANGUAGE = 0,
            BGM,
            SE,
            VIBRATION,
            CAMERAFX,
            BGBRIGHT,
            UNROTATE,
            SCORE,
            MULTIPLIER,
            RANK,
            LASERMULTIPLIER,
            MULTIWINDOW,
            MULTIRANDOM,
            DEFAULTSETTING,
            EXIT,
            MAX
        };
        public enum OPTIONMENU2 : int
        {
            GAMECONFIG = 0,
            KEYCONFIG,
            SCREENADJUST,
            EXIT,
            MAX
        };
        /// <summary>
        /// GAMESTART = 0 through EXIT = 7 makes MAX 8.
        /// </summary>
        public enum MENU : int
        {
            GAMESTART = 0,
            ENDLESSSTART,
            RANKING,
            GALLERY,
            HOWTOPLAY,
            CREDIT,
            OPTION,
            EXIT,
            MAX
        };
        public enum PAUSEMENU : int
        {
            RESUME=0,
            GOTOTITLE,
            MAX,
        };
        public enum SOUNDMENU : int
        {
            SOUND=0,
            EXIT,
            MAX
        };
    }
}
