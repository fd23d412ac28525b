// Stand-in for NGUI's UIScrollView (UI toolkit; written from the game's calls, not NGUI's code).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    private Vector3 _startPosition;

    private void Awake()
    {
        _startPosition = transform.localPosition;
    }

    // Scrolls back to the start of the content: the view returns to where it was placed.
    public void ResetPosition()
    {
        transform.localPosition = _startPosition;
    }
}
