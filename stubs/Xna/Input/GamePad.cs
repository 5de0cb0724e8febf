// Stand-in for XNA 3.1: GamePad and its state structs. Pad One is connected and reads the inputs that
// StandIn holds this frame; the other pads are not connected (all released).
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (playerIndex != PlayerIndex.One) return new GamePadState();
            return new GamePadState(StandIn.PadHeld);
        }

        /// <summary>No motors here.</summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return playerIndex == PlayerIndex.One;
        }

        internal static ButtonState Held(HashSet<string> held, string name)
        {
            return held.Contains(name) ? ButtonState.Pressed : ButtonState.Released;
        }

        internal static float Axis(HashSet<string> held, string minus, string plus)
        {
            return (held.Contains(plus) ? 1f : 0f) - (held.Contains(minus) ? 1f : 0f);
        }
    }

    public struct GamePadState
    {
        GamePadButtons buttons;
        GamePadDPad dpad;
        GamePadThumbSticks thumbSticks;
        GamePadTriggers triggers;
        bool isConnected;

        internal GamePadState(HashSet<string> held)
        {
            buttons = new GamePadButtons(held);
            dpad = new GamePadDPad(held);
            thumbSticks = new GamePadThumbSticks(
                new Vector2(GamePad.Axis(held, "LeftStickLeft", "LeftStickRight"), GamePad.Axis(held, "LeftStickDown", "LeftStickUp")),
                new Vector2(GamePad.Axis(held, "RightStickLeft", "RightStickRight"), GamePad.Axis(held, "RightStickDown", "RightStickUp")));
            // Triggers read only 0 or 1 here; XNA also reports partial pressure between them.
            triggers = new GamePadTriggers(held.Contains("LeftTrigger") ? 1f : 0f, held.Contains("RightTrigger") ? 1f : 0f);
            isConnected = true;
        }

        public GamePadButtons Buttons { get { return buttons; } }
        public GamePadDPad DPad { get { return dpad; } }
        public GamePadThumbSticks ThumbSticks { get { return thumbSticks; } }
        public GamePadTriggers Triggers { get { return triggers; } }
        public bool IsConnected { get { return isConnected; } }
    }

    public struct GamePadButtons
    {
        internal GamePadButtons(HashSet<string> held)
        {
            A = GamePad.Held(held, "A");
            B = GamePad.Held(held, "B");
            X = GamePad.Held(held, "X");
            Y = GamePad.Held(held, "Y");
            Start = GamePad.Held(held, "Start");
            Back = GamePad.Held(held, "Back");
            LeftShoulder = GamePad.Held(held, "LeftShoulder");
            RightShoulder = GamePad.Held(held, "RightShoulder");
            LeftStick = GamePad.Held(held, "LeftStick");
            RightStick = GamePad.Held(held, "RightStick");
        }

        public ButtonState A { get; }
        public ButtonState B { get; }
        public ButtonState X { get; }
        public ButtonState Y { get; }
        public ButtonState Start { get; }
        public ButtonState Back { get; }
        public ButtonState LeftShoulder { get; }
        public ButtonState RightShoulder { get; }
        public ButtonState LeftStick { get; }
        public ButtonState RightStick { get; }
    }

    public struct GamePadDPad
    {
        internal GamePadDPad(HashSet<string> held)
        {
            Up = GamePad.Held(held, "DPadUp");
            Down = GamePad.Held(held, "DPadDown");
            Left = GamePad.Held(held, "DPadLeft");
            Right = GamePad.Held(held, "DPadRight");
        }

        public ButtonState Up { get; }
        public ButtonState Down { get; }
        public ButtonState Left { get; }
        public ButtonState Right { get; }
    }

    /// <summary>Stick positions, -1..1 on each axis; +Y is up.</summary>
    public struct GamePadThumbSticks
    {
        internal GamePadThumbSticks(Vector2 left, Vector2 right)
        {
            Left = left;
            Right = right;
        }

        public Vector2 Left { get; }
        public Vector2 Right { get; }
    }

    /// <summary>Trigger pressure, 0..1.</summary>
    public struct GamePadTriggers
    {
        internal GamePadTriggers(float left, float right)
        {
            Left = left;
            Right = right;
        }

        public float Left { get; }
        public float Right { get; }
    }
}
