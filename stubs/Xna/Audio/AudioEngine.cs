// Stand-in for XNA 3.1: the XACT audio engine and its banks. The bank files are opened by path (as
// the game writes them, Windows style) relative to the app folder; nothing is decoded or heard.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
            CheckFile(settingsFile);
        }

        public AudioCategory GetCategory(string name)
        {
            return new AudioCategory();
        }

        public void Update()
        {
        }

        /// <summary>Throws FileNotFoundException when the bank file is not in the app folder.</summary>
        internal static void CheckFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, path.Replace('\\', '/'));
            if (!File.Exists(full)) throw new FileNotFoundException("Audio file not found: " + path, full);
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            AudioEngine.CheckFile(nonStreamingWaveBankFilename);
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            AudioEngine.CheckFile(filename);
        }

        /// <summary>Any name gives a new, not yet played cue.</summary>
        public Cue GetCue(string name)
        {
            return new Cue(name);
        }

        public void PlayCue(string name, AudioListener listener, AudioEmitter emitter)
        {
            new Cue(name).Play();
        }
    }

    public struct AudioCategory
    {
        public void SetVolume(float volume)
        {
        }
    }
}
