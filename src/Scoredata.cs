/*
 * Holds one score entry with a gamertag and an info string, and compares entries so that a sort
 * puts higher scores first.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;


namespace _3DSTG
{
    public class Scoredata : IComparable
    {
        public int score;
        public string gamertag;
        public string info;


        public Scoredata(int score, string gamertag, string info)
        {
            this.score = score;
            this.gamertag = gamertag;
            this.info = info;
        }

        public int CompareTo(object x)
        {
            Scoredata other = (Scoredata)x;
            // The comparison is reversed, so this entry with 500 against another with 300 returns
            // a negative value and sorts ahead of it.
            return other.score.CompareTo(score);
        }
    }
}
