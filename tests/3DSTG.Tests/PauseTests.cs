/*
 * Checks pause during an arcade run. Start pauses and freezes the stage counter, B or A on RESUME
 * unpauses, and GOTOTITLE ends the run. In trial, going back to the title resets the counter and
 * saves nothing.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace _3DSTG.Tests
{
    public class PauseTests : IDisposable
    {
        public void Dispose()
        {
            stg.multithread = false;
        }

        [Fact]
        public void StartPausesBResumesAndBackToTitleDropsTheRunUnsavedInTrial()
        {
            stg game = ArcadeTests.StartArcade();
            // Start is held two frames, and the wait of 12 lets the pause menu open.
            Play.Run(game, "pad Start 2\nwait 12");
            Assert.True(stg.PAUSE);
            int stagecnt = stg.stagecnt;
            Play.Run(game, "wait 10");
            // No progress while paused: the stage counter stays put over 10 frames.
            Assert.Equal(stagecnt, stg.stagecnt);

            Play.Run(game, "pad B 1\nwait 1");
            Assert.False(stg.PAUSE);
            Play.Run(game, "wait 5");
            Assert.True(stg.stagecnt > stagecnt);

            // A on RESUME, after the 10 frames that block a new pause.
            Play.Run(game, "wait 10\npad Start 2");
            Assert.True(stg.PAUSE);
            Assert.Equal(UserInterface.PAUSEMENU.RESUME, stg.userinterface.pausecursor);
            Play.Run(game, "pad A 1\nwait 1");
            Assert.False(stg.PAUSE);

            // After the block wears off, Start pauses again, and one down moves from RESUME to
            // GOTOTITLE.
            Play.Run(game, "wait 10\npad Start 2\npad DPadDown 1\nwait 2");
            Assert.Equal(UserInterface.PAUSEMENU.GOTOTITLE, stg.userinterface.pausecursor);
            Play.Run(game, "pad A 1\nwait 1");
            Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
            Assert.False(stg.PAUSE);
            // Going to the title zeroes the stage counter, and in trial saveflag stays false.
            Assert.Equal(0, stg.stagecnt);
            Assert.True(Guide.IsTrialMode);
            Assert.False(stg.saveflag);
        }
    }
}
