// Replacement for the Unity sample asset CrossPlatformInput, written from its callers in src/: buttons
// and axes come from the engine's Input, unless a live touch pad drives the axis.
using System.Collections.Generic;
using UnityEngine;

public static class CrossPlatformInput {

    private static Dictionary<string, TouchPad> pads = new Dictionary<string, TouchPad>();
    private static Dictionary<string, float> values = new Dictionary<string, float>();

    internal static void setAxis(TouchPad pad, string axisName, float value) {
        pads[axisName] = pad;
        values[axisName] = value;
    }

    public static bool GetButtonDown(string buttonName) {
        return Input.GetButtonDown(buttonName);
    }

    public static float GetAxis(string axisName) {
        TouchPad pad;
        if (pads.TryGetValue(axisName, out pad) && pad) {
            return values[axisName];
        }
        return Input.GetAxis(axisName);
    }
}
