// Stand-in for NGUI's UIRoot (UI toolkit; written from the game's calls, not NGUI's code).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    // The enabled roots, in the order they were enabled.
    public static List<UIRoot> list = new List<UIRoot>();

    // The screen's height in UI units, whatever the screen's pixels.
    public int manualHeight = 720;

    public int activeHeight => manualHeight;

    // UI units per screen pixel.
    public float pixelSizeAdjustment => (float)activeHeight / Screen.height;

    private void OnEnable()
    {
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}
