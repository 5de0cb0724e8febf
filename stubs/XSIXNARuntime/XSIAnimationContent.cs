// Stand-in for the XSI runtime: one animation clip. It keeps its play position: PlayBack advances it,
// wrapping at Duration when Loop is set, else running past the end (callers test CurrentTime > Duration).
using System;
using Microsoft.Xna.Framework.Graphics;

namespace XSIXNARuntime
{
    public class XSIAnimationContent
    {
        internal XSIAnimationContent(string name, TimeSpan duration)
        {
            Name = name;
            Duration = duration;
            Loop = true;
        }

        internal string Name { get; private set; }
        public TimeSpan CurrentTime { get; set; }
        public TimeSpan Duration { get; private set; }
        public bool Loop { get; set; }

        public void BindModelBones(Model model)
        {
        }

        public void PlayBack(TimeSpan elapsed, float blend)
        {
            CurrentTime += elapsed;
            if (Loop && Duration > TimeSpan.Zero && CurrentTime >= Duration)
                CurrentTime = TimeSpan.FromTicks(CurrentTime.Ticks % Duration.Ticks);
        }

        public void Reset()
        {
            CurrentTime = TimeSpan.Zero;
        }
    }
}
