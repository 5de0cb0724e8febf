/*
 * Starts endless runs from the title (cursor down to ENDLESSSTART, A, then the 100-frame lead-in)
 * and checks wave warps, life lost to enemy bullets, and how a run's end places its score in the
 * local and global endless tables. Dispose clears stg.multithread to stop the worker threads a run
 * starts.
 */
using System;
using Xunit;

namespace _3DSTG.Tests
{
    public class EndlessTests : IDisposable
    {
        public void Dispose()
        {
            stg.multithread = false;
        }

        static stg StartEndless()
        {
            stg game = Play.ToTitle();
            Play.Run(game, "pad DPadDown 1\nwait 2");
            Assert.Equal(UserInterface.MENU.ENDLESSSTART, stg.userinterface.cursor);
            Play.Run(game, "pad A 1\nwait 100");
            Assert.Equal(stg.GAMEMODE.INGAME, stg.gamemode);
            Assert.Equal(stg.GAMETYPE.ENDLESS, stg.gametype);
            Assert.Equal(1, stg.saveData.playcount_endless);
            return game;
        }

        [Fact]
        public void WaveWarpsToTheNextAtTheZoneLimit()
        {
            stg game = StartEndless();
            Assert.Equal(1, stg.gsys.wave);
            // Puts the zone count just short of the wave's limit; within 60 frames the wave
            // advances and zonecnt starts counting again from near zero.
            stg.zonecnt = 699;
            Play.Run(game, "wait 60");
            Assert.Equal(2, stg.gsys.wave);
            Assert.True(stg.zonecnt < 20);
        }

        [Fact]
        public void BulletsCostLifeAndLosingItAllEndsInARankIn()
        {
            stg game = StartEndless();
            ArcadeTests.BulletOnShip();
            Play.Run(game, "wait 1");
            // In endless a bullet costs one point of the ship's 100 life, whereas the arcade test
            // leaves life at 100.
            Assert.Equal(99, stg.jiki.life);
            Assert.False(stg.gsys.inf_nodamage);

            // A score between the default 6th (500,000) and 5th (600,000) places.
            stg.gsys.score = 550000;
            stg.jiki.life = 1;
            // A few frames pass before the second bullet is placed on the ship.
            Play.Run(game, "wait 3");
            ArcadeTests.BulletOnShip();
            string trace = Play.Run(game, "wait 2");
            Assert.True(stg.jiki.life <= 0);
            Assert.Contains("cue se_explosionboss1", trace);
            Assert.True(stg.explosionParticles.ActiveParticles > 0);

            // 209 frames after the fatal hit the mode is GAMEOVER, and 15 more reach RANKING;
            // 550,000 goes to index 5 (6th place) while the 600,000 at index 4 stays.
            trace = Play.Run(game, "wait 209");
            Assert.Equal(stg.GAMEMODE.GAMEOVER, stg.gamemode);
            Assert.Contains("cue gameover", trace);
            Play.Run(game, "wait 15");
            Assert.Equal(stg.GAMEMODE.RANKING, stg.gamemode);
            Assert.Equal(550000, stg.saveData.hiscore_end[5]);
            Assert.Equal(600000, stg.saveData.hiscore_end[4]);
            Assert.Equal(5, stg.rankinpositioninfinitelocal);
            Assert.Equal(1, stg.userinterface.rankingmode);
        }

        [Fact]
        public void APersonalBestGoesIntoAGlobalTableWithRepeatedNames()
        {
            stg game = StartEndless();
            // Half the stored global table under one name: it keeps fewer than 1000 distinct entries.
            for (int i = 500; i < 1000; i++) stg.saveData.globalscorename_end[i] = "Same";
            stg.gsys.score = 2000000;
            stg.jiki.life = 1;
            ArcadeTests.BulletOnShip();
            // With life at 1, one bullet and 226 frames reach RANKING, the same total as the test
            // above; the top score enters index 0, row 501 holds a shifted "Same", and row 999 is
            // blank.
            Play.Run(game, "wait 226");
            Assert.Equal(stg.GAMEMODE.RANKING, stg.gamemode);
            Assert.Equal(2000000, stg.saveData.globalhiscore_end[0]);
            Assert.Equal(stg.gamer.Gamertag, stg.saveData.globalscorename_end[0]);
            Assert.Equal("Same", stg.saveData.globalscorename_end[501]);
            Assert.Equal("", stg.saveData.globalscorename_end[999]);
        }
    }
}
