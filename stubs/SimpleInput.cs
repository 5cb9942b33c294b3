// A replacement for the SimpleInput plug-in, which no registry serves: not the plug-in's code, only
// what the game and the example call. GetAxis reads a named axis that an on-screen button sets while
// it is held.
using System.Collections.Generic;
using UnityEngine;

public static class SimpleInput
{
    internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

    public static float GetAxis(string axis) => Axes.TryGetValue(axis, out float value) ? value : 0f;
}

/// <summary>Sits on an on-screen button: while the button is held, its axis reads Value.</summary>
public class AxisInputButton : MonoBehaviour
{
    public string Axis;
    public float Value = 1f;

    public void Hold(bool held) => SimpleInput.Axes[Axis] = held ? Value : 0f;
}
