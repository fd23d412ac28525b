// Stand-in for NGUI's UIDragScrollView (UI toolkit; written from the game's calls, not NGUI's code).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
