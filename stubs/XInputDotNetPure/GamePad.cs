// Stand-in for the XInputDotNetPure pad library (not the real one): GetState answers the state
// that the host has set for each pad; no device is read.
namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }
    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder, LeftStick, RightStick;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue { public float X, Y; }
        public StickValue Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        static readonly GamePadState[] states = new GamePadState[4];

        public static GamePadState GetState(PlayerIndex index) { return states[(int)index]; }

        /// <summary>For the host: what the pad answers from now on.</summary>
        public static void SetState(PlayerIndex index, GamePadState state) { states[(int)index] = state; }
    }
}
