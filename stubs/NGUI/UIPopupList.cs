// Stand-in for NGUI's UIPopupList (UI toolkit; written from the game's calls, not NGUI's code).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string _value;

    // The selected item; selecting another one raises onChange.
    public string value
    {
        get => _value;
        set
        {
            if (_value != value)
            {
                _value = value;
                if (value != null)
                {
                    EventDelegate.Execute(onChange);
                }
            }
        }
    }
}
