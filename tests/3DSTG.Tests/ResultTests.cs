/*
 * Plays the end of an arcade run. The stage counter is pushed to just before stage 7, the score is
 * set between two default ranking places, and the boss is left at 1 life and shot down. The run
 * then goes through the explosion and the results sheet to the ranking screen, where the new score
 * ranks in. hiscore is zero-based, so the 6th place is index 5.
 */
using System;
using Xunit;

namespace _3DSTG.Tests
{
    public class ResultTests : IDisposable
    {
        public void Dispose()
        {
            stg.multithread = false;
        }

        [Fact]
        public void Stage7BossDeathLeadsToResultsAndARankIn()
        {
            stg game = ArcadeTests.StartArcade();
            // Five frames before stage 7's entry in stageduration, so the boss stage starts within
            // the wait.
            stg.stagecnt = stg.stageduration[7] - 5;
            Play.Run(game, "wait 110");
            Assert.Equal(stg.ROTSTAGE.STAGE7, stg.currentstagerot);
            // Array.Find gives null when no boss is alive, which the next assert catches.
            Boss boss = Array.Find(stg.bsm.boss, b => b.alive != 0);
            Assert.NotNull(boss);
            Assert.True(boss.life > 0);

            // A score between the default 6th (500,000) and 5th (600,000) places.
            stg.gsys.score = 550000;
            // At 1 life, the first hit that lands kills the boss; ShootUntil keeps firing until
            // bossdeadcnt turns positive.
            boss.life = 1;
            ArcadeTests.ShootUntil(game, () => stg.gsys.bossdeadcnt > 0, 30);
            Assert.True(stg.gsys.bossdeadcnt > 0);
            Play.Run(game, "wait 60");
            Assert.True(stg.explosionParticles.ActiveParticles > 0);

            Play.Run(game, "wait 250");
            Assert.Equal(stg.GAMEMODE.GAMEOVER, stg.gamemode);
            int score = stg.gsys.score;
            // The kill may add points, but the score must stay below the 5th place's 600,000 to
            // rank in at 6th.
            Assert.InRange(score, 550000, 599999);
            // The results sheet is still up 290 frames later; only after 60 more does the mode
            // move to RANKING.
            string results = Play.Run(game, "wait 290");
            Assert.Equal(stg.GAMEMODE.GAMEOVER, stg.gamemode);
            // The white results sheet with its rows in the game's own font.
            Assert.Contains("Textures/2d/dot, Textures/UI/font3", results);

            Play.Run(game, "wait 60");
            Assert.Equal(stg.GAMEMODE.RANKING, stg.gamemode);
            // The new score takes index 5, pushing the old 500,000 down to index 6, and the
            // zero-based rank-in position is 5.
            Assert.Equal(score, stg.saveData.hiscore[5]);
            Assert.Equal(600000, stg.saveData.hiscore[4]);
            Assert.Equal(500000, stg.saveData.hiscore[6]);
            Assert.Equal(5, stg.rankinpositionshortlocal);
            Assert.Equal(1, stg.saveData.playcount_arcade);
            // In trial the finished run counts the play but does not save.
            Assert.False(stg.saveflag);
        }
    }
}
