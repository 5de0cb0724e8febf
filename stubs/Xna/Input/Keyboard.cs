// Stand-in for XNA 3.1: Keyboard, KeyboardState and Keys (only the keys the game names; values are the
// Windows virtual-key codes). The state is a snapshot of the keys StandIn holds this frame.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public static class Keyboard
    {
        public static KeyboardState GetState()
        {
            HashSet<Keys> down = new HashSet<Keys>();
            foreach (string name in StandIn.KeysHeld)
            {
                Keys key;
                // Names match ignoring case, and a name that is no Keys member is skipped; a
                // numeric string parses to that key code, even one that is not defined.
                if (Enum.TryParse(name, true, out key)) down.Add(key);
            }
            return new KeyboardState(down);
        }
    }

    public struct KeyboardState
    {
        readonly HashSet<Keys> down;

        internal KeyboardState(HashSet<Keys> down)
        {
            this.down = down;
        }

        public bool IsKeyDown(Keys key)
        {
            return down != null && down.Contains(key);
        }

        public bool IsKeyUp(Keys key)
        {
            return !IsKeyDown(key);
        }
    }

    public enum Keys
    {
        Enter = 13,
        Escape = 27,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        D1 = 49,
        D2 = 50,
        D3 = 51,
        D4 = 52,
        D5 = 53,
        A = 65,
        B = 66,
        C = 67,
        D = 68,
        E = 69,
        F = 70,
        G = 71,
        I = 73,
        K = 75,
        L = 76,
        M = 77,
        N = 78,
        O = 79,
        P = 80,
        Q = 81,
        R = 82,
        S = 83,
        T = 84,
        U = 85,
        W = 87,
        X = 88,
        Y = 89,
        Z = 90,
        NumPad0 = 96,
        NumPad1 = 97,
        NumPad2 = 98,
        NumPad3 = 99,
        NumPad4 = 100,
        NumPad5 = 101,
        NumPad6 = 102,
        NumPad7 = 103,
        Add = 107,
        Subtract = 109,
    }
}
