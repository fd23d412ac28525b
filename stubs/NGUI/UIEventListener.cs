// Stand-in for NGUI's UIEventListener (UI toolkit; written from the game's calls, not NGUI's code).
using UnityEngine;

// Hands the touch messages its object gets (see UICamera) to delegates.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    // The object's listener, added if it has none.
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    private void OnClick()
    {
        onClick?.Invoke(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        onPress?.Invoke(gameObject, isPressed);
    }
}
