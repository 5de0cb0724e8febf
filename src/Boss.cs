/*
 * Boss holds the state of one boss: position and aim vectors, counters, life and positions for 40
 * parts, and integer tables. Its constructor sets the counters, alive and life to zero and clears
 * the parts arrays and attackdata.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _3DSTG
{
    public class Boss
    {
		public Vector3 pos, spos, jikiaim, exshotangle;
		public Vector2 move;
		public int shotcnt;
		public int alive;
		public int life;
		public int cnt;
		public int deadcnt;
		public int type;
		public int movetype;
		public int attacktype;
		public int attackcnt;
		public int attacknumber;
		public int hitquake;
		public float angle;

		public System.TimeSpan CurrentTime;
		public int AnimationIndex;

		public int[] partslife = new int[40];
		public Vector3[] partspos = new Vector3[40], partsspos = new Vector3[40];

		public int[,] edata = new int[15, 8], attackdata = new int[10, 10];

		public Boss()
		{
			alive = 0;
			life = 0;
			cnt = 0;
			deadcnt = 0;
			shotcnt = 0;
			attackcnt = 0;
			type = 0;

			AnimationIndex = 0;

			attacktype = 0;
			attackcnt = 0;
			attacknumber = 0;
			hitquake = 0;

			for (int i = 0; i < 40; i++)
			{
				partslife[i] = 0;
				partspos[i] = Vector3.Zero;
				partsspos[i] = Vector3.Zero;
			}
			for (int j = 0; j < 10; j++)
			{
				for (int k = 0; k < 10; k++)
				{
					attackdata[j, k] = 0;
				}
			}
			// TimeSpan.Parse("0") gives a zero duration, so CurrentTime starts at zero together
			// with AnimationIndex.
			CurrentTime = System.TimeSpan.Parse("0");
		}
	}

}
