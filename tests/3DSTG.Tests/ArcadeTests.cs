using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace _3DSTG.Tests
{
    public class ArcadeTests : IDisposable
    {
        /// <summary>Title menu, A on SHORT RANGE MODE, then the 100-frame lead-in (the title stays for its first half).</summary>
        internal static stg StartArcade()
        {
            stg game = Play.ToTitle();
            Play.Run(game, "pad A 1\nwait 50");
            Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
            Play.Run(game, "wait 50");
            Assert.Equal(stg.GAMEMODE.INGAME, stg.gamemode);
            Assert.Equal(stg.GAMETYPE.ARCADE, stg.gametype);
            return game;
        }

        /// <summary>Holds X in short bursts until the condition holds (at most the given bursts).</summary>
        internal static string ShootUntil(stg game, Func<bool> done, int bursts)
        {
            string trace = "";
            for (int i = 0; i < bursts && !done(); i++)
                trace += Play.Run(game, "pad X 8");
            return trace;
        }

        // Ends the game's bullet and item worker threads, which spin while a run is going.
        public void Dispose()
        {
            stg.multithread = false;
        }

        [Fact]
        public void OneEscapeLetsAGameStartAndShootAndASecondEndsTheRun()
        {
            stg game = Play.ToTitle();
            Play.Run(game, "key Escape 1\nwait 20\npad A 1\nwait 100");
            Assert.Equal(stg.GAMEMODE.INGAME, stg.gamemode);
            Assert.Contains("cue se_shot", Play.Run(game, "pad X 20"));

            Play.Run(game, "key Escape 1");
            int frame = StandIn.Frame;
            Play.Run(game, "wait 10");
            Assert.Equal(frame, StandIn.Frame);
            Assert.False(stg.multithread);
        }

        [Fact]
        public void StickMovesTheShipWhichStaysOnScreen()
        {
            stg game = StartArcade();
            Assert.Equal(1, stg.saveData.playcount_arcade);
            Vector3 start = stg.jiki.pos;

            Play.Run(game, "pad LeftStickRight 20");
            Assert.True(stg.jiki.pos.X > start.X + 5);

            // Long enough to cross the screen: the ship stops inside the edges.
            Play.Run(game, "pad LeftStickUp 120\npad LeftStickLeft 200");
            Assert.True(stg.jiki.pos.Y > start.Y + 5);
            // (A kill's screen shake may move the view by a few dozen pixels.)
            Assert.InRange(stg.jiki.spos.X, 0f, stg.DISPLAYWIDTH);
            Assert.InRange(stg.jiki.spos.Y, 0f, stg.DISPLAYHEIGHT);
        }

        [Fact]
        public void HeldShotKillsEnemiesRaisesScoreAndDropsItems()
        {
            stg game = StartArcade();
            // A kill scores its value times the multiplier items taken, which a run starts without.
            stg.gsys.itemgetcnt = 10;
            int maxShots = 0, maxItems = 0;
            string trace = ShootUntil(game, () =>
            {
                int n = 0;
                foreach (Shot s in stg.shm.shot) if (s.life > 0) n++;
                maxShots = Math.Max(maxShots, n);
                maxItems = Math.Max(maxItems, stg.gameObjectCount_item);
                return stg.gsys.score > 0 && maxItems > 0;
            }, 60);

            Assert.True(maxShots > 0);
            Assert.Contains("Textures/2d/shot", trace);
            Assert.Contains("cue se_shot", trace);
            Assert.True(stg.gsys.score > 0);
            // Killed enemies drop items, drawn with the rest while the frames carry on.
            Assert.True(maxItems > 0);
            int stagecnt = stg.stagecnt;
            Play.Run(game, "wait 30");
            Assert.Equal(stagecnt + 30, stg.stagecnt);
            Assert.True(stg.saveData.jisseki[2] > 0);

            // With all fifteen item slots in use, a drop is skipped.
            foreach (Item item in stg.itm.item) item.life = 1500;
            stg.itm.create(stg.jiki.pos, 0);
            Assert.All(stg.itm.item, item => Assert.Equal(1500, item.life));
        }

        [Fact]
        public void KillingTheTenThousandFirstEnemyEarnsTrophy2()
        {
            stg game = StartArcade();
            stg.saveData.jisseki[2] = 10000;
            string trace = ShootUntil(game, () => stg.saveData.jisseki[2] > 10000, 60);
            trace += Play.Run(game, "wait 2");

            Assert.True(stg.saveData.jissekiflag[2]);
            Assert.Contains("Textures/UI/jisseki_unlocked", trace);
            Assert.Contains("cue se_pause", trace);

            // Ten more at once, more than the nine free pop-up slots: every one is still earned.
            for (int n = 3; n <= 12; n++) stg.saveData.jisseki[n] = 100000000;
            Play.Run(game, "wait 2");
            for (int n = 3; n <= 12; n++) Assert.True(stg.saveData.jissekiflag[n]);
        }

        [Fact]
        public void LaserNeedsHalfAGaugeAndFiresLaserShots()
        {
            stg game = StartArcade();
            stg.gsys.gauge_laser = 4000;
            Play.Run(game, "pad A 1");
            Assert.Equal(0, stg.gsys.lasercnt);

            stg.gsys.gauge_laser = 10000;
            string trace = Play.Run(game, "pad A 1\nwait 2");
            Assert.InRange(stg.gsys.lasercnt, 1, 24);
            Assert.True(stg.gsys.gauge_laser < 6000);
            Assert.Contains(stg.shm.shot, s => s.life > 0 && s.type == 1);
            Assert.Contains("cue se_laser", trace);
        }

        [Fact]
        public void OverdriveNeedsAFullBombGaugeAndStartsHyper()
        {
            stg game = StartArcade();
            stg.gsys.gauge_bomb = 9999;
            Play.Run(game, "pad Y 1");
            Assert.Equal(0, stg.gsys.hypercnt);

            stg.gsys.gauge_bomb = 10000;
            string trace = Play.Run(game, "pad Y 1");
            Assert.InRange(stg.gsys.hypercnt, 170, 180);
            Assert.Equal(0, stg.gsys.gauge_bomb);
            Assert.Equal(1, stg.maxhyperuseon1play);
            Assert.Contains("cue se_bomber", trace);

            // A second overdrive waits for the hyper time to end.
            stg.gsys.gauge_bomb = 10000;
            Play.Run(game, "pad Y 1");
            Assert.Equal(10000, stg.gsys.gauge_bomb);
        }

        [Fact]
        public void TriggersRevolveTheStageButNotTheShipOnScreen()
        {
            stg game = StartArcade();
            Vector3 spos = stg.jiki.spos;

            string trace = Play.Run(game, "pad LeftTrigger 10");
            Assert.True(stg.camerarotation > 20);
            Assert.Contains("cue se_revolve", trace);
            Matrix turned = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(-stg.camerarotation), 0);
            Assert.Equal(turned.M23, stg.camera.ypr.M23, 4);
            Assert.NotEqual(0f, stg.camera.ypr.M23);
            // The ship turns with the stage, so it keeps its place on screen.
            Assert.Equal(spos.X, stg.jiki.spos.X, 1);
            Assert.Equal(spos.Y, stg.jiki.spos.Y, 1);

            float rot = stg.camerarotation;
            Play.Run(game, "pad RightTrigger 10");
            Assert.True(stg.camerarotation < rot - 20);

            // Both triggers together do not turn.
            rot = stg.camerarotation;
            Play.Run(game, "pad LeftTrigger RightTrigger 10");
            Assert.Equal(rot, stg.camerarotation);
        }

        /// <summary>An enemy bullet placed on the ship, still for one frame.</summary>
        internal static void BulletOnShip()
        {
            stg.ebm.setbullet(1, 0, 0, 0, stg.jiki.rotpos);
            stg.ebm.ebullet[stg.ebaddpt].rotmove = Vector3.Zero;
        }

        [Fact]
        public void EnemyBulletCutsRankAndGaugesButNoLife()
        {
            stg game = StartArcade();
            stg.gsys.rankcount = 1000;
            stg.gsys.itemgetcnt = 30;
            stg.gsys.gauge_bomb = 5000;
            BulletOnShip();
            Play.Run(game, "wait 1");

            Assert.Equal(1, stg.gsys.misscount);
            Assert.Equal(100, stg.jiki.life);
            Assert.InRange(stg.gsys.rankcount, 940, 960);
            Assert.Equal(10, stg.gsys.itemgetcnt);
            Assert.InRange(stg.gsys.gauge_bomb, 4900, 4950);

            // A full bomb gauge is left alone.
            stg.gsys.gauge_bomb = 10000;
            BulletOnShip();
            Play.Run(game, "wait 1");
            Assert.Equal(2, stg.gsys.misscount);
            Assert.Equal(10000, stg.gsys.gauge_bomb);
        }

        [Fact]
        public void StageAdvancesThroughAWarp()
        {
            stg game = StartArcade();
            stg.stagecnt = stg.stageduration[2] - 60;
            string trace = Play.Run(game, "wait 20");
            Assert.True(stg.stagewarpcnt > 0);
            Assert.Equal(stg.ROTSTAGE.STAGE1, stg.currentstagerot);

            trace += Play.Run(game, "wait 60");
            Assert.Equal(stg.ROTSTAGE.STAGE2, stg.currentstagerot);
            Assert.True(stg.zonecnt < 30);
            Assert.Contains("cue se_warp6", trace);
        }
    }
}
