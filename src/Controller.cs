/*
 * Reads one XInput pad each frame and keeps last frame's state, so it can tell a new press from a
 * held button. Its execution order of -100 runs this Update before scripts at the default order,
 * so they all see this frame's values.
 */
using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// One pad's state, read once a frame before the other scripts run. Buttons are true on the frame
/// they are pressed; the _hold values stay true while held.
/// </summary>
[DefaultExecutionOrder(-100)]
public class Controller : MonoBehaviour
{
    /// <summary>
    /// Triggers are analog; a value above this counts as down.
    /// </summary>
    const float TRIGGER_DOWN = 0.5f;

    public PlayerIndex playerIndex;

    [HideInInspector] public bool x, circle, square, triangle, options, l1, r1, r2, r3;
    [HideInInspector] public bool dpad_up, dpad_down, dpad_left, dpad_right;
    [HideInInspector] public bool l2_hold, circle_hold, triangle_hold, square_hold;
    [HideInInspector] public Vector2 leftStick, leftStickInverted;

    private GamePadState previous;

    void Update()
    {
        GamePadState state = GamePad.GetState(playerIndex);

        x = Pressed(state.Buttons.A, previous.Buttons.A);
        circle = Pressed(state.Buttons.B, previous.Buttons.B);
        square = Pressed(state.Buttons.X, previous.Buttons.X);
        triangle = Pressed(state.Buttons.Y, previous.Buttons.Y);
        options = Pressed(state.Buttons.Start, previous.Buttons.Start);
        l1 = Pressed(state.Buttons.LeftShoulder, previous.Buttons.LeftShoulder);
        r1 = Pressed(state.Buttons.RightShoulder, previous.Buttons.RightShoulder);
        r3 = Pressed(state.Buttons.RightStick, previous.Buttons.RightStick);
        // A press is counted only when the value crosses the threshold upward. Going from 0.4 to
        // 0.6 fires, but 0.6 to 0.7 does not.
        r2 = state.Triggers.Right > TRIGGER_DOWN && previous.Triggers.Right <= TRIGGER_DOWN;
        dpad_up = Pressed(state.DPad.Up, previous.DPad.Up);
        dpad_down = Pressed(state.DPad.Down, previous.DPad.Down);
        dpad_left = Pressed(state.DPad.Left, previous.DPad.Left);
        dpad_right = Pressed(state.DPad.Right, previous.DPad.Right);

        l2_hold = state.Triggers.Left > TRIGGER_DOWN;
        circle_hold = state.Buttons.B == ButtonState.Pressed;
        triangle_hold = state.Buttons.Y == ButtonState.Pressed;
        square_hold = state.Buttons.X == ButtonState.Pressed;

        leftStick = new Vector2(state.ThumbSticks.Left.X, state.ThumbSticks.Left.Y);
        // This is the same vector negated, so pushing right gives (-1, 0).
        leftStickInverted = -leftStick;

        // This has to stay last. If it were stored first, every comparison would check the state
        // against itself and no press would ever fire.
        previous = state;
    }

    bool Pressed(ButtonState now, ButtonState before)
    {
        // A button is true only on its first pressed frame. On later frames before is also
        // Pressed, so it is false.
        return now == ButtonState.Pressed && before == ButtonState.Released;
    }
}
