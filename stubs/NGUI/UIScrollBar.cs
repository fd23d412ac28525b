// Stand-in for NGUI's UIScrollBar (UI toolkit; written from the game's calls, not NGUI's code).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    // The bar's length on the screen, in pixels: a drag along it moves the value.
    private const float Length = 500f;

    // More than 1: the value snaps to that many evenly spaced steps between 0 and 1.
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private float _value;

    // 0 to 1; a change raises onChange.
    public float value
    {
        get => numberOfSteps > 1 ? Mathf.RoundToInt(_value * (numberOfSteps - 1)) / (float)(numberOfSteps - 1) : _value;
        set
        {
            float before = this.value;
            _value = Mathf.Clamp01(value);
            if (this.value != before)
            {
                EventDelegate.Execute(onChange);
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        value += delta.x / Length;
    }
}
