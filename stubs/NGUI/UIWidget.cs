// Stand-in for NGUI's UIWidget (UI toolkit; written from the game's calls, not NGUI's code).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        set => color.a = value;
    }
}
