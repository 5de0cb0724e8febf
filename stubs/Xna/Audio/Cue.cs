// Stand-in for XNA 3.1: Cue. Keeps its play/pause/stop state; playing is reported to the trace. A cue
// never ends by itself.
namespace Microsoft.Xna.Framework.Audio
{
    public class Cue
    {
        internal Cue(string name)
        {
            Name = name;
        }

        internal string Name { get; }
        public bool IsPlaying { get; private set; }
        public bool IsPaused { get; private set; }
        public bool IsStopped { get; private set; }

        public void Play()
        {
            IsPlaying = true;
            IsStopped = false;
            StandIn.CuePlayed(Name);
        }

        public void Pause()
        {
            if (IsPlaying) IsPaused = true;
        }

        public void Resume()
        {
            IsPaused = false;
        }

        public void Stop(AudioStopOptions options)
        {
            IsPlaying = false;
            IsPaused = false;
            IsStopped = true;
        }

        /// <summary>
        /// Empty in this stub; XNA's Apply3D positions the cue's sound from the listener and the
        /// emitter.
        /// </summary>
        public void Apply3D(AudioListener listener, AudioEmitter emitter)
        {
        }
    }

    public enum AudioStopOptions
    {
        Immediate,
    }

    public class AudioListener
    {
        public Vector3 Position { get; set; }
    }

    public class AudioEmitter
    {
        public Vector3 Position { get; set; }
    }
}
