/*
 * Maps the running platform to an input method and reads arrow keys as swipe directions. GetSwipe
 * asks GetInputMethod first. Only the keyboard path reads keys, returning the first arrow pressed
 * this frame, checked in the order up, down, left, right. Any other method ends in None.
 */
using UnityEngine;

public class InputManager
{
    public void Tick()
    {

    }

    public static SwipeType GetSwipe()
    {
        InputMethod method = GetInputMethod();

        if (method == InputMethod.Keyboard)
        {
            // GetKeyDown is true only on the frame the key goes down, so holding a key gives one
            // swipe; if several arrows go down in the same frame, the earliest check wins.
            if (Input.GetKeyDown(KeyCode.UpArrow))
                return SwipeType.Up;

            if (Input.GetKeyDown(KeyCode.DownArrow))
                return SwipeType.Down;

            if (Input.GetKeyDown(KeyCode.LeftArrow))
                return SwipeType.Left;

            if (Input.GetKeyDown(KeyCode.RightArrow))
                return SwipeType.Right;

            return SwipeType.None;
        }

        if (method == InputMethod.Touch)
        {
        }

        return SwipeType.None;
    }

    public static InputMethod GetInputMethod()
    {
        switch (Application.platform)
        {
            //keyboard
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.NaCl:
            case RuntimePlatform.OSXDashboardPlayer:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.LinuxPlayer:
                return InputMethod.Keyboard;

            //touch
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                return InputMethod.Touch;
            // Platforms not listed above fall back to keyboard input.
            default:
                return InputMethod.Keyboard;
        }
    }
    public enum InputMethod
    {
        Keyboard,
        Touch,
        /// <summary>
        /// GetInputMethod never returns ControlPad.
        /// </summary>
        ControlPad
    }
    public enum SwipeType
    {
        Up,
        Down,
        Left,
        Right,
        /// <summary>
        /// None is last, so default(SwipeType) is Up, not None.
        /// </summary>
        None
    }
}
