// Stand-in for the Oculus Utilities' OVRInput (the hand controller's buttons and connection:
// device state that the host sets; a button pressed reads as down (GetDown), and one let go as
// up (GetUp), on the next frame) and OVRTouchpad (the headset's touchpad: TouchHandler is an
// event the scripts subscribe to, never raised here).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    public enum Button
    {
        One,
        PrimaryIndexTrigger,
        Left,
        Right
    }

    public enum Controller
    {
        None,
        RTrackedRemote,
        Active
    }

    static readonly HashSet<Button> held = new HashSet<Button>();
    static readonly Dictionary<Button, int> upFrame = new Dictionary<Button, int>();
    static readonly Dictionary<Button, int> downFrame = new Dictionary<Button, int>();
    static Controller connected;

    internal static void Reset()
    {
        held.Clear();
        upFrame.Clear();
        downFrame.Clear();
        connected = Controller.None;
    }

    // ---- host side ----

    public static void SetButton(Button button, bool down)
    {
        if (down)
        {
            if (held.Add(button))
                downFrame[button] = Time.frameCount + 1;
        }
        else if (held.Remove(button))
            upFrame[button] = Time.frameCount + 1;
    }

    public static void SetConnected(Controller controller)
    {
        connected = controller;
    }

    // ---- the scripts' surface ----

    public static bool GetDown(Button button, Controller controller)
    {
        int frame;
        return downFrame.TryGetValue(button, out frame) && frame == Time.frameCount;
    }

    public static bool GetUp(Button button)
    {
        int frame;
        return upFrame.TryGetValue(button, out frame) && frame == Time.frameCount;
    }

    public static bool IsControllerConnected(Controller controller)
    {
        return controller != Controller.None && controller == connected;
    }
}

public static class OVRTouchpad
{
    public enum TouchEvent
    {
        SingleTap,
        DoubleTap,
        Left,
        Right,
        Up,
        Down
    }

    public class TouchArgs : EventArgs
    {
        public TouchEvent TouchType;
    }

    public static event EventHandler TouchHandler;

    // The stand-in's touchpad needs no setting up.
    public static void Create()
    {
    }
}
