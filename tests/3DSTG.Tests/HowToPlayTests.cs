/*
 * Checks the how-to-play pages and the credits screen reached from the title menu by driving pad
 * input and looking for texture names in the last drawn frame of each trace, through
 * MenuTests.LastFrame. This catches what a screen shows at the end of a run, not what it drew on
 * the way.
 */
using System.Linq;
using Xunit;

namespace _3DSTG.Tests
{
    public class HowToPlayTests
    {
        /// <summary>
        /// One step down the title menu: a one-frame press, then two idle frames.
        /// </summary>
        const string Down = "pad DPadDown 1\nwait 2\n";

        [Fact]
        public void PagesStepWithAAndRightAndLeftWrapAndBGoesBack()
        {
            stg game = Play.ToTitle();
            // Four downs from GAMESTART reach HOWTOPLAY, whose first page shows the pad picture.
            string trace = Play.Run(game, string.Concat(Enumerable.Repeat(Down, 4)) + "pad A 1\nwait 12");
            Assert.Equal(stg.GAMEMODE.HOWTOPLAY, stg.gamemode);
            Assert.Contains("Textures/icon/pad", MenuTests.LastFrame(trace));

            // Page pictures 2-4 (Japanese or English), then the pad picture again.
            string[] steps = { "pad A 1", "pad DPadRight 1", "pad DPadRight 1", "pad DPadRight 1", "pad DPadLeft 1" };
            // pictures[i] is what steps[i] must show: A and Right step forward, Right from page 4
            // wraps to the pad page, and Left from there wraps back to page 4. The page names
            // leave off the language part, so either language matches.
            string[] pictures = { "howto_page2_", "howto_page3_", "howto_page4_", "Textures/icon/pad", "howto_page4_" };
            for (int i = 0; i < steps.Length; i++)
            {
                trace = Play.Run(game, steps[i] + "\nwait 2");
                Assert.Contains(pictures[i], MenuTests.LastFrame(trace));
            }

            Play.Run(game, "pad B 1\nwait 2");
            Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
        }

        [Fact]
        public void CreditsCloseWithAOrB()
        {
            stg game = Play.ToTitle();
            foreach (string button in new[] { "A", "B" })
            {
                // The A pass walks five downs to CREDIT. Closing returns to the title with the
                // cursor still on CREDIT, so the B pass opens it with A alone.
                string trace = Play.Run(game, (button == "A" ? string.Concat(Enumerable.Repeat(Down, 5)) : "") + "pad A 1\nwait 12");
                Assert.Equal(stg.GAMEMODE.CREDIT, stg.gamemode);
                Assert.Contains("Textures/UI/hako", MenuTests.LastFrame(trace));
                Play.Run(game, "pad " + button + " 1\nwait 2");
                Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
            }
        }
    }
}
