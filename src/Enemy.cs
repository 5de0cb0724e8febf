/*
 * Two plain data holders with public fields and no methods. Enemypattern groups integer settings,
 * and Enemy holds one enemy's world position, screen position, movement, counters and animation
 * timing. Both constructors reset their state to zero values, so a new Enemy starts with alive and
 * life at 0.
 */
using System;

using Microsoft.Xna.Framework;									//これを使う事を宣言
using Microsoft.Xna.Framework.Graphics;                         //SpriteBatch等の機能を使用する為
using Microsoft.Xna.Framework.Input;                            //キーボード操作等を使用する為

namespace _3DSTG
{
	public class Enemypattern {
		public int life;
		public int type;
		public int move;
		public int attack;
		public int cnt;
		public int spcnt;
		public int pause;
		public int special;
		public Enemypattern()
		{
			life = 0;
			type = 0;
			move = 0;
			attack = 0;
			cnt = 0;
			spcnt = 0;
			pause = 0;
			special = 0;
		}
	}
	
	public class Enemy
	{
		public Vector3 pos;						//敵機の位置
		public Vector3 spos;					//敵機の表示位置
		public Vector3 move;					//敵機の移動量
		public Vector3 jikiaim;
		public Vector3 exshotangle;
		public int shotcnt;
		public int alive;						//敵機が生きてる（表示中）かどうか
		public int life;						//敵機の体力
		public int cnt;
		public int deadcnt;
		public int type;						//敵機の種類
		public int movetype;
		public int attacktype;
		public float angle;
		public TimeSpan CurrentTime;
		public int AnimationIndex;
		public bool framein;
		public int hitquake;
		public float var;
		public float distance;
		public int bonus;
		public Enemy()
		{
			alive = 0;
			life = 0;
			cnt = 0;
			deadcnt = 0;
			type = 0;
			shotcnt = 0;
			var = 0;
			framein = false;
			AnimationIndex = 0;
			// Parsing "0" gives a zero-length duration, the same value as TimeSpan.Zero, so
			// animation timing starts from nothing.
			CurrentTime = TimeSpan.Parse("0");
			jikiaim = new Vector3(0f, 0f, 0f);
			pos = Vector3.Zero;
			spos = Vector3.Zero;
			move = Vector3.Zero;
		}
	}
}
