/*
 * Drives each sub-menu of OPTIONS: game config (language, five sliders, two extras locked by
 * trophy score, default reset), key config, and screen adjust. ToOptions builds a fresh game,
 * opens OPTIONS from the title menu and enters the chosen sub-menu. The tests then check
 * stg.saveData and UserInterface flags. The culture, stg.profile and stg.japanese are static and
 * shared, so the game config test restores them in finally. The extras test writes trophy flags
 * straight into saveData before the next press reads them.
 */
using System.Globalization;
using System.Linq;
using Xunit;

namespace _3DSTG.Tests
{
    public class OptionTests
    {
        const string Down = "pad DPadDown 1\nwait 2\n";
        const string Up = "pad DPadUp 1\nwait 2\n";

        /// <summary>Title menu -> OPTIONS, then the given sub-menu (0 game config, 1 key config, 2 screen adjust).</summary>
        internal static stg ToOptions(int item)
        {
            stg game = Play.ToTitle();
            // Two ups from GAMESTART go through EXIT to OPTION; each Down after entering moves to
            // the next sub-menu before the second A.
            Play.Run(game, Up + Up + "pad A 1\nwait 12\n" + string.Concat(Enumerable.Repeat(Down, item)) + "pad A 1\nwait 12");
            Assert.Equal(stg.GAMEMODE.OPTION, stg.gamemode);
            return game;
        }

        [Fact]
        public void GameConfigChangesEachSettingAndDefaultSettingResets()
        {
            // A Japanese profile, so the region check keeps the language the player picks.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Kept so the language the test picks does not carry into later tests.
            bool japanese = stg.japanese;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
                stg.profile = null;
                stg game = ToOptions(0);
                Assert.True(stg.userinterface.gameconfigflag);
                Assert.Equal(UserInterface.OPTIONMENU.LANGUAGE, stg.userinterface.optioncursor);

                // On LANGUAGE, Left picks English and Right picks Japanese.
                Play.Run(game, "pad DPadLeft 1\nwait 2");
                Assert.False(stg.japanese);
                Play.Run(game, "pad DPadRight 1\nwait 2");
                Assert.True(stg.japanese);

                // Each slider moves 0.01 a frame while held; brightness stops at 0.71.
                Play.Run(game, Down + "pad DPadLeft 10\n" + Down + "pad DPadRight 10\n" + Down + "pad DPadLeft 10\n"
                    + Down + "pad DPadLeft 10\n" + Down + "pad DPadLeft 40");
                // Each row starts from the default that DEFAULTSETTING sets below. BGM is 0.6 − 10
                // × 0.01 = 0.5, SE is 0.6 + 0.1 = 0.7, vibration is 0.5 − 0.1 = 0.4, and camera
                // effects are 1 − 0.1 = 0.9. Brightness would reach 0.6 after 40 frames but stops
                // at its floor. The last argument compares to three decimal places, since repeated
                // 0.01 steps drift in float.
                Assert.Equal(0.5f, stg.saveData.volume_bgm, 3);
                Assert.Equal(0.7f, stg.saveData.volume_se, 3);
                Assert.Equal(0.4f, stg.saveData.vibration, 3);
                Assert.Equal(0.9f, stg.saveData.camerafx, 3);
                Assert.Equal(0.71f, stg.saveData.bgbright, 3);

                Play.Run(game, string.Concat(Enumerable.Repeat(Down, 8)) + "pad A 1\nwait 2");
                Assert.Equal(UserInterface.OPTIONMENU.DEFAULTSETTING, stg.userinterface.optioncursor);
                // These are exact, since the reset stores the values directly instead of stepping
                // toward them.
                Assert.Equal(0.6f, stg.saveData.volume_bgm);
                Assert.Equal(0.6f, stg.saveData.volume_se);
                Assert.Equal(0.5f, stg.saveData.vibration);
                Assert.Equal(1f, stg.saveData.camerafx);
                Assert.Equal(1f, stg.saveData.bgbright);
                // The reset leaves the language as it was.
                Assert.True(stg.japanese);

                // The first B leaves game config, and the second leaves OPTIONS.
                Play.Run(game, "pad B 1\nwait 12\npad B 1\nwait 2");
                Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                stg.profile = null;
                stg.japanese = japanese;
            }
        }

