/*
 * Holds the state of one bullet as plain public fields with no behaviour, so the code that fires,
 * moves and tests bullets reads and writes them directly.
 */
using Microsoft.Xna.Framework;

namespace _3DSTG
{
    public class Ebullet	//柄の弾
    {
        public Vector3 pos;
        public Vector3 spos; //発射時座標。ディレイ検出用に使う
        public Vector3 cpos; //上の弾が外れたときの戻り先
        public Vector3 excpos; //上の弾が外れたときの戻り先。リフレクトした場合
        public Vector3 excpos2; //上の弾が外れたときの戻り先
        public Vector3 rotmove;	//回転時の移動量
        public int life;
        public int cnt;
        public int type;//0:通常弾 1:追尾弾 2:ビーム弾
        public int pic; //0:弾丸 1:柄だけ 2ビーム弾
        public int deadcnt;
        public float accel;
        public float var1;
        public float var2;
        public bool reflectflag;

        /// <summary>
        /// Resets to life 0 and accel 1 with counters and variables at zero; excpos, excpos2 and
        /// rotmove are left at Vector3's zero default.
        /// </summary>
        public Ebullet()
        {
            life = 0;
            cnt = 0;
            type = 0;
            pic = 0;
            pos = Vector3.Zero;
            spos = Vector3.Zero;
            cpos = Vector3.Zero;
            deadcnt = 0;
            accel = 1f;
            var1 = 0f;
            var2 = 0f;
            reflectflag = false;
        }
    }
}
