// Stand-in for NGUI's UICamera (UI toolkit; written from the game's calls, not NGUI's code).
// No touches reach it here: the static calls below (stand-in only) deliver what a touch on an object
// would, as messages to the scripts of that object (OnPress, OnClick, OnDragStart, OnDrag, OnDrop, OnDragEnd).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Sends the message to every script of the object, if the object is active.
    public static void Notify(GameObject go, string message, params object[] args)
    {
        if (go != null && go.activeInHierarchy)
        {
            foreach (Component c in go.Components.ToArray())
            {
                (c as MonoBehaviour)?.Call(message, args);
            }
        }
    }

    public static void Press(GameObject go, bool pressed)
    {
        Notify(go, "OnPress", pressed);
    }

    // A tap: press, release, click.
    public static void Click(GameObject go)
    {
        Press(go, true);
        Press(go, false);
        Notify(go, "OnClick");
    }

    // Drags the object by delta and lets it go over target.
    public static void DragAndDrop(GameObject go, Vector2 delta, GameObject target)
    {
        Press(go, true);
        Notify(go, "OnDragStart");
        Notify(go, "OnDrag", delta);
        Notify(target, "OnDrop", go);
        Notify(go, "OnDragEnd");
        Press(go, false);
    }
}
