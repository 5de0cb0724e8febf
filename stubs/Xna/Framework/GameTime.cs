// Stand-in for XNA 3.1: the time of one frame of the game loop (fixed step, 1/60 s a frame).
using System;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        internal GameTime(TimeSpan elapsedGameTime)
        {
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedGameTime { get; private set; }
    }
}
