using Xunit;

namespace _3DSTG.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootLogoThenPressStartThenTitleMenu()
        {
            stg game = new stg();
            string trace = Play.Run(game, "wait 100");
            Assert.Equal(stg.GAMEMODE.DEVLOGO, stg.gamemode);
            Assert.Contains("Textures/UI/devlogo", trace);

            trace = Play.Run(game, "wait 100");
            Assert.Equal(stg.GAMEMODE.PRETITLE, stg.gamemode);
            Assert.Contains("cue title", trace);
            Assert.Contains("Textures/UI/title", trace);

            Play.Run(game, "pad Start\nwait 60");
            Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
            Assert.Equal(UserInterface.MENU.GAMESTART, stg.userinterface.cursor);
        }
    }
}
