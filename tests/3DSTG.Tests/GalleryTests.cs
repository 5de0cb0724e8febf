/*
 * Checks the gallery screen end to end by feeding scripted pad commands to a game already at the
 * title menu, then reading back static state on stg and its UserInterface and the trace each
 * Play.Run returns. The cursor goes down three items to GALLERY, where the play record opens and
 * closes, the trophy grid is walked, and the sound room is tried first in trial and then as
 * purchased. Guide.SimulateTrialMode is static and later tests expect it true, so the purchased
 * part resets it in finally.
 */
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace _3DSTG.Tests
{
    public class GalleryTests
    {
        /// <summary>TITLE -> GALLERY: play record, trophies grid, sound room locked in trial and open when purchased.</summary>
        [Fact]
        public void GalleryShowsRecordAndTrophiesAndSoundRoomPlaysTracks()
        {
            stg game = Play.ToTitle();
            UserInterface ui = stg.userinterface;
            // From GAMESTART, three downs reach GALLERY, and A opens it; the wait of 12 frames
            // lets the screen switch before the mode is checked.
            Play.Run(game, "pad DPadDown 1\nwait 2\npad DPadDown 1\nwait 2\npad DPadDown 1\nwait 2\npad A 1\nwait 12");
            Assert.Equal(stg.GAMEMODE.GALLERY, stg.gamemode);

            // The cursor starts on the play record, so A opens it and B closes it again.
            Play.Run(game, "pad A 1\nwait 2");
            Assert.True(ui.playstatus);
            Play.Run(game, "pad B 1\nwait 12");
            Assert.False(ui.playstatus);

            // Trophies: the 3 x 7 grid, moved over with the D-pad.
            string trace = Play.Run(game, "pad DPadDown 1\nwait 2\npad A 1\nwait 2\npad DPadRight 1\nwait 2\npad DPadUp 1\nwait 2");
            Assert.True(ui.jisseki);
            Assert.Contains("Textures/UI/jisseki_locked", trace);
            Assert.Contains("Textures/UI/jisseki_select", trace);
            // Split gives one more piece than there are cues, hence the minus one; the A that
            // opens the grid plays no move sound.
            Assert.Equal(3, trace.Split("cue se_movecursor").Length - 1);   // the menu move, then right and up
            // A, not B, closes the trophy grid here.
            Play.Run(game, "pad A 1\nwait 12");
            Assert.False(ui.jisseki);

            // Sound room: locked in trial, with the message.
            trace = Play.Run(game, "pad DPadDown 1\nwait 2\npad A 1\nwait 12");
            // The cursor does move onto SOUNDROOM in trial, but A only starts the trial message
            // counter and the cancel sound.
            Assert.Equal(UserInterface.GALLERYMENU.SOUNDROOM, ui.gallerycursor);
            Assert.False(ui.soundroom);
            Assert.True(ui.trialmodemessagecnt > 0);
            Assert.Contains("cue se_cancel", trace);

            Guide.SimulateTrialMode = false;
            try
            {
                Play.Run(game, "pad A 1\nwait 12");
                Assert.True(ui.soundroom);
                trace = Play.Run(game, "pad DPadRight 1\nwait 2\npad DPadRight 1\nwait 2\npad A 1\nwait 2");
                Assert.Contains("cue infinite1", trace);    // track 2
                trace = Play.Run(game, "pad DPadLeft 1\nwait 2\npad DPadLeft 1\nwait 2\npad DPadLeft 1\nwait 2\npad A 1\nwait 2");
                // Two rights from track 0 set track 2, and three lefts step back through 1 and 0
                // before wrapping to the last track, 4.
                Assert.Equal(4, ui.soundtestnum);           // 2 -> 1 -> 0 -> wraps to 4
                Assert.Contains("cue infinite3", trace);
                // One down leaves the track row, and A there closes the sound room and starts the
                // title cue again.
                trace = Play.Run(game, "pad DPadDown 1\nwait 2\npad A 1\nwait 2");
                Assert.False(ui.soundroom);
                Assert.Contains("cue title", trace);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
