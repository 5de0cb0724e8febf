// Stand-in, not XNA: the headless host that the XNA 3.1 stand-in runs on. It turns input commands on
// standard input into held pad buttons and keys frame by frame, and writes the trace of what is drawn
// and played (the screen and speaker stand-in) to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Microsoft.Xna.Framework
{
    public static class StandIn
    {
        /// <summary>Input commands, one a line (pad NAME… [FRAMES], key NAME… [FRAMES], wait FRAMES).</summary>
        public static TextReader Input = Console.In;
        /// <summary>Where the trace goes.</summary>
        public static TextWriter Output = Console.Out;
        /// <summary>Number of the frame being run (1 for the first).</summary>
        public static int Frame;

        /// <summary>Pad input names and keys held in the current frame.</summary>
        internal static readonly HashSet<string> PadHeld = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal static readonly HashSet<string> KeysHeld = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        static readonly Queue<KeyValuePair<string[], string[]>> frames = new Queue<KeyValuePair<string[], string[]>>();
        static readonly SortedSet<string> textures = new SortedSet<string>(StringComparer.Ordinal);
        static readonly List<string> strings = new List<string>();
        static string lastLine;
        static readonly object gate = new object();

        /// <summary>Moves to the next frame's input; false when the input has ended.</summary>
        internal static bool NextFrame()
        {
            while (frames.Count == 0)
            {
                string line = Input.ReadLine();
                if (line == null)
                {
                    // The end of standard input ends the program, as when a console closes; a test's
                    // own input only ends the run.
                    if (Input == Console.In)
                    {
                        Output.Flush();
                        Environment.Exit(0);
                    }
                    return false;
                }
                Parse(line);
            }
            KeyValuePair<string[], string[]> f = frames.Dequeue();
            PadHeld.Clear();
            PadHeld.UnionWith(f.Key);
            KeysHeld.Clear();
            KeysHeld.UnionWith(f.Value);
            Frame++;
            return true;
        }

        static void Parse(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string verb = words[0].ToLowerInvariant();
            int count = 5;
            List<string> names = new List<string>();
            for (int i = 1; i < words.Length; i++)
            {
                int n;
                if (int.TryParse(words[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) count = n;
                else names.Add(words[i]);
            }
            string[] none = new string[0];
            if (verb == "wait")
            {
                for (int i = 0; i < count; i++) frames.Enqueue(new KeyValuePair<string[], string[]>(none, none));
                return;
            }
            if (verb != "pad" && verb != "key")
            {
                Console.Error.WriteLine("unknown input command: " + line);
                return;
            }
            string[] held = names.ToArray();
            for (int i = 0; i < count; i++)
                frames.Enqueue(verb == "pad" ? new KeyValuePair<string[], string[]>(held, none) : new KeyValuePair<string[], string[]>(none, held));
            frames.Enqueue(new KeyValuePair<string[], string[]>(none, none));
        }

        /// <summary>A texture with a content name was drawn with SpriteBatch.</summary>
        internal static void DrawnTexture(string name)
        {
            if (name == null) return;
            lock (gate) textures.Add(name);
        }

        /// <summary>A string was drawn with SpriteBatch.DrawString.</summary>
        internal static void DrawnString(string text)
        {
            lock (gate) strings.Add("\"" + text + "\"");
        }

        /// <summary>A cue started playing.</summary>
        internal static void CuePlayed(string name)
        {
            lock (gate) Output.WriteLine("cue " + name);
        }

        /// <summary>Ends the frame: prints what it drew when that differs from the last line printed.</summary>
        internal static void EndFrame()
        {
            lock (gate)
            {
                List<string> all = new List<string>(textures);
                all.AddRange(strings);
                string line = string.Join(", ", all);
                if (line != lastLine)
                {
                    Output.WriteLine("frame " + Frame + ": " + line);
                    lastLine = line;
                }
                textures.Clear();
                strings.Clear();
            }
        }
    }
}
