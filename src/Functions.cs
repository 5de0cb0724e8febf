/*
 * Maintains the save file's high-score tables and provides small math, colour and random helpers.
 * There are two sets of tables: normal play uses the plain arrays and "Rank" info, and the wave
 * mode uses the _end arrays and "WAVE" info. Each set has a 10-slot local list and a 1000-slot
 * global list, all held in static members of stg. The list-based methods rebuild a table by
 * merging the saved rows with a new score or with received rows, sorting, dropping repeated names
 * and writing the result back; the array-based methods insert one score in place by shifting rows
 * down. rankingtochar makes char-array copies of the tables, so it has to run again after any
 * update for those copies to match.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _3DSTG
{
    /// <summary>
    /// Has no state of its own; every method reads or writes static members of stg, so all callers
    /// act on the same tables.
    /// </summary>
    public class Functions
    {
        public Functions()
        {

        }

        /// <summary>
        /// Copies every saved score, name and info value into its own char array through
        /// ToString().ToCharArray(), covering both the normal and the _end tables.
        /// </summary>
        public void rankingtochar()
        {
            // Local tables have 10 slots in each mode.
            for (int i = 0; i < 10; i++)
            {
                stg.chr_hiscore[i] = stg.saveData.hiscore[i].ToString().ToCharArray();
                stg.chr_scorename[i] = stg.saveData.scorename[i].ToString().ToCharArray();
                stg.chr_scoreinfo[i] = stg.saveData.scoreinfo[i].ToString().ToCharArray();
                stg.chr_hiscore_end[i] = stg.saveData.hiscore_end[i].ToString().ToCharArray();
                stg.chr_scorename_end[i] = stg.saveData.scorename_end[i].ToString().ToCharArray();
                stg.chr_scoreinfo_end[i] = stg.saveData.scoreinfo_end[i].ToString().ToCharArray();
            }

            // Global tables have 1000 slots, indexed 0 to 999 throughout this class.
            for (int i = 0; i < 1000; i++)
            {
                stg.chr_globalhiscore[i] = stg.saveData.globalhiscore[i].ToString().ToCharArray();
                stg.chr_globalscorename[i] = stg.saveData.globalscorename[i].ToString().ToCharArray();
                stg.chr_globalscoreinfo[i] = stg.saveData.globalscoreinfo[i].ToString().ToCharArray();
                stg.chr_globalhiscore_end[i] = stg.saveData.globalhiscore_end[i].ToString().ToCharArray();
                stg.chr_globalscorename_end[i] = stg.saveData.globalscorename_end[i].ToString().ToCharArray();
                stg.chr_globalscoreinfo_end[i] = stg.saveData.globalscoreinfo_end[i].ToString().ToCharArray();
            }
        }

        /// <summary>
        /// Adds the current score to the normal-mode local top 10 through a sorted list. The global
        /// table is changed only when the score beats the old local best.
        /// </summary>
        public void rankinchecklist()
        {
            bool globalrankinflag = false;    // グローバルランキングにランクインしてるかどうか
            // The stage-averaged rank, computed in float because rankaverage is cast before the
            // divide.
            float avrpower = (float)stg.gsys.rankaverage / stg.stagecnt;
            string avrpowerstr = avrpower.ToString();
            // A one-character string such as "3" becomes "3.00". After one pass the length is 4,
            // so this loop runs at most once.
            while (avrpowerstr.Length == 1)
            {
                avrpowerstr += ".00";
            }

            // Pads short strings such as "3.5" to four characters, giving "3.50".
            while (avrpowerstr.Length < 4)
            {
                avrpowerstr += "0";
            }

            // Cuts the string to four characters, so "3.333333" becomes "3.33".
            avrpowerstr = avrpowerstr.Remove(4, avrpowerstr.Length - 4);
            // The info text is the formatted rank, the current date and time, and stg.regiontext,
            // separated by spaces.
            string info = "Rank " + avrpowerstr + " " + System.DateTime.Now.ToString() + " " + stg.regiontext;

            // ローカルランキング
            stg.scorelist_short_local.Clear();
            for (int i = 0; i < 10; i++)
            {
                // Loads the 10 saved rows so the new score can be ranked against them.
                stg.scorelist_short_local.Add(new Scoredata(stg.saveData.hiscore[i], stg.saveData.scorename[i], stg.saveData.scoreinfo[i]));
            }
            // In DEBUGMODE a fixed name is stored instead of reading stg.gamer.Gamertag.
            if (stg.DEBUGMODE)
            {
                stg.scorelist_short_local.Add(new Scoredata(stg.gsys.score, "Dalmetro", info));
            }
            else
            {
                stg.scorelist_short_local.Add(new Scoredata(stg.gsys.score, stg.gamer.Gamertag, info));
            }
            // Uses Scoredata's own ordering; the write-back below keeps only the first 10 of the
            // 11 entries, so whatever sorts last is dropped.
            stg.scorelist_short_local.Sort();

            // This must be checked before the copy-back below, which puts the sorted list into
            // hiscore and would otherwise make slot 0 hold the new score.
            if (stg.gsys.score > stg.saveData.hiscore[0])
            {
                globalrankinflag = true;
            }

            for (int i = 0; i < 10; i++)
            {
                stg.saveData.hiscore[i] = stg.scorelist_short_local[i].score;
                stg.saveData.scorename[i] = stg.scorelist_short_local[i].gamertag;
                stg.saveData.scoreinfo[i] = stg.scorelist_short_local[i].info;
                // Records the slot holding a score equal to the current one. The last match wins,
                // and the field keeps its old value when the score did not make the list.
                if (stg.scorelist_short_local[i].score == stg.gsys.score) stg.rankinpositionshortlocal = i;
            }

            // グローバルランキング
            if (globalrankinflag)
            {
                // The global list is rebuilt from scratch: the 1000 saved rows plus the new score.
                stg.scorelist_short_global.Clear();
                for (int i = 0; i < 1000; i++)
                {
                    stg.scorelist_short_global.Add(new Scoredata(stg.saveData.globalhiscore[i], stg.saveData.globalscorename[i], stg.saveData.globalscoreinfo[i]));
                }
                if (stg.DEBUGMODE)
                {
                    stg.scorelist_short_global.Add(new Scoredata(stg.gsys.score, "Dalmetro", info));
                }
                else
                {
                    stg.scorelist_short_global.Add(new Scoredata(stg.gsys.score, stg.gamer.Gamertag, info));
                }
                // After sorting, an earlier index means a better-placed entry, so the
                // de-duplication below keeps each name's best row.
                stg.scorelist_short_global.Sort();

                // 重複データの削除
                for (int j = 0; j < stg.scorelist_short_global.Count; j++)
                {
                    // For each kept entry j, every later entry with the same gamertag is removed.
                    for (int m = j + 1; m < stg.scorelist_short_global.Count; m++)
                    {
                        if (j != m && stg.scorelist_short_global[j].gamertag == stg.scorelist_short_global[m].gamertag)
                        {
                            // The post-decrement moves m back one, so after the removal the entry
                            // that slid into index m is checked too.
                            stg.scorelist_short_global.RemoveAt(m--);
                        }
                    }
                }

                // ランキングの格納
                for (int i = 0; i < 1000; i++)
                {
                    // De-duplication may leave fewer than 1000 entries; the rest of the table is blank.
                    if (i >= stg.scorelist_short_global.Count) stg.scorelist_short_global.Add(new Scoredata(0, "", ""));
                    stg.saveData.globalhiscore[i] = stg.scorelist_short_global[i].score;
                    stg.saveData.globalscorename[i] = stg.scorelist_short_global[i].gamertag;
                    stg.saveData.globalscoreinfo[i] = stg.scorelist_short_global[i].info;
                }
                // Cleared so the shared list holds no rows between calls; the same goes for the
                // local list below.
                stg.scorelist_short_global.Clear();

            }
            stg.scorelist_short_local.Clear();

        }

        /// <summary>
        /// Merges the 1000 received normal-mode global rows into the saved global table. Both sets
        /// are sorted together as 2000 entries, repeated names are removed, and the best 1000 are
        /// written back.
        /// </summary>
        public void globalrankinchecklist()
        {
            // グローバルランキング
            stg.scorelist_short_global.Clear();
            for (int i = 0; i < 1000; i++)
            {
                stg.scorelist_short_global.Add(new Scoredata(stg.saveData.globalhiscore[i], stg.saveData.globalscorename[i], stg.saveData.globalscoreinfo[i]));
            }
            // Rows that never arrived are blank.
            for (int i = 0; i < 1000; i++)
            {
                stg.scorelist_short_global.Add(new Scoredata(stg.hiscorereceive[i], stg.scorenamereceive[i] ?? "", stg.scoreinforeceive[i] ?? ""));
            }
            // Sorts saved and received rows together, so a received row can rank above, between or
            // below saved ones.
            stg.scorelist_short_global.Sort();

            // 重複データの削除
            for (int j = 0; j < stg.scorelist_short_global.Count; j++)
            {
                for (int m = j + 1; m < stg.scorelist_short_global.Count; m++)
                {
                    // Same de-duplication as in rankinchecklist: one row per gamertag, keeping the
                    // better-placed one.
                    if (j != m && stg.scorelist_short_global[j].gamertag == stg.scorelist_short_global[m].gamertag)
                    {
                        stg.scorelist_short_global.RemoveAt(m--);
                    }
                }
            }

            // ランキングの格納
            for (int i = 0; i < 1000; i++)
            {
                // De-duplication may leave fewer than 1000 entries; the rest of the table is blank.
                if (i >= stg.scorelist_short_global.Count) stg.scorelist_short_global.Add(new Scoredata(0, "", ""));
                stg.saveData.globalhiscore[i] = stg.scorelist_short_global[i].score;
                stg.saveData.globalscorename[i] = stg.scorelist_short_global[i].gamertag;
                stg.saveData.globalscoreinfo[i] = stg.scorelist_short_global[i].info;
            }
            stg.scorelist_short_global.Clear();

            // Clearing this flag marks the received rows as merged.
            stg.globalrankingsortflag = false;
        }

        /// <summary>
        /// Wave-mode version of rankinchecklist, with the same steps on the _end arrays and the
        /// infinite lists.
        /// </summary>
        public void rankinchecklist_end()
        {
            bool globalrankinflag = false;    // グローバルランキングにランクインしてるかどうか
            // Wave-mode info records the wave reached instead of the averaged rank, for example
            // "WAVE 12 " followed by the date, time and region.
            string info = "WAVE " + stg.gsys.wave.ToString() + " " + System.DateTime.Now.ToString() + " " + stg.regiontext;

            // ローカルランキング
            stg.scorelist_infinite_local.Clear();
            for (int i = 0; i < 10; i++)
            {
                stg.scorelist_infinite_local.Add(new Scoredata(stg.saveData.hiscore_end[i], stg.saveData.scorename_end[i], stg.saveData.scoreinfo_end[i]));
            }
            if (stg.DEBUGMODE)
            {
                stg.scorelist_infinite_local.Add(new Scoredata(stg.gsys.score, "Dalmetro", info));
            }
            else
            {
                stg.scorelist_infinite_local.Add(new Scoredata(stg.gsys.score, stg.gamer.Gamertag, info));
            }
            stg.scorelist_infinite_local.Sort();

            // Compared before the copy-back, for the same reason as in rankinchecklist.
            if (stg.gsys.score > stg.saveData.hiscore_end[0])
            {
                globalrankinflag = true;
            }

            for (int i = 0; i < 10; i++)
            {
                stg.saveData.hiscore_end[i] = stg.scorelist_infinite_local[i].score;
                stg.saveData.scorename_end[i] = stg.scorelist_infinite_local[i].gamertag;
                stg.saveData.scoreinfo_end[i] = stg.scorelist_infinite_local[i].info;
                // Sets the wave-mode local position; it keeps its old value when the score is not
                // in the top 10.
                if (stg.scorelist_infinite_local[i].score == stg.gsys.score) stg.rankinpositioninfinitelocal = i;
            }

            // グローバルランキング
            if (globalrankinflag)
            {
                stg.scorelist_infinite_global.Clear();
                for (int i = 0; i < 1000; i++)
                {
                    stg.scorelist_infinite_global.Add(new Scoredata(stg.saveData.globalhiscore_end[i], stg.saveData.globalscorename_end[i], stg.saveData.globalscoreinfo_end[i]));
                }
                if (stg.DEBUGMODE)
                {
                    stg.scorelist_infinite_global.Add(new Scoredata(stg.gsys.score, "Dalmetro", info));
                }
                else
                {
                    stg.scorelist_infinite_global.Add(new Scoredata(stg.gsys.score, stg.gamer.Gamertag, info));
                }
                // From here on, the global merge matches the normal-mode one but uses the _end
                // arrays.
                stg.scorelist_infinite_global.Sort();

                // 重複データの削除
                for (int j = 0; j < stg.scorelist_infinite_global.Count; j++)
                {
                    for (int m = j + 1; m < stg.scorelist_infinite_global.Count; m++)
                    {
                        if (j != m && stg.scorelist_infinite_global[j].gamertag == stg.scorelist_infinite_global[m].gamertag)
                        {
                            // Steps m back so the entry shifted into this index is compared as
                            // well.
                            stg.scorelist_infinite_global.RemoveAt(m--);
                        }
                    }
                }

                // ランキングの格納
                for (int i = 0; i < 1000; i++)
                {
                    // De-duplication may leave fewer than 1000 entries; the rest of the table is blank.
                    if (i >= stg.scorelist_infinite_global.Count) stg.scorelist_infinite_global.Add(new Scoredata(0, "", ""));
                    stg.saveData.globalhiscore_end[i] = stg.scorelist_infinite_global[i].score;
                    stg.saveData.globalscorename_end[i] = stg.scorelist_infinite_global[i].gamertag;
                    stg.saveData.globalscoreinfo_end[i] = stg.scorelist_infinite_global[i].info;
                }
                stg.scorelist_infinite_global.Clear();

            }
            stg.scorelist_infinite_local.Clear();

        }

        /// <summary>
        /// Wave-mode counterpart of globalrankinchecklist: it merges the received _end rows into
        /// the saved _end global table.
        /// </summary>
        public void globalrankinchecklist_end()
        {
            // グローバルランキング
            stg.scorelist_infinite_global.Clear();
            for (int i = 0; i < 1000; i++)
            {
                stg.scorelist_infinite_global.Add(new Scoredata(stg.saveData.globalhiscore_end[i], stg.saveData.globalscorename_end[i], stg.saveData.globalscoreinfo_end[i]));
            }
            // Rows that never arrived are blank.
            for (int i = 0; i < 1000; i++)
            {
                stg.scorelist_infinite_global.Add(new Scoredata(stg.hiscorereceive_end[i], stg.scorenamereceive_end[i] ?? "", stg.scoreinforeceive_end[i] ?? ""));
            }
            // Sorts all 2000 rows together before the de-duplication and the write-back of the top
            // 1000.
            stg.scorelist_infinite_global.Sort();

            // 重複データの削除
            for (int j = 0; j < stg.scorelist_infinite_global.Count; j++)
            {
                for (int m = j + 1; m < stg.scorelist_infinite_global.Count; m++)
                {
                    if (j != m && stg.scorelist_infinite_global[j].gamertag == stg.scorelist_infinite_global[m].gamertag)
                    {
                        stg.scorelist_infinite_global.RemoveAt(m--);
                    }
                }
            }

            // ランキングの格納
            for (int i = 0; i < 1000; i++)
            {
                // De-duplication may leave fewer than 1000 entries; the rest of the table is blank.
                if (i >= stg.scorelist_infinite_global.Count) stg.scorelist_infinite_global.Add(new Scoredata(0, "", ""));
                stg.saveData.globalhiscore_end[i] = stg.scorelist_infinite_global[i].score;
                stg.saveData.globalscorename_end[i] = stg.scorelist_infinite_global[i].gamertag;
                stg.saveData.globalscoreinfo_end[i] = stg.scorelist_infinite_global[i].info;
            }
            stg.scorelist_infinite_global.Clear();

            // Marks the received wave-mode rows as merged.
            stg.globalrankingsortflag = false;
        }

        /// <summary>
        /// Inserts the current score straight into the normal-mode arrays without a temporary list.
        /// The global table is touched only when the score becomes the new local best.
        /// </summary>
        public void rankincheck()
        {
            int rankinposition = 11;   // ランクインした順位は10位以内なのでそれより大きい数を
            // Same four-character formatting as in rankinchecklist: "3" becomes "3.00" and
            // "3.333333" becomes "3.33".
            float avrpower = (float)stg.gsys.rankaverage / stg.stagecnt;
            string avrpowerstr = avrpower.ToString();
            while (avrpowerstr.Length == 1)
            {
                avrpowerstr += ".00";
            }

            while (avrpowerstr.Length < 4)
            {
                avrpowerstr += "0";
            }

            avrpowerstr = avrpowerstr.Remove(4, avrpowerstr.Length - 4);

            // ローカルランキング
            for (int i = 0; i < 9; i++)
            {
                // Both comparisons are strict, so a score equal to a saved one never matches here.
                // With hiscore starting [900, 800, 700], a score of 750 matches at i = 1 and gets
                // position 2, while a score of exactly 800 gets no position.
                if (stg.gsys.score > stg.saveData.hiscore[i + 1] && stg.gsys.score < stg.saveData.hiscore[i])
                {
                    rankinposition = i + 1;
                }
            }
            // Only a score strictly above the top entry can take slot 0.
            if (stg.gsys.score > stg.saveData.hiscore[0])
            {
                rankinposition = 0;
            }

            // A position of 10 or more, including the sentinel 11, leaves the local table
            // unchanged.
            if (rankinposition < 10)
            {
                // Shifts slots down by one from the bottom up, so each value moves before it is
                // overwritten. The old slot 9 is lost.
                for (int i = 8; i >= rankinposition; i--)
                {
                    stg.saveData.hiscore[i + 1] = stg.saveData.hiscore[i];
                    stg.saveData.scorename[i + 1] = stg.saveData.scorename[i];
                    stg.saveData.scoreinfo[i + 1] = stg.saveData.scoreinfo[i];
                }
                // The freed slot receives the score, the player's gamertag and the info text.
                stg.saveData.hiscore[rankinposition] = stg.gsys.score;
                stg.saveData.scorename[rankinposition] = stg.gamer.Gamertag;
                stg.saveData.scoreinfo[rankinposition] = "Rank " + avrpowerstr + " " + System.DateTime.Now.ToString() + " " + stg.regiontext;
            }

            // グローバルランキング
            if (rankinposition == 0)
            {
                // 1001 is a sentinel meaning no position was found.
                int globalrankinposition = 1001;
                for (int i = 0; i < 999; i++)
                {
                    // The lower bound is inclusive, so a score tied with globalhiscore[i+1] is
                    // placed ahead of that entry. For example, 500 against [900, 500, ...] gets
                    // position 1.
                    if (stg.gsys.score >= stg.saveData.globalhiscore[i + 1] && stg.gsys.score < stg.saveData.globalhiscore[i])
                    {
                        globalrankinposition = i + 1;
                        // Setting i past the limit ends the loop at the first matching gap.
                        i = 1000;
                    }
                }
                if (stg.gsys.score > stg.saveData.globalhiscore[0])
                {
                    globalrankinposition = 0;
                }

                // Positions 0 to 999 insert the score; the sentinel skips the global step.
                if (globalrankinposition < 1000)
                {
                    bool globalnameinflag = true;   // 重複フラグ
                    // Scans from the insertion slot down to slot 1. If the player's name is
                    // already there, in a row placed at or above the new one, nothing is inserted.
                    for (int i = globalrankinposition; i > 0; i--)
                    {
                        if (stg.gamer.Gamertag == stg.saveData.globalscorename[i])
                        {
                            globalnameinflag = false;
                        }
                    }
                    if (globalnameinflag)
                    {
                        // Shifts slots 998 down to globalrankinposition one place lower, so the
                        // old slot 999 drops off.
                        for (int i = 998; i >= globalrankinposition; i--)
                        {
                            stg.saveData.globalhiscore[i + 1] = stg.saveData.globalhiscore[i];
                            stg.saveData.globalscorename[i + 1] = stg.saveData.globalscorename[i];
                            stg.saveData.globalscoreinfo[i + 1] = stg.saveData.globalscoreinfo[i];
                        }
                        stg.saveData.globalhiscore[globalrankinposition] = stg.gsys.score;
                        stg.saveData.globalscorename[globalrankinposition] = stg.gamer.Gamertag;
                        stg.saveData.globalscoreinfo[globalrankinposition] = "Rank " + avrpowerstr + " " + System.DateTime.Now.ToString() + " " + stg.regiontext;

                        // 重複データの削除
                        int k = globalrankinposition + 1;
                        // Each removal leaves a copy of the last entry at the end; the scan stops before the copies.
                        int last = 1000;
                        while (k < 998 && k < last)
                        {
                            // Compares each row below the new entry with the name just inserted,
                            // so an older, lower row for the same player is removed.
                            if (stg.saveData.globalscorename[globalrankinposition] == stg.saveData.globalscorename[k])
                            {
                                // Moves the rest of the table up over the duplicate. k is not
                                // advanced, so the row that moved into k is checked next.
                                for (int j = k; j < 999; j++)
                                {
                                    stg.saveData.globalhiscore[j] = stg.saveData.globalhiscore[j + 1];
                                    stg.saveData.globalscorename[j] = stg.saveData.globalscorename[j + 1];
                                    stg.saveData.globalscoreinfo[j] = stg.saveData.globalscoreinfo[j + 1];
                                }
                                // One fewer real row remains at the end, so the scan limit
                                // shrinks.
                                last--;
                            }
                            else
                            {
                                // Advance only when no removal took place.
                                k++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A local-only version of rankincheck using the same strict placement and shift. At the
        /// new slot it writes only the score and the info; the info has no region and two spaces
        /// before the date. The name arrays are shifted but no name is written, and the global
        /// table is not touched.
        /// </summary>
        public void rankincheckpc()
        {
            int rankinposition = 11;   // ランクインした順位は10位以内なのでそれより大きい数を
            float avrpower = (float)stg.gsys.rankaverage / stg.stagecnt;
            string avrpowerstr = avrpower.ToString();
            while (avrpowerstr.Length == 1)
            {
                avrpowerstr += ".00";
            }

            while (avrpowerstr.Length < 4)
            {
                avrpowerstr += "0";
            }

            avrpowerstr = avrpowerstr.Remove(4, avrpowerstr.Length - 4);

            // ローカルランキング
            for (int i = 0; i < 9; i++)
            {
                if (stg.gsys.score > stg.saveData.hiscore[i + 1] && stg.gsys.score < stg.saveData.hiscore[i])
                {
                    rankinposition = i + 1;
                }
            }
            if (stg.gsys.score > stg.saveData.hiscore[0])
            {
                rankinposition = 0;
            }

            // As in rankincheck, a position of 10 or more leaves the table unchanged.
            if (rankinposition < 10)
            {
                for (int i = 8; i >= rankinposition; i--)
                {
                    stg.saveData.hiscore[i + 1] = stg.saveData.hiscore[i];
                    stg.saveData.scorename[i + 1] = stg.saveData.scorename[i];
                    stg.saveData.scoreinfo[i + 1] = stg.saveData.scoreinfo[i];
                }
                stg.saveData.hiscore[rankinposition] = stg.gsys.score;
                // Unlike rankincheck, this info string ends with the date and time.
                stg.saveData.scoreinfo[rankinposition] = "Rank " + avrpowerstr +"  "+ System.DateTime.Now.ToString();
            }
        }

        /// <summary>
        /// Wave-mode counterpart of rankincheck: it shifts and inserts in place on the _end arrays,
        /// and touches the _end global table only when the score becomes the new local best.
        /// </summary>
        public void rankincheck_end()
        {
            int rankinposition = 11;   // ランクインした順位は10位以内なのでそれより大きい数を
            // Built once here and reused for both the local and the global row.
            string info = "WAVE " + stg.gsys.wave.ToString() + " " + System.DateTime.Now.ToString() + " " + stg.regiontext;

            // ローカルランキング
            for (int i = 0; i < 9; i++)
            {
                // Strict bounds: a score equal to a saved wave-mode score gets no position from
                // this loop.
                if (stg.gsys.score > stg.saveData.hiscore_end[i + 1] && stg.gsys.score < stg.saveData.hiscore_end[i])
                {
                    rankinposition = i + 1;
                }
            }
            if (stg.gsys.score > stg.saveData.hiscore_end[0])
            {
                rankinposition = 0;
            }

            if (rankinposition < 10)
            {
                for (int i = 8; i >= rankinposition; i--)
                {
                    stg.saveData.hiscore_end[i + 1] = stg.saveData.hiscore_end[i];
                    stg.saveData.scorename_end[i + 1] = stg.saveData.scorename_end[i];
                    stg.saveData.scoreinfo_end[i + 1] = stg.saveData.scoreinfo_end[i];
                }
                stg.saveData.hiscore_end[rankinposition] = stg.gsys.score;
                stg.saveData.scorename_end[rankinposition] = stg.gamer.Gamertag;
                stg.saveData.scoreinfo_end[rankinposition] = info;
            }

            // グローバルランキング
            if (rankinposition == 0)
            {
                // Sentinel for no global position; the search rules match rankincheck.
                int globalrankinposition = 1001;
                for (int i = 0; i < 999; i++)
                {
                    // Inclusive lower bound, so a tie is placed ahead of the existing equal score.
                    if (stg.gsys.score >= stg.saveData.globalhiscore_end[i + 1] && stg.gsys.score < stg.saveData.globalhiscore_end[i])
                    {
                        globalrankinposition = i + 1;
                        i = 1000;
                    }
                }
                if (stg.gsys.score > stg.saveData.globalhiscore_end[0])
                {
                    globalrankinposition = 0;
                }

                // Only positions inside the 1000-slot table lead to an insertion.
                if (globalrankinposition < 1000)
                {
                    bool globalnameinflag = true;   // 重複フラグ
                    for (int i = globalrankinposition; i > 0; i--)
                    {
                        if (stg.gamer.Gamertag == stg.saveData.globalscorename_end[i])
                        {
                            globalnameinflag = false;
                        }
                    }
                    if (globalnameinflag)
                    {
                        for (int i = 998; i >= globalrankinposition; i--)
                        {
                            stg.saveData.globalhiscore_end[i + 1] = stg.saveData.globalhiscore_end[i];
                            stg.saveData.globalscorename_end[i + 1] = stg.saveData.globalscorename_end[i];
                            stg.saveData.globalscoreinfo_end[i + 1] = stg.saveData.globalscoreinfo_end[i];
                        }
                        stg.saveData.globalhiscore_end[globalrankinposition] = stg.gsys.score;
                        stg.saveData.globalscorename_end[globalrankinposition] = stg.gamer.Gamertag;
                        stg.saveData.globalscoreinfo_end[globalrankinposition] = info;

                        // 重複データの削除
                        int k = globalrankinposition + 1;
                        // Each removal leaves a copy of the last entry at the end; the scan stops before the copies.
                        int last = 1000;
                        while (k < 998 && k < last)
                        {
                            // Removes lower rows that carry the name just inserted; k stays put
                            // after a removal so the shifted row is also compared.
                            if (stg.saveData.globalscorename_end[globalrankinposition] == stg.saveData.globalscorename_end[k])
                            {
                                for (int j = k; j < 999; j++)
                                {
                                    stg.saveData.globalhiscore_end[j] = stg.saveData.globalhiscore_end[j + 1];
                                    stg.saveData.globalscorename_end[j] = stg.saveData.globalscorename_end[j + 1];
                                    stg.saveData.globalscoreinfo_end[j] = stg.saveData.globalscoreinfo_end[j + 1];
                                }
                                last--;
                            }
                            else
                            {
                                k++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the received normal-mode rows to the saved global table one at a time, using the
        /// same in-place insertion as rankincheck. Each row is ranked against the table as earlier
        /// rows have already changed it.
        /// </summary>
        public void globalrankincheck()
        {
            for (int i = 0; i < 1000; i++)
            {
                // Reset for each received row; 1001 means no position.
                int globalrankinposition = 1001;
                for (int j = 0; j < 999; j++)
                {
                    // Finds the first gap where the received score is at least the next entry and
                    // below the current one; setting j to 1000 stops the scan.
                    if (stg.hiscorereceive[i] >= stg.saveData.globalhiscore[j + 1] && stg.hiscorereceive[i] < stg.saveData.globalhiscore[j])
                    {
                        globalrankinposition = j + 1;
                        j = 1000;
                    }
                }
                if (stg.hiscorereceive[i] > stg.saveData.globalhiscore[0])
                {
                    globalrankinposition = 0;
                }

                // Rows that find no gap are skipped.
                if (globalrankinposition < 1000)
                {
                    bool globalnameinflag = true;   // 重複フラグ
                    for (int j = globalrankinposition; j > 0; j--)
                    {
                        // A received name already found in slots 1 to globalrankinposition blocks
                        // the insertion of that row.
                        if (stg.scorenamereceive[i] == stg.saveData.globalscorename[j])
                        {
                            globalnameinflag = false;
                        }
                    }
                    if (globalnameinflag)
                    {
                        for (int j = 998; j >= globalrankinposition; j--)
                        {
                            stg.saveData.globalhiscore[j + 1] = stg.saveData.globalhiscore[j];
                            stg.saveData.globalscorename[j + 1] = stg.saveData.globalscorename[j];
                            stg.saveData.globalscoreinfo[j + 1] = stg.saveData.globalscoreinfo[j];
                        }
                        // The received score, name and info are stored as they are at the freed
                        // slot.
                        stg.saveData.globalhiscore[globalrankinposition] = stg.hiscorereceive[i];
                        stg.saveData.globalscorename[globalrankinposition] = stg.scorenamereceive[i];
                        stg.saveData.globalscoreinfo[globalrankinposition] = stg.scoreinforeceive[i];

                        // 重複データの削除
                        int dup = globalrankinposition + 1;
                        // Each removal leaves a copy of the last entry at the end; the scan stops before the copies.
                        int last = 1000;
                        while (dup < 998 && dup < last)
                        {
                            if (stg.saveData.globalscorename[globalrankinposition] == stg.saveData.globalscorename[dup])
                            {
                                for (int k = dup; k < 999; k++)
                                {
                                    stg.saveData.globalhiscore[k] = stg.saveData.globalhiscore[k + 1];
                                    stg.saveData.globalscorename[k] = stg.saveData.globalscorename[k + 1];
                                    stg.saveData.globalscoreinfo[k] = stg.saveData.globalscoreinfo[k + 1];
                                }
                                last--;
                            }
                            else
                            {
                                dup++;
                            }
                        }
                    }
                }
            }
            // Marks the received rows as applied.
            stg.globalrankingsortflag = false;
        }

        /// <summary>
        /// Wave-mode counterpart of globalrankincheck: it inserts each received _end row into the
        /// saved _end global table in turn.
        /// </summary>
        public void globalrankincheck_end()
        {
            for (int i = 0; i < 1000; i++)
            {
                int globalrankinposition = 1001;
                for (int j = 0; j < 999; j++)
                {
                    if (stg.hiscorereceive_end[i] >= stg.saveData.globalhiscore_end[j + 1] && stg.hiscorereceive_end[i] < stg.saveData.globalhiscore_end[j])
                    {
                        globalrankinposition = j + 1;
                        j = 1000;
                    }
                }
                if (stg.hiscorereceive_end[i] > stg.saveData.globalhiscore_end[0])
                {
                    globalrankinposition = 0;
                }

                if (globalrankinposition < 1000)
                {
                    bool globalnameinflag = true;   // 重複フラグ
                    for (int j = globalrankinposition; j > 0; j--)
                    {
                        if (stg.scorenamereceive_end[i] == stg.saveData.globalscorename_end[j])
                        {
                            globalnameinflag = false;
                        }
                    }
                    if (globalnameinflag)
                    {
                        for (int j = 998; j >= globalrankinposition; j--)
                        {
                            stg.saveData.globalhiscore_end[j + 1] = stg.saveData.globalhiscore_end[j];
                            stg.saveData.globalscorename_end[j + 1] = stg.saveData.globalscorename_end[j];
                            stg.saveData.globalscoreinfo_end[j + 1] = stg.saveData.globalscoreinfo_end[j];
                        }
                        stg.saveData.globalhiscore_end[globalrankinposition] = stg.hiscorereceive_end[i];
                        stg.saveData.globalscorename_end[globalrankinposition] = stg.scorenamereceive_end[i];
                        stg.saveData.globalscoreinfo_end[globalrankinposition] = stg.scoreinforeceive_end[i];

                        // 重複データの削除
                        int dup = globalrankinposition + 1;
                        // Each removal leaves a copy of the last entry at the end; the scan stops before the copies.
                        int last = 1000;
                        while (dup < 998 && dup < last)
                        {
                            if (stg.saveData.globalscorename_end[globalrankinposition] == stg.saveData.globalscorename_end[dup])
                            {
                                for (int k = dup; k < 999; k++)
                                {
                                    stg.saveData.globalhiscore_end[k] = stg.saveData.globalhiscore_end[k + 1];
                                    stg.saveData.globalscorename_end[k] = stg.saveData.globalscorename_end[k + 1];
                                    stg.saveData.globalscoreinfo_end[k] = stg.saveData.globalscoreinfo_end[k + 1];
                                }
                                last--;
                            }
                            else
                            {
                                dup++;
                            }
                        }
                    }
                }
            }
            // Marks the received wave-mode rows as applied.
            stg.globalrankingsortflag = false;
        }

        /// <summary>
        /// Takes degrees and converts them to radians for Math.Sin; for example, 30 gives 0.5.
        /// </summary>
        public float getsin(float x)
        {
            return (float)Math.Sin(MathHelper.ToRadians(x));
        }

        public float getcos(float x)
        {
            return (float)Math.Cos(MathHelper.ToRadians(x));
        }

        /// <summary>
        /// Integer-degree overload, so callers passing an int counter need no cast.
        /// </summary>
        public float getsin(int x)
        {
            return (float)Math.Sin(MathHelper.ToRadians(x));
        }

        /// <summary>
        /// Maps sine from -1..1 onto 0..1. For example, 270 gives 0, 0 gives 0.5 and 90 gives 1.
        /// </summary>
        public float getsinplus(int x)
        {
            return (float)((Math.Sin(MathHelper.ToRadians(x)) + 1.0) * 0.5);
        }

        public float getcos(int x)
        {
            return (float)Math.Cos(MathHelper.ToRadians(x));
        }

        /// <summary>
        /// The int arguments convert to float, so the four-float Color constructor is used. Alpha
        /// follows the signed sine of x degrees.
        /// </summary>
        public Color getcolor(float x)
        {
            return new Color(255, 255, 255, (float)Math.Sin(MathHelper.ToRadians(x)));
        }

        /// <summary>
        /// White whose alpha is |sin x|, so it fades in and out twice every 360 degrees.
        /// </summary>
        public Color getcolor(int x)
        {
            return new Color(1.0f, 1.0f, 1.0f, (float)Math.Abs(Math.Sin(MathHelper.ToRadians(x))));
        }

        /// <summary>
        /// Alpha stays between 0.5 and 0.7: |sin| in 0..1, scaled by 0.2 and offset by 0.5.
        /// </summary>
        public Color getcolor2(int x)
        {
            return new Color(1.0f, 1.0f, 1.0f, (float)Math.Abs(Math.Sin(MathHelper.ToRadians(x))) * 0.2f + 0.5f);
        }

        /// <summary>
        /// Opaque grey whose level moves between 0.5 and 0.7 with |sin x|.
        /// </summary>
        public Color getcolor3(int x)
        {
            return new Color((float)Math.Abs(Math.Sin(MathHelper.ToRadians(x))) * 0.2f + 0.5f, (float)Math.Abs(Math.Sin(MathHelper.ToRadians(x))) * 0.2f + 0.5f, (float)Math.Abs(Math.Sin(MathHelper.ToRadians(x))) * 0.2f + 0.5f, 1.0f);
        }

        /// <summary>
        /// Opaque grey from the signed sine: 0.4 at 270 degrees, 0.6 at 0 and 0.8 at 90, one cycle
        /// per 360 degrees.
        /// </summary>
        public Color getcolor4(int x)
        {
            return new Color((float)Math.Sin(MathHelper.ToRadians(x)) * 0.2f + 0.6f, (float)Math.Sin(MathHelper.ToRadians(x)) * 0.2f + 0.6f, (float)Math.Sin(MathHelper.ToRadians(x)) * 0.2f + 0.6f, 1.0f);
        }

        /// <summary>
        /// Steps the bloom debug view by i and wraps it around between ToneCurve and FinalResult.
        /// This relies on those being the end values of the enum.
        /// </summary>
        public void changebloombuffer(int i)
        {
            // Making the bloom component visible ensures the selected buffer is actually drawn.
            stg.bloom.Visible = true;
            stg.bloom.ShowBuffer += i;
            if (stg.bloom.ShowBuffer < 0)
            {
                stg.bloom.ShowBuffer = BloomComponent.IntermediateBuffer.FinalResult;
            }
            if (stg.bloom.ShowBuffer > BloomComponent.IntermediateBuffer.FinalResult)
            {
                stg.bloom.ShowBuffer = BloomComponent.IntermediateBuffer.ToneCurve;
            }
        }

        /// <summary>
        /// Returns the scale and offset of a linear fog factor f = X + Y·d = (end − d)/(end −
        /// start). With start 10 and end 50 this gives (1.25, −0.025), so f is 1 at distance 10 and
        /// 0 at distance 50.
        /// </summary>
        public Vector2 ComputeFogCoord(float start, float end)
        {
            return new Vector2(end / (end - start), -1 / (end - start));
        }

        /// <summary>
        /// Evaluates at nowx the degree-4 Lagrange polynomial through the five points (x[0..4],
        /// y[0..4]). Both arrays need at least five elements, and only the first five are used.
        /// </summary>
        public float Lagrange(float[] x, float[] y, float nowx)
        {
            float nomi;
            float bunbo;
            float answer = 0.0f;

            // Each term is y[i] times a basis polynomial that equals 1 at x[i] and 0 at every
            // other x[j].
            for (int i = 0; i <= 4; i++)
            {
                nomi = 1.0f;
                bunbo = 1.0f;
                for (int j = 0; j <= 4; j++)
                {
                    if (j != i)
                    {
                        nomi *= (nowx - x[j]);
                        // The denominator is the product of the differences between x[i] and each
                        // other node, so the five x values must all differ.
                        bunbo *= (x[i] - x[j]);
                    }
                }
                // Adding every weighted basis term gives the value of the curve at nowx.
                answer += y[i] * nomi / bunbo;
            }

            return answer;
        }

        /// <summary>
        /// Samples four interpolated curves at 256 evenly spaced inputs from 0 to 1 (i/255) and
        /// fills the tone lookup tables.
        /// </summary>
        public void tonecurveupdate()
        {
            for (int i = 0; i < 256; i++)
            {
                stg.nowy = 0;
                stg.nowy = Lagrange(stg.tonefx, stg.tonefy, i / 255.0f);
                // Stores the curve minus the identity line, offset by 0.5, so a curve that follows
                // y = x gives 0.5 at every level. For example, a curve value of 0.6 at input 0.5
                // stores 0.6.
                stg.tonef[i] = stg.nowy + 0.5f - i / 255.0f;

                stg.nowy = Lagrange(stg.tonerx, stg.tonery, i / 255.0f);
                // The red, green and blue tables store the raw curve values, with no offset.
                stg.toner[i] = stg.nowy;
                stg.nowy = Lagrange(stg.tonegx, stg.tonegy, i / 255.0f);
                stg.toneg[i] = stg.nowy;
                stg.nowy = Lagrange(stg.tonebx, stg.toneby, i / 255.0f);
                stg.toneb[i] = stg.nowy;
            }
        }

        /// <summary>
        /// Picks a random point on a radius-12 circle in the Y–Z plane. Its X coordinate comes from
        /// stg.stagewarpcnt rather than from the circle.
        /// </summary>
        public Vector3 RandomPointOnCircle()
        {
            double angle = stg.getrndf() * Math.PI * 2;
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);

            // X is (stagewarpcnt − 70) × 0.8, so a count of 80 gives 8 and a count of 70 gives 0.
            return new Vector3((stg.stagewarpcnt - 70) * 0.8f, y * 12.0f + 0.0f, x * 12.0f);
        }

        /// <summary>
        /// Picks a random angle and a random radius scaled by 9, and returns the point in the Y–Z
        /// plane at X = 22.
        /// </summary>
        public Vector3 RandomPositionInCircle()
        {
            float radius = stg.getrndf() * 9.0f;
            double angle = stg.getrndf() * Math.PI * 2;
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);

            return new Vector3(22.0f, y * radius, x * radius);
        }

        /// <summary>
        /// Turns an angle in degrees and a radius into a point on a circle in the Y–Z plane at X =
        /// 22. For example, 90 degrees and radius 5 give about (22, 5, 0).
        /// </summary>
        public Vector3 PositionInCircle(int angle, int radius)
        {
            double theta = MathHelper.ToRadians(angle);
            float x = (float)Math.Cos(theta);
            float y = (float)Math.Sin(theta);

            return new Vector3(22.0f, y * radius, x * radius);
        }

        /// <summary>
        /// Same circle as PositionInCircle, but placed at X = 35.
        /// </summary>
        public Vector3 PositionInCircleFar(int angle, int radius)
        {
            double theta = MathHelper.ToRadians(angle);
            float x = (float)Math.Cos(theta);
            float y = (float)Math.Sin(theta);

            return new Vector3(35.0f, y * radius, x * radius);
        }

        /// <summary>
        /// Puts the circle in the X–Y plane at Z = 0; 0 degrees with radius 4 gives (4, 0, 0).
        /// </summary>
        public Vector3 PositionInCircleZaxis(int angle, int radius)
        {
            double theta = MathHelper.ToRadians(angle);
            float x = (float)Math.Cos(theta);
            float y = (float)Math.Sin(theta);

            return new Vector3(x * radius, y * radius, 0.0f);
        }

        /// <summary>
        /// Random angle on a fixed radius-20 circle in the X–Y plane.
        /// </summary>
        public Vector3 RandomPositionInCircleZaxis()
        {
            double angle = stg.getrndf() * Math.PI * 2;
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);

            return new Vector3(x * 20.0f, y * 20.0f, 0.0f);
        }

        /// <summary>
        /// Gives an offset that traces a small loop. Angle 0 gives (0.2, 0, 0.4) and 90 gives about
        /// (0, 0.4, 0), because cosine drives both X and Z.
        /// </summary>
        public Vector3 jikishotposition(int angle)
        {
            double theta = MathHelper.ToRadians(angle);
            float x = (float)Math.Cos(theta);
            float y = (float)Math.Sin(theta);

            return new Vector3(x * 0.2f, y * 0.4f, x * 0.4f);
        }

        /// <summary>
        /// Fills stg.random10 with a random order of the values 0 to 9 by redrawing each slot until
        /// it gets a value not yet used.
        /// </summary>
        public void randomize10()
        {
            int pick = 0;
            int differentcount = 0;
            bool wakuflag = true;

            // Clears every slot to 11, a value the draws below never produce, so no pick matches a
            // stale entry.
            for (int i = 0; i < 10; i++)
            {
                stg.random10[i] = 11;   // 範囲外の値
            }

            for (int i = 0; i < 10; i++)
            {
                wakuflag = true;
                // Each new pick is compared with all ten slots; later slots reject more picks, and
                // the last slot accepts only the one value still missing.
                while (wakuflag)
                {
                    differentcount = 0;
                    pick = stg.rnd.Next(10);
                    for (int j = 0; j < 10; j++)
                    {
                        if (stg.random10[j] != pick)
                        {
                            differentcount++;
                        }
                    }
                    // All ten slots differing from the pick means the value is unused.
                    if (differentcount >= 10)
                    {
                        wakuflag = false;
                    }
                }
                stg.random10[i] = pick;
            }
        }

        /// <summary>
        /// Returns a new array holding the values 0 to num−1 in random order, drawn with the same
        /// redraw-until-unused method as randomize10; num = 0 gives an empty array.
        /// </summary>
        public int[] bossattackrandomize(int num)
        {
            int[] random = new int[num];
            int pick = 0;
            int differentcount = 0;
            bool wakuflag = true;

            for (int i = 0; i < num; i++)
            {
                // num+1 lies outside 0..num−1, so no draw can match a slot that is still empty.
                random[i] = num+1;   // 範囲外の値
            }

            for (int i = 0; i < num; i++)
            {
                wakuflag = true;
                while (wakuflag)
                {
                    differentcount = 0;
                    pick = stg.rnd.Next(num);
                    for (int j = 0; j < num; j++)
                    {
                        if (random[j] != pick)
                        {
                            differentcount++;
                        }
                    }
                    if (differentcount >= num)
                    {
                        wakuflag = false;
                    }
                }
                random[i] = pick;
            }
            // The array is created on each call; it is not stored on stg.
            return random;
        }

        // 無限モードの倍率更新
        public void addinfinitemultiplier(int i)
        {
            // Each unit adds one hundredth to the multiplier, so i = 5 adds 0.05.
            stg.gsys.infinitemultiplier += i * 0.01f;
        }

        /// <summary>
        /// Returns an item kind from 0 to 6 chosen by weighted chance.
        /// </summary>
        public int getitem()
        {
            // roll runs from 0 to 104. Item weights out of 105 are: 0 takes 21 (0–20), 1 takes 20, 2
            // takes 15, 3 takes 10, 4 takes 20, 5 takes 10 and 6 takes 9.
            int roll = (int)(stg.getrndf() * 105);
            // ret starts at 0; the ranges below do not overlap, so at most one assignment changes
            // it. For example, a roll of 60 falls in 56–65 and returns 3.
            int ret = 0;
            if (roll <= 20) ret = 0;
            if (roll > 20 && roll <= 40) ret = 1;
            if (roll > 40 && roll <= 55) ret = 2;
            if (roll > 55 && roll <= 65) ret = 3;
            if (roll > 65 && roll <= 85) ret = 4;
            if (roll > 85 && roll <= 95) ret = 5;
            if (roll > 95 && roll <= 105) ret = 6;

            return ret;
        }

    }
}
