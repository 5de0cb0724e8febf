using Xunit;

namespace _3DSTG.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootLogoThenPressStartThenTitleMenu()
        {
            stg game = Play.NewGame();
            string trace = Play.Run(game, "wait 100");
            Assert.Equal(stg.GAMEMODE.DEVLOGO, stg.gamemode);
            Assert.Contains("Textures/UI/devlogo", trace);
            Assert.Contains("Textures/UI/loading", trace);

            trace = Play.Run(game, "wait 100");
            Assert.Equal(stg.GAMEMODE.PRETITLE, stg.gamemode);
            Assert.Contains("cue title", trace);
            // The press-start screen: the bloomed title scene, the title picture and the PUSH START
            // text (font glyphs); the boot logo and loading text are gone.
            string pretitle = MenuTests.LastFrame(trace);
            Assert.Contains("Textures/fullscreen/posttex", pretitle);
            Assert.Contains("Textures/UI/title", pretitle);
            Assert.Contains("Textures/UI/font3", pretitle);
            Assert.DoesNotContain("Textures/UI/devlogo", pretitle);
            Assert.DoesNotContain("Textures/UI/loading", pretitle);

            Play.Run(game, "pad Start\nwait 60");
            Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
            Assert.Equal(UserInterface.MENU.GAMESTART, stg.userinterface.cursor);
        }
    }
}
