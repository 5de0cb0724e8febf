/*
 * Tracks 21 achievements and shows a timed pop-up when one is first earned. update compares
 * counters in stg.saveData.jisseki against fixed thresholds. For each achievement whose
 * stg.saveData.jissekiflag entry is still false, it claims a Pokon slot, stores the achievement
 * index there and sets the flag. draw only counts each active slot's life down toward zero, which
 * frees the slot again. jissekiname holds the text and getgamerscore totals the points; every
 * array shares one index, so achievement k uses jissekiflag[k], jisseki[k], jissekiname[k] and
 * pokon number k.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace _3DSTG
{
    /// <summary>
    /// One pop-up slot in the shared array of ten, holding what update wrote when it awarded an
    /// achievement.
    /// </summary>
    public class Pokon	//実績ぽこん
    {
        /// <summary>
        /// Remaining draw calls for this pop-up; 0 marks the slot free, and update's slot search
        /// treats any nonzero value as busy.
        /// </summary>
        public int life;
        /// <summary>
        /// Index of the awarded achievement, usable with jissekiname and the save-data arrays.
        /// </summary>
        public int number;
        /// <summary>
        /// Every award in update sets this to 0; nothing in this file reads or changes it
        /// afterwards.
        /// </summary>
        public int posy;
    }

    /// <summary>
    /// Holds the pop-up slots and achievement texts, while the earned state lives in stg.saveData,
    /// so constructing a new Jisseki clears pop-ups but no achievement.
    /// </summary>
    public class Jisseki	//実績関連クラス
    {
        /// <summary>
        /// Ten pop-up slots are shared by every achievement. update takes the first free one, so up
        /// to ten pop-ups can be on screen at once. With all ten in use, the last one is reused.
        /// </summary>
        public Pokon[] pokon = new Pokon[10];
        /// <summary>
        /// Display text per achievement index 0 to 20, kept as char arrays; the point value leading
        /// each string equals what getgamerscore adds for that index, so both places must change
        /// together.
        /// </summary>
        public char[][] jissekiname = new char[21][];
        /// <summary>
        /// Life given to each new pop-up; since draw subtracts 1 per call, a pop-up stays active
        /// for 300 draw calls before its slot frees.
        /// </summary>
        int pokontime = 300;	//取得時に表示する時間

        /// <summary>
        /// Every slot starts with a fresh Pokon whose life is 0, so all ten are free before the
        /// first update.
        /// </summary>
        public Jisseki()
        {
            for (int i = 0; i < 10; i++) pokon[i] = new Pokon();
            jissekiname[0] = "10 G : Thank you for purchasing!".ToCharArray();
            jissekiname[1] = "50 G : Played for 1 hour".ToCharArray();
            jissekiname[2] = "50 G : Destroy 10000 enemies".ToCharArray();
            jissekiname[3] = "30 G : Destroy 500 bullets with single laser".ToCharArray();
            jissekiname[4] = "50 G : Destroy 3000 bullets during one game".ToCharArray();
            jissekiname[5] = "50 G : Destroy 50000 bullets".ToCharArray();
            jissekiname[6] = "50 G : Got 100000 multipilier items".ToCharArray();
            // Indexes 7 to 12, all tagged SHORT, are checked by update only while stg.gametype is
            // ARCADE.
            jissekiname[7] = "30 G : Reached rank 5 (SHORT)".ToCharArray();
            jissekiname[8] = "50 G : Use overdrive 5 times in a game (SHORT)".ToCharArray();
            jissekiname[9] = "50 G : Defeat All bosses (SHORT)".ToCharArray();

            jissekiname[10] = "10 G : Score 10000000 (SHORT)".ToCharArray();
            jissekiname[11] = "50 G : Score 30000000 (SHORT)".ToCharArray();
            jissekiname[12] = "100 G : Score 50000000 (SHORT)".ToCharArray();

            // Indexes 13 to 20, all tagged INFINITE, are checked by update only while stg.gametype
            // is ENDLESS.
            jissekiname[13] = "10 G : Beyond wave 30 (INFINITE)".ToCharArray();
            jissekiname[14] = "50 G : Beyond wave 50 (INFINITE)".ToCharArray();
            jissekiname[15] = "100 G : Beyond wave 100 (INFINITE)".ToCharArray();

            jissekiname[16] = "10 G : Score 10000000 (INFINITE)".ToCharArray();
            jissekiname[17] = "30 G : Score 30000000 (INFINITE)".ToCharArray();
            jissekiname[18] = "50 G : Score 50000000 (INFINITE)".ToCharArray();
            jissekiname[19] = "70 G : Get every type of bonus (INFINITE)".ToCharArray();
            jissekiname[20] = "100 G : Defeat All bosses with quick & nomiss bonus(INFINITE)".ToCharArray();
        }

        /// <summary>
        /// Each block checks one achievement and awards it at most once, because it sets the flag
        /// in the same block. Several achievements met in one call each get their own slot, since a
        /// claimed slot's life is nonzero before the next search; with slots 0 and 1 busy, two
        /// awards in one call land in slots 2 and 3.
        /// </summary>
        public void update()
        {
            int i = 0;
            //初プレ
            if (!stg.saveData.jissekiflag[0] && !Guide.IsTrialMode)
            {
                // Index 0 has no counter: it is awarded on the first call where Guide.IsTrialMode
                // is false, so it is never awarded while the game runs in trial mode.
                i = 0;
                while (i < 9 && pokon[i].life != 0) i++;
                // Setting life both starts the pop-up and marks the slot busy for every later
                // search in this same call.
                pokon[i].life = pokontime;
                pokon[i].number = 0;
                pokon[i].posy = 0;
                // Once set, this flag skips the whole block on later calls; every block below
                // closes the same way.
                stg.saveData.jissekiflag[0] = true;
            }
            //1時間プレイ
            if (!stg.saveData.jissekiflag[1] && stg.saveData.jisseki[1] > 216000)
            {
                // The comparison is strict, so jisseki[1] must reach 216001; a value of exactly
                // 216000 does not award.
                i = 0;
                while (i < 9 && pokon[i].life != 0) i++;
                pokon[i].life = pokontime;
                pokon[i].number = 1;
                pokon[i].posy = 0;
                stg.saveData.jissekiflag[1] = true;
            }
            //10000体撃破
            if (!stg.saveData.jissekiflag[2] && stg.saveData.jisseki[2] > 10000)
            {
                i = 0;
                while (i < 9 && pokon[i].life != 0) i++;
                pokon[i].life = pokontime;
                pokon[i].number = 2;
                pokon[i].posy = 0;
                stg.saveData.jissekiflag[2] = true;
            }
            //一回のレーザーで500個以上の発射弾を消した
            if (!stg.saveData.jissekiflag[3] && stg.saveData.jisseki[3] > 500)
            {
                i = 0;
                while (i < 9 && pokon[i].life != 0) i++;
                pokon[i].life = pokontime;
                pokon[i].number = 3;
                pokon[i].posy = 0;
                stg.saveData.jissekiflag[3] = true;
            }
            //一回のゲームで3000個以上の弾を消した
            if (!stg.saveData.jissekiflag[4] && stg.saveData.jisseki[4] > 3000)
            {
                i = 0;
                while (i < 9 && pokon[i].life != 0) i++;
                pokon[i].life = pokontime;
                pokon[i].number = 4;
                pokon[i].posy = 0;
                stg.saveData.jissekiflag[4] = true;
            }
            //全然つかめそうにない
            if (!stg.saveData.jissekiflag[5] && stg.saveData.jisseki[5] > 50000)
            {
                i = 0;
                while (i < 9 && pokon[i].life != 0) i++;
                pokon[i].life = pokontime;
                pokon[i].number = 5;
                pokon[i].posy = 0;
                stg.saveData.jissekiflag[5] = true;
            }
            //10万マル
            if (!stg.saveData.jissekiflag[6] && stg.saveData.jisseki[6] > 100000)
            {
                i = 0;
                while (i < 9 && pokon[i].life != 0) i++;
                pokon[i].life = pokontime;
                pokon[i].number = 6;
                pokon[i].posy = 0;
                stg.saveData.jissekiflag[6] = true;
            }
            //ノーマルモードで5以上になった
            if (stg.gametype == stg.GAMETYPE.ARCADE)
            {
                // Indexes 7, 8 and 9 use greater-or-equal, so a counter of exactly 5 already
                // awards.
                if (!stg.saveData.jissekiflag[7] && stg.saveData.jisseki[7] >= 5)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 7;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[7] = true;
                }
                //1回のプレイでオーバードライブを5回使った
                if (!stg.saveData.jissekiflag[8] && stg.saveData.jisseki[8] >= 5)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 8;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[8] = true;
                }
                //ノーマルモードでボスを全部倒した
                if (!stg.saveData.jissekiflag[9] && stg.saveData.jisseki[9] >= 5)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 9;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[9] = true;
                }
                //スコア1000万点
                if (!stg.saveData.jissekiflag[10] && stg.saveData.jisseki[10] > 10000000)
                {
                    // Score goals are strict: jisseki[10] of exactly 10000000 does not award,
                    // while 10000001 does.
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 10;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[10] = true;
                }
                //スコア3000万点
                if (!stg.saveData.jissekiflag[11] && stg.saveData.jisseki[11] > 30000000)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 11;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[11] = true;
                }
                //スコア5000万点
                if (!stg.saveData.jissekiflag[12] && stg.saveData.jisseki[12] > 50000000)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 12;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[12] = true;
                }
            }

            // When the type is neither ARCADE nor ENDLESS, only indexes 0 to 6 can be awarded in
            // this call.
            if (stg.gametype == stg.GAMETYPE.ENDLESS)
            {
                //無限モードでWAVE30以上になった
                if (!stg.saveData.jissekiflag[13] && stg.saveData.jisseki[13] > 30)
                {
                    // Wave goals are strict too: jisseki[13] of 30 does not award, 31 does.
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 13;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[13] = true;
                }
                //無限モードでWAVE50以上になった
                if (!stg.saveData.jissekiflag[14] && stg.saveData.jisseki[14] > 50)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 14;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[14] = true;
                }
                //無限モードでWAVE100以上になった
                if (!stg.saveData.jissekiflag[15] && stg.saveData.jisseki[15] > 100)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 15;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[15] = true;
                }
                //無限モードでスコア1000万点
                if (!stg.saveData.jissekiflag[16] && stg.saveData.jisseki[16] > 10000000)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 16;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[16] = true;
                }
                //無限モードでスコア3000万点
                if (!stg.saveData.jissekiflag[17] && stg.saveData.jisseki[17] > 30000000)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 17;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[17] = true;
                }
                //無限モードでスコア5000万点
                if (!stg.saveData.jissekiflag[18] && stg.saveData.jisseki[18] > 50000000)
                {
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 18;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[18] = true;
                }
                //無限モードで全種類の特典を手に入れた
                if (!stg.saveData.jissekiflag[19] && stg.saveData.jisseki[19] >= 10)
                {
                    // Index 19 awards once jisseki[19] reaches 10, with 10 itself included.
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 19;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[19] = true;
                }
                //無限モードでボスを全部倒した
                if (!stg.saveData.jissekiflag[20] && stg.saveData.jisseki[20] >= 5)
                {
                    // Index 20 awards at 5 or more, the same bound as the ARCADE check for index
                    // 9.
                    i = 0;
                    while (i < 9 && pokon[i].life != 0) i++;
                    pokon[i].life = pokontime;
                    pokon[i].number = 20;
                    pokon[i].posy = 0;
                    stg.saveData.jissekiflag[20] = true;
                }
            }
        }

        /// <summary>
        /// Draws nothing in this method; it only ages the pop-ups, so the length set by pokontime
        /// is counted in calls made here.
        /// </summary>
        public void draw()
        {
            for (int i = 0; i < 10; i++)
            {
                // Stopping at 0 keeps a free slot from going negative, and 0 is the value update's
                // search looks for.
                if (pokon[i].life > 0) pokon[i].life--;
            }
        }

        //累計ゲーマースコアを計算する
        public int getgamerscore()
        {
            // Adds the points of every set flag, whatever the game type or trial mode; with all 21
            // set the total is 1000, made of 420 for indexes 0 to 9, 160 for 10 to 12, 160 for 13
            // to 15 and 260 for 16 to 20.
            int Result = 0;
            if (stg.saveData.jissekiflag[0]) Result += 10;	//初プレ
            if (stg.saveData.jissekiflag[1]) Result += 50;	//1時間プレイ
            if (stg.saveData.jissekiflag[2]) Result += 50;	//10000体撃破
            if (stg.saveData.jissekiflag[3]) Result += 30;	//一回のレーザーで500個以上の発射弾を消した
            if (stg.saveData.jissekiflag[4]) Result += 50;	//一回のゲームで3000個以上の弾を消した
            if (stg.saveData.jissekiflag[5]) Result += 50;	//全然つかめそうにない
            if (stg.saveData.jissekiflag[6]) Result += 50;  //10万マル
            if (stg.saveData.jissekiflag[7]) Result += 30;	//ノーマルモードでランク5になった
            if (stg.saveData.jissekiflag[8]) Result += 50;	//1プレイでオーバードライブを5回使った
            if (stg.saveData.jissekiflag[9]) Result += 50;	//ノーマルモードで全てのボスを倒した

            if (stg.saveData.jissekiflag[10]) Result += 10;	//1000万点
            if (stg.saveData.jissekiflag[11]) Result += 50;	//3000万点
            if (stg.saveData.jissekiflag[12]) Result += 100; //5000万点

            if (stg.saveData.jissekiflag[13]) Result += 10;	//無限モードでWAVE30以上になった
            if (stg.saveData.jissekiflag[14]) Result += 50;	//無限モードでWAVE50以上になった
            if (stg.saveData.jissekiflag[15]) Result += 100; //無限モードでWAVE100以上になった

            if (stg.saveData.jissekiflag[16]) Result += 10; //1000万点
            if (stg.saveData.jissekiflag[17]) Result += 30; //3000万点
            if (stg.saveData.jissekiflag[18]) Result += 50; //5000万点
            if (stg.saveData.jissekiflag[19]) Result += 70; //特典10種類
            if (stg.saveData.jissekiflag[20]) Result += 100; //無限モード撃破+クイックモード撃破+ノーミスボーナス獲得

            // With no flag set the result is 0.
            return Result;
        }
    }
}
