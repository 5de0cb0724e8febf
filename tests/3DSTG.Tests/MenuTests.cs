/*
 * Checks the title menu: the cursor wraps both ways, each item from RANKING to OPTION opens its
 * own game mode and B brings it back, and EXIT stops the game loop. LastFrame, shared by the other
 * screen tests, cuts a trace down to its last frame line.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace _3DSTG.Tests
{
    public class MenuTests
    {
        const string Down = "pad DPadDown 1\nwait 2\n";
        const string Up = "pad DPadUp 1\nwait 2\n";

        /// <summary>The last frame line of a trace (what the last changed frame drew).</summary>
        internal static string LastFrame(string trace)
        {
            // Enumerable.Last throws when no line starts with "frame ", so a run that drew nothing
            // fails here.
            return trace.Split('\n').Last(l => l.StartsWith("frame "));
        }

        [Fact]
        public void CursorWrapsAndEachItemOpensItsScreenAndComesBack()
        {
            stg game = Play.ToTitle();
            // Up from GAMESTART wraps to EXIT, the last item.
            Play.Run(game, Up);
            Assert.Equal(UserInterface.MENU.EXIT, stg.userinterface.cursor);
            // Three downs go EXIT, GAMESTART, the next item, then RANKING.
            Play.Run(game, Down + Down + Down);
            Assert.Equal(UserInterface.MENU.RANKING, stg.userinterface.cursor);

            var screens = new[] { stg.GAMEMODE.RANKING, stg.GAMEMODE.GALLERY, stg.GAMEMODE.HOWTOPLAY, stg.GAMEMODE.CREDIT, stg.GAMEMODE.OPTION };
            foreach (stg.GAMEMODE screen in screens)
            {
                // B keeps the cursor where it was, so one down after each return moves on to the
                // next screen in the list.
                Play.Run(game, "pad A 1\nwait 35");
                Assert.Equal(screen, stg.gamemode);
                Play.Run(game, "pad B 1\nwait 2");
                Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
                Play.Run(game, Down);
            }
            Assert.Equal(UserInterface.MENU.EXIT, stg.userinterface.cursor);
        }

        [Fact]
        public void QuitEndsTheGame()
        {
            stg game = Play.ToTitle();
            // One frame a line, so the run stops reading input as soon as the game exits.
            string waits = string.Concat(Enumerable.Repeat("wait 1\n", 30));
            // StandIn.Frame is read right after the exit, and the second run must not advance it.
            Play.Run(game, Up + "pad A 1\n" + waits);
            int frame = StandIn.Frame;
            Assert.True(stg.userinterface.exitflag);

            Play.Run(game, waits);
            Assert.Equal(frame, StandIn.Frame);
        }
    }
}
