/*
 * Keeps fixed pools of pickup items, bonus messages and miss messages, where a slot with life
 * above zero is in use and life zero means free. The constructor allocates every slot once, and
 * initialize frees them all by zeroing life, so the same objects are reused. create fills a free
 * item slot and sends it toward a random point. update moves each live item and, when the player
 * touches it, applies its effect to the shared stg state: gsys counters, player life, pickup
 * tallies and sounds. createbonusmessage raises the multiplier and bonus count and records the
 * bonus type in the save data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace _3DSTG
{
    /// <summary>
    /// One pickup: pos moves by move on every update, life counts the updates left, and type
    /// selects the effect applied in update.
    /// </summary>
    public class Item
    {
        public Vector2 pos;
        public Vector2 move;
        public int life;
        public int type;
        public Item()
        {
            life = 0;
        }
    }
    /// <summary>
    /// A bonus message slot; createbonusmessage sets life to 180 and stores its bonus type.
    /// </summary>
    public class BonusMessage
    {
        public int life;
        public int type;

        public BonusMessage()
        {
            life = 0;
        }
    }
    /// <summary>
    /// A miss message slot; createmissmessage sets life to 20.
    /// </summary>
    public class MissMessage
    {

        public int life;
        public int type;
        public MissMessage()
        {
            life = 0;
        }
    }
    public class ItemManager
    {
        public Item[] item = new Item[stg.MAXITEM];
        /// <summary>
        /// Index of the last bonus message slot handed out; the next search starts just after it.
        /// </summary>
        public int bonusnum;
        /// <summary>
        /// createmissmessage opens no message while this is nonzero and sets it to 3 after opening
        /// one.
        /// </summary>
        public int misscnt;

        /// <summary>
        /// These sizes must match the hard-coded 10 and 128 used in the loops below.
        /// </summary>
        public BonusMessage[] bonusmessage = new BonusMessage[10];
        public MissMessage[] missmessage = new MissMessage[128];

        public ItemManager()
        {
            bonusnum = 0;
            misscnt = 0;

            for (int i = 0; i < stg.MAXITEM; i++)
            {
                item[i] = new Item();
            }
            for (int j = 0; j < 10; j++)
            {
                bonusmessage[j] = new BonusMessage();
            }
            for (int k = 0; k < 128; k++)
            {
                missmessage[k] = new MissMessage();
            }
        }

        /// <summary>
        /// misscnt is left unchanged here; only the slots and bonusnum are reset.
        /// </summary>
        public void initialize()
        {
            bonusnum = 0;
            for (int i = 0; i < stg.MAXITEM; i++)
            {
                item[i].life = 0;
            }
            for (int j = 0; j < 10; j++)
            {
                bonusmessage[j].life = 0;
            }
            for (int k = 0; k < 128; k++)
            {
                missmessage[k].life = 0;
            }
        }

        public void update()
        {
            for (int i = 0; i < stg.MAXITEM; i++)
            {
                if (item[i].life > 0)
                {
                    // moving lowers life first, so an item on its last update can still be picked
                    // up in the same step.
                    moving(item[i]);
                    // Pickup happens when the player's spos lies strictly within 50 units of the
                    // item on both axes. For an item at (300,200), a player at (349,200) collects
                    // it and one at (350,200) does not.
                    if (stg.jiki.spos.X > item[i].pos.X - 50f && stg.jiki.spos.X < item[i].pos.X + 50f && stg.jiki.spos.Y > item[i].pos.Y - 50f && stg.jiki.spos.Y < item[i].pos.Y + 50f)
                    {
                        item[i].life = 0;
                        // The chip sound plays for every pickup, even when the type matches no
                        // case below.
                        stg.snd.chip = stg.snd.soundBank.GetCue("chip");
                        stg.snd.chip.Play();
                        switch (item[i].type)
                        {
                            case 0:
                                {
                                    // The boost timers are set to 400, not added to, so a second
                                    // pickup restarts the timer rather than extending it.
                                    stg.gsys.shotboostcnt = 400;
                                    stg.item_shot++;
                                    break;
                                }
                            case 1:
                                {
                                    stg.gsys.laserboostcnt = 400;
                                    stg.item_laser++;
                                    break;
                                }
                            case 2:
                                {
                                    stg.gsys.gauge_bomb = 10000;
                                    stg.snd.soundBank.PlayCue("se_hypercharged", stg.snd.audiolistener, stg.snd.audioemitter);
                                    stg.item_overd++;
                                    break;
                                }
                            case 3:
                                {
                                    stg.gsys.doubleshotcnt = 400;
                                    stg.item_double++;
                                    break;
                                }
                            case 4:
                                {
                                    stg.gsys.reflectforcecnt = 400;
                                    stg.snd.se_shield = stg.snd.soundBank.GetCue("se_shield");
                                    stg.snd.se_shield.Play();
                                    stg.item_reflect++;
                                    break;
                                }
                            case 5:
                                {
                                    // At full life the pickup becomes +5 bonus instead. Healing
                                    // only applies while life is above 0 and is capped at 100, so
                                    // 95 becomes 105 and then 100, and 0 stays 0.
                                    if (stg.jiki.life == 100)
                                    {
                                        stg.gsys.bonuscnt += 5;
                                    }
                                    if (stg.jiki.life > 0)
                                    {
                                        stg.jiki.life += 10;
                                    }
                                    if (stg.jiki.life > 100)
                                    {
                                        stg.jiki.life = 100;
                                    }
                                    stg.item_life++;
                                    break;
                                }
                            case 6:
                                {
                                    stg.gsys.slowcnt = 400;
                                    stg.item_slow++;
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Advances an item by one update and keeps it inside X 50 to 1230 and Y 50 to 670. A
        /// velocity component is flipped only while it points outward, so an item past an edge is
        /// not flipped again on each update. For example, X 48 with move -3 flips to +3.
        /// </summary>
        public void moving(Item item)
        {
            item.life--;
            item.pos.X = item.pos.X + item.move.X;
            item.pos.Y = item.pos.Y + item.move.Y;
            if (item.pos.X < 50f && item.move.X < 0f)
            {
                item.move.X = item.move.X * -1f;
            }
            if (item.pos.X > 1230f && item.move.X > 0f)
            {
                item.move.X = item.move.X * -1f;
            }
            if (item.pos.Y > 670f && item.move.Y > 0f)
            {
                item.move.Y = item.move.Y * -1f;
            }
            if (item.pos.Y < 50f && item.move.Y < 0f)
            {
                item.move.Y = item.move.Y * -1f;
            }
        }

        /// <summary>
        /// Takes a free slot, starting from index 0. Only X and Y of pos are used. The item lives
        /// 1500 updates. With all fifteen slots in use, no item is dropped.
        /// </summary>
        public void create(Vector3 pos, int type)
        {
            // Linear scan for the first slot with life 0.
            int i = 0;
            while (i < item.Length && item[i].life > 0)
            {
                i++;
            }
            if (i == item.Length) return;
            item[i].life = 1500;
            item[i].pos.X = pos.X + stg.getrndf() * 100f - 50f;
            item[i].pos.Y = pos.Y + stg.getrndf() * 100f - 50f;
            // The target X is getrndf()*200 and the target Y is getrndf()*640+40. The move is the
            // unit vector from the scattered spawn point toward the target, scaled by 3, so speed
            // is 3 units per update whatever the distance. For spawn (400,300) and target
            // (100,300), distance is 300 and move is (-3,0).
            Vector2 target = new Vector2(stg.getrndf() * 200f, stg.getrndf() * 640f + 40f);
            double distance = Math.Sqrt((target.X - item[i].pos.X) * (target.X - item[i].pos.X) + (target.Y - item[i].pos.Y) * (target.Y - item[i].pos.Y));
            item[i].move.X = (target.X - item[i].pos.X) / (float)distance * 3f;
            item[i].move.Y = (target.Y - item[i].pos.Y) / (float)distance * 3f;
            item[i].type = type;
        }

        public void createmissmessage(int type)
        {
            if (misscnt == 0)
            {
                int i = 0;
                // Takes the first free slot; the message then lasts 20 updates of life.
                while (missmessage[i].life != 0)
                {
                    i++;
                }
                missmessage[i].life = 20;
                missmessage[i].type = type;
                misscnt = 3;
            }
        }

        public void createbonusmessage(int type)
        {
            // Round-robin search starting after the last slot used, wrapping from 9 to 0. With
            // bonusnum 9 and slot 0 free, slot 0 is taken.
            do
            {
                bonusnum++;
                if (bonusnum > 9)
                {
                    bonusnum = 0;
                }
            }
            while (bonusmessage[bonusnum].life != 0);
            bonusmessage[bonusnum].life = 180;
            bonusmessage[bonusnum].type = type;
            // Each type adds its own amounts to the multiplier and to bonuscnt. A type with no
            // case adds nothing but still gets a message and a save flag.
            switch (type)
            {
                case 0:
                case 2:
                    {
                        stg.gsys.infinitemultiplier += 5f;
                        stg.gsys.bonuscnt += 5;
                        break;
                    }
                case 1:
                    {
                        stg.gsys.infinitemultiplier += 3f;
                        stg.gsys.bonuscnt += 3;
                        break;
                    }
                case 3:
                    {
                        stg.gsys.infinitemultiplier += 10f;
                        stg.gsys.bonuscnt += 15;
                        break;
                    }
                case 4:
                    {
                        stg.gsys.infinitemultiplier += 16f;
                        stg.gsys.bonuscnt += 30;
                        break;
                    }
                case 5:
                    {
                        stg.gsys.infinitemultiplier += 5f;
                        stg.gsys.bonuscnt += 10;
                        break;
                    }
                case 8:
                case 9:
                    {
                        stg.gsys.infinitemultiplier += 5f;
                        stg.gsys.bonuscnt += 5;
                        break;
                    }
                case 6:
                    {
                        stg.gsys.infinitemultiplier += 10f;
                        stg.gsys.bonuscnt += 30;
                        break;
                    }
                case 7:
                    {
                        stg.gsys.infinitemultiplier += 16f;
                        stg.gsys.bonuscnt += 16;
                        break;
                    }
            }
            // Marks this bonus type as seen in the save data. The count below is rebuilt on every
            // call from flags 0 through 9 and stored in jisseki[19].
            if (!stg.saveData.enemybeatflaginfinite[type])
            {
                stg.saveData.enemybeatflaginfinite[type] = true;
            }
            int cnt = 0;
            if (stg.saveData.enemybeatflaginfinite[0])
            {
                cnt++;
            }
            if (stg.saveData.enemybeatflaginfinite[1])
            {
                cnt++;
            }
            if (stg.saveData.enemybeatflaginfinite[2])
            {
                cnt++;
            }
            if (stg.saveData.enemybeatflaginfinite[3])
            {
                cnt++;
            }
            if (stg.saveData.enemybeatflaginfinite[4])
            {
                cnt++;
            }
            if (stg.saveData.enemybeatflaginfinite[5])
            {
                cnt++;
            }
            if (stg.saveData.enemybeatflaginfinite[6])
            {
                cnt++;
            }
            if (stg.saveData.enemybeatflaginfinite[7])
            {
                cnt++;
            }
            if (stg.saveData.enemybeatflaginfinite[8])
            {
                cnt++;
            }
            if (stg.saveData.enemybeatflaginfinite[9])
            {
                cnt++;
            }
            stg.saveData.jisseki[19] = cnt;
            // The cap is applied after the addition, so types 4 and 7 (+16) always reach 16, and
            // 12 plus 5 becomes 16.
            if (stg.gsys.infinitemultiplier > 16f)
            {
                stg.gsys.infinitemultiplier = 16f;
            }
        }
    }
}
