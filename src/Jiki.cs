using System;

using Microsoft.Xna.Framework;									//これを使う事を宣言
using Microsoft.Xna.Framework.Graphics;                         //SpriteBatch等の機能を使用する為
using Microsoft.Xna.Framework.Input;                            //キーボード操作等を使用する為

namespace _3DSTG
{
	/// <summary>
	/// The player ship. pos is in the unturned play plane (input space); rotpos is pos turned with
	/// the stage rotation, in the same space as enemies and bullets; spos is its screen position,
	/// which every hit test reads.
	/// </summary>
	public class Jiki
	{
		public Vector3 pos;						//自機の位置(回転前)
		public Vector3 rotpos;					//自機の位置(ステージ回転後)
		public Vector3 spos;					//自機の表示位置
		public float role;						//自機の傾き(度)
		public int life;						//自機の体力
		public int invincible;					//無敵時間
		public Jiki()
		{
			initialize();
		}
		/// <summary>
		/// Start of a run and of a stage. Life starts at 100, the cap that endless mode keeps.
		/// </summary>
		public void initialize()
		{
			life = 100;
			invincible = 0;
			pos = new Vector3(-10f, 0f, 0f);
			rotpos = pos;
			spos = Vector3.Zero;
			role = 0;
		}
		/// <summary>
		/// Every in-game frame: the invincible time runs down to 0. rotpos and spos were worked
		/// out this frame by collisioncheck.
		/// </summary>
		public void update()
		{
			if (invincible > 0) invincible--;
		}
		/// <summary>
		/// Moves with the left stick, or the d-pad at full speed, and keeps the ship on screen. The
		/// ship banks toward its vertical movement.
		/// </summary>
		public void moving()
		{
			Vector2 mv = stg.pad.Lstick;
			// A direction counter above 0 while the stick is under half travel means the d-pad
			// is held.
			if (stg.pad.UP > 0 && mv.Y < 0.5f) mv.Y = 1;
			if (stg.pad.DOWN > 0 && mv.Y > -0.5f) mv.Y = -1;
			if (stg.pad.RIGHT > 0 && mv.X < 0.5f) mv.X = 1;
			if (stg.pad.LEFT > 0 && mv.X > -0.5f) mv.X = -1;

			// 0.35 per frame crosses the screen in about 2 seconds. A step is kept only while the
			// ship stays 48 pixels inside the 1280x720 screen, or when it heads back in.
			Vector3 next = pos;
			next.X += mv.X * 0.35f;
			next.Y += mv.Y * 0.35f;
			Vector3 s = stg.camera.viewport.Project(Vector3.Transform(next, stg.camera.ypr), stg.projection, stg.view, stg.camera.gamematrix);

			//画面外に出ないように
			if ((s.X >= 48 || mv.X > 0) && (s.X <= stg.DISPLAYWIDTH - 48 || mv.X < 0)) pos.X = next.X;
			if ((s.Y >= 48 || mv.Y < 0) && (s.Y <= stg.DISPLAYHEIGHT - 48 || mv.Y > 0)) pos.Y = next.Y;

			//上下移動で傾ける
			role += (mv.Y * 30f - role) * 0.2f;
		}
		/// <summary>
		/// One normal shot (type 0) from the nose, placed round the ship by jikishotposition.
		/// Double shot adds one flying backward from the tail.
		/// </summary>
		public void shot()
		{
			int shots = 1;
			if (stg.gsys.doubleshotcnt > 0) shots = 2;
			for (int n = 0; n < shots; n++)
			{
				float dir = 1f;
				if (n == 1) dir = -1f;
				for (int sc = 0; sc < stg.MAXSHOT; sc++)
				{
					if (stg.shm.shot[sc].life == 0)
					{
						stg.shm.shot[sc].life = 1;
						stg.shm.shot[sc].cnt = 0;
						stg.shm.shot[sc].type = 0;
						stg.shm.shot[sc].pos = rotpos + stg.func.jikishotposition(stg.gamecnt * 40) + new Vector3(dir * 1.5f, 0f, 0f);
						// 1.2 per frame is about 36 pixels, under the 110-pixel width of an
						// enemy hit box.
						stg.shm.shot[sc].movex = dir * 1.2f;
						stg.shm.shot[sc].movey = 0;
						break;
					}
				}
			}

			//効果音
			stg.snd.se_shot = stg.snd.soundBank.GetCue("se_shot");
			stg.snd.shotapply3d();
			stg.snd.se_shot.Play();
		}
		/// <summary>
		/// Every frame while lasercnt runs (24 down to 1): one laser shot (type 1) to the front,
		/// two 1 unit above and below with laser boost, and one backward with double shot.
		/// ShotManager keeps them level with the ship.
		/// </summary>
		public void laser()
		{
			if (stg.gsys.lasercnt == 24)
			{
				stg.snd.se_laser = stg.snd.soundBank.GetCue("se_laser");
				stg.snd.se_laser.Play();
			}
			for (int n = 0; n < 3; n++)
			{
				float mx = 2f;
				float my = 0f;
				if (stg.gsys.laserboostcnt > 0)
				{
					if (n == 0) my = 1f;
					if (n == 1) my = -1f;
				}
				else
				{
					if (n == 1) continue;
				}
				if (n == 2)
				{
					if (stg.gsys.doubleshotcnt == 0) continue;
					mx = -2f;
				}
				for (int sc = 0; sc < stg.MAXSHOT; sc++)
				{
					if (stg.shm.shot[sc].life == 0)
					{
						stg.shm.shot[sc].life = 1;
						stg.shm.shot[sc].cnt = 0;
						stg.shm.shot[sc].type = 1;
						stg.shm.shot[sc].pos = rotpos + Vector3.Transform(new Vector3(0f, my, 0f), stg.camera.ypr);
						stg.shm.shot[sc].pos.X += mx * 0.5f;
						// 2 per frame is about 60 pixels, so the beam reaches the right edge
						// well within the laser time.
						stg.shm.shot[sc].movex = mx;
						stg.shm.shot[sc].movey = my;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Runs right after this frame's camera and projection are built, before the enemy,
		/// bullet and boss hit tests read rotpos and spos: they follow the stage rotation and
		/// camera like every other object. The hits themselves are tested there.
		/// </summary>
		public void collisioncheck()
		{
			rotpos = Vector3.Transform(pos, stg.camera.ypr);
			spos = stg.camera.viewport.Project(rotpos, stg.projection, stg.view, stg.camera.gamematrix);
		}
		/// <summary>
		/// Endless-mode death: explosion particles, sparks, sound, quake, blur and rumble.
		/// </summary>
		public void explosion()
		{
			stg.camera.quakecnt = 30;
			stg.camera.quakepower = 1.0f;
			stg.camera.blurpower = 1.0f;
			stg.camera.blurx = spos.X / stg.DISPLAYWIDTH;
			stg.camera.blury = spos.Y / stg.DISPLAYHEIGHT;

			for (int a = 0; a < 3; a++)
			{
				stg.explosionParticles.AddParticle(rotpos, Vector3.Zero);
				stg.explosionSmokeParticles.AddParticle(rotpos, Vector3.Zero);
				stg.particle += 2;
			}
			for (int a = 0; a < 18; a++)
			{
				stg.sparkParticles.AddParticle(rotpos, Vector3.Zero);
				stg.particle++;
			}
			stg.efm.create(rotpos, 110);

			stg.snd.soundBank.PlayCue("se_explosionboss1", stg.snd.audiolistener, stg.snd.audioemitter);
			stg.vib_left = 1.0f;
			stg.vib_right = 1.0f;
		}
		public void draw(GraphicsDevice graphicsDevice, TimeSpan elapsedTime)
		{
			stg.shadowComponent.rot_DrawJiki(stg.jikim.CrosswalkModel, "Render", stg.view, stg.projection, graphicsDevice, elapsedTime);
		}
	}
}
