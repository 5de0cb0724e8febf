using System;

using Microsoft.Xna.Framework;									//これを使う事を宣言
using Microsoft.Xna.Framework.Graphics;                         //SpriteBatch等の機能を使用する為
using Microsoft.Xna.Framework.Input;                            //キーボード操作等を使用する為

namespace _3DSTG
{
	/// <summary>
	/// One player shot in the ShotManager pool. A slot is in use only while life is above 0; it
	/// is filled by Jiki.shot (type 0) and Jiki.laser (type 1) and moved by ShotManager.moving.
	/// </summary>
	public class Shot
	{
		public int life;						//ショットが生きてるかどうか
		public int cnt;							//発射からのフレーム数
		public int type;						//0:通常ショット 1:レーザー
		public Vector3 pos;						//ショットの位置
		public Vector3 spos;					//ショットの表示位置
		public float movex;						//X方向の移動量
		public float movey;						//レーザーの上下のずれ
		public Shot()
		{
			life = 0;
			cnt = 0;
			type = 0;
			pos = Vector3.Zero;
			spos = Vector3.Zero;
			movex = 0;
			movey = 0;
		}
	}
}