        [Fact]
        public void ExtrasStayLockedUntilEnoughTrophyScore()
        {
            stg game = ToOptions(0);
            // UNROTATE (30 G) and SCORE (100 G), with no trophy.
            Play.Run(game, string.Concat(Enumerable.Repeat(Down, 6)) + "pad DPadRight 2\n" + Down + "pad DPadLeft 2");
            Assert.Equal(UserInterface.OPTIONMENU.SCORE, stg.userinterface.optioncursor);
            Assert.False(stg.saveData.unrotatebg);
            Assert.True(stg.saveData.showscore);

            stg.saveData.jissekiflag[1] = true; // 50 G: enough for UNROTATE only
            // With this trophy, Left on SCORE is still refused, while Up then Right on UNROTATE
            // now turns it on.
            Play.Run(game, "pad DPadLeft 2\n" + Up + "pad DPadRight 2");
            Assert.True(stg.saveData.showscore);
            Assert.True(stg.saveData.unrotatebg);

            stg.saveData.jissekiflag[2] = true; // 100 G
            // With the second trophy also set, Left on SCORE now turns the score display off.
            Play.Run(game, Down + "pad DPadLeft 2");
            Assert.False(stg.saveData.showscore);
        }

        [Fact]
        public void KeyConfigBindsTheButtonPressedToTheRow()
        {
            stg game = ToOptions(1);
            Assert.True(stg.userinterface.keyconfigflag);
            // Key config opens with its cursor on the EXIT row, above the button rows.
            Assert.Equal(UserInterface.KEYCONFIGMENU.EXIT, stg.userinterface.keyconfigcursor);

            // The first row down takes the next button pressed as the shot button, so B here binds
            // rather than backs out. The row below takes LeftShoulder as the laser button. The two
            // are stored as the codes 1 and 6.
            Play.Run(game, Down + "pad B 1\nwait 2\n" + Down + "pad LeftShoulder 1\nwait 2");
            Assert.Equal(1, stg.saveData.SHOTBUTTON);
            Assert.Equal(6, stg.saveData.LASERBUTTON);
            Assert.True(stg.userinterface.keyconfigflag);

            // Two ups reach EXIT, and A there closes key config while keeping the new binding.
            Play.Run(game, Up + Up + "pad A 1\nwait 2");
            Assert.False(stg.userinterface.keyconfigflag);
            Assert.Equal(6, stg.saveData.LASERBUTTON);
        }

        [Fact]
        public void ScreenAdjustMovesWithRightStickSizesWithDPadAndBResets()
        {
            stg game = ToOptions(2);
            Assert.True(stg.userinterface.screenadjustflag);

            // Held right stick moves the window 5 a frame: 10 frames right give x 50, and 4 frames
            // up give y −20. One frame of D-pad up makes the height 101 from 100; the width ends
            // at 98.
            Play.Run(game, "pad RightStickRight 10\npad RightStickUp 4\npad DPadUp 1\npad DPadLeft 6");
            Assert.Equal(50f, stg.saveData.windowposx, 3);
            Assert.Equal(-20f, stg.saveData.windowposy, 3);
            Assert.Equal(101f, stg.saveData.windowsizey, 3);
            Assert.Equal(98f, stg.saveData.windowsizex, 3);

            // B puts position and size back to 0 and 100 but stays in screen adjust; only A
            // leaves.
            Play.Run(game, "pad B 1\nwait 2");
            Assert.True(stg.userinterface.screenadjustflag);
            Assert.Equal(0f, stg.saveData.windowposx);
            Assert.Equal(0f, stg.saveData.windowposy);
            Assert.Equal(100f, stg.saveData.windowsizex);
            Assert.Equal(100f, stg.saveData.windowsizey);

            Play.Run(game, "pad A 1\nwait 2");
            Assert.False(stg.userinterface.screenadjustflag);
        }
    }
}
