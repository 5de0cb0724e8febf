/*
 * Checks the score rankings viewer. Right and Left switch between the local and global tables
 * (rankingtype), and Down and Up switch between short and infinite (rankingmode). Each switch puts
 * the scroll back at rankposdefault. The right stick scrolls within each table's limits, and B
 * returns to the title without saving in trial.
 */
using Xunit;

namespace _3DSTG.Tests
{
    public class RankingTests
    {
        /// <summary>TITLE -> SCORE RANKINGS: switch local/global and short/infinite, scroll, B back (no save in trial).</summary>
        [Fact]
        public void RankingViewerSwitchesTablesScrollsAndGoesBack()
        {
            stg game = Play.ToTitle();
            UserInterface ui = stg.userinterface;
            // Two downs from GAMESTART reach RANKING.
            string trace = Play.Run(game, "pad DPadDown 1\nwait 2\npad DPadDown 1\nwait 2\npad A 1\nwait 5");
            Assert.Equal(stg.GAMEMODE.RANKING, stg.gamemode);
            Assert.Contains("Textures/texture/rot_rankingtex", trace);
            Assert.Equal(0, ui.rankingtype);
            Assert.Equal(0, ui.rankingmode);
            Assert.Equal(ui.rankposdefault, ui.rankpos);

            // The local table is short: scrolling stops at its bottom.
            Play.Run(game, "pad RightStickDown 3");
            Assert.Equal(350f, ui.rankpos);

            // Right switches to the global table and resets the scroll; the wait of 25 lets the
            // switch finish.
            trace = Play.Run(game, "pad DPadRight 1\nwait 25");
            Assert.Equal(1, ui.rankingtype);
            Assert.Equal(ui.rankposdefault, ui.rankpos);
            Assert.Contains("Textures/icon/button_X", trace);   // friend filter hint, global only
            Play.Run(game, "pad RightStickDown 3");
            // The global table is longer, so the same three frames stay short of its bottom and
            // rankpos passes below 350.
            Assert.True(ui.rankpos < 350f);
            // Five frames up are enough to return to the top, which is rankposdefault.
            Play.Run(game, "pad RightStickUp 5");
            Assert.Equal(ui.rankposdefault, ui.rankpos);

            Play.Run(game, "pad DPadDown 1\nwait 25");
            Assert.Equal(1, ui.rankingmode);
            // Left goes back to the local table and Up to the short mode, so both indices end at
            // 0.
            Play.Run(game, "pad DPadLeft 1\nwait 25\npad DPadUp 1\nwait 25");
            Assert.Equal(0, ui.rankingtype);
            Assert.Equal(0, ui.rankingmode);

            trace = Play.Run(game, "pad B 1\nwait 3");
            Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
            Assert.Contains("cue se_cancel", trace);
            // B in trial leaves without saving and shows no saving message.
            Assert.False(stg.saveflag);
            Assert.True(stg.storagemessagecnt <= 0);
        }
    }
}
