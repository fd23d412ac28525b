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

    // A tap on an item of the open list: it is selected and onChange is raised, the same item again too.
    internal void Select(string item)
    {
        _value = item;
        EventDelegate.Execute(onChange);
    }

    // As the toolkit's list does when it starts: with nothing selected yet, its first item is.
    private void Start()
    {
        if (string.IsNullOrEmpty(_value) && items.Count > 0)
        {
            value = items[0];
        }
    }
}
