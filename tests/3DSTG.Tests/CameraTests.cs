using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace _3DSTG.Tests
{
    public class CameraTests : IDisposable
    {
        public void Dispose()
        {
            stg.multithread = false;
        }

        static void AssertOnProjection(Vector3 spos, Vector3 pos)
        {
            Assert.True(float.IsFinite(spos.X) && float.IsFinite(spos.Y));
            Vector3 p = stg.camera.viewport.Project(pos, stg.projection, stg.view, stg.camera.gamematrix);
            Assert.InRange(spos.X, p.X - 20, p.X + 20);
            Assert.InRange(spos.Y, p.Y - 20, p.Y + 20);
        }

        [Fact]
        public void KillShakeDiesAwayAndScreenPositionsFollowTheWorld()
        {
            stg game = ArcadeTests.StartArcade();
            Play.Run(game, "pad LeftTrigger 10\npad LeftStickLeft 20");
            ArcadeTests.ShootUntil(game, () => stg.camera.quakecnt > 0, 60);
            Assert.True(stg.camera.quakecnt > 0);
            Matrix shaken = stg.camera.view;
            Play.Run(game, "wait 1");
            Assert.NotEqual(shaken, stg.camera.view);

            // The shake counts down; once two frames in a row start with none, the view holds
            // still (later kills may shake it again, so this looks for the first such pair).
            int quiet = 0;
            Matrix last = stg.camera.view;
            for (int i = 0; i < 300 && quiet < 3; i++)
            {
                Play.Run(game, "wait 1");
                quiet = stg.camera.quakecnt == 0 ? quiet + 1 : 0;
                if (quiet == 3) Assert.Equal(last, stg.camera.view);
                last = stg.camera.view;
            }
            Assert.Equal(3, quiet);

            // Screen positions of the ship, and of the enemies and bullets once some are on screen.
            int enemies = 0, bullets = 0;
            for (int i = 0; i < 300 && (enemies == 0 || bullets == 0); i++)
            {
                Play.Run(game, "wait 1");
                AssertOnProjection(stg.jiki.spos, stg.jiki.rotpos);
                enemies = bullets = 0;
                foreach (Enemy e in stg.enm.enemy)
                    if (e.alive != 0 && e.life > 0 && e.framein && e.cnt > 2) { AssertOnProjection(e.spos, e.pos); enemies++; }
                foreach (Ebullet b in stg.ebm.ebullet)
                    if (b.life > 0) { AssertOnProjection(b.spos, b.pos); bullets++; }
            }
            Assert.True(enemies > 0);
            Assert.True(bullets > 0);
        }
    }
}
