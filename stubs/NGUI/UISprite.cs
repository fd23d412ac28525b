// Stand-in for NGUI's UISprite (UI toolkit; written from the game's calls, not NGUI's code).
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName;

    // The shown part of a filled sprite: nothing is drawn here.
    public float fillAmount { set { } }

    // No atlas art here, so the sprite has no pixel size of its own: only the position snaps to whole pixels.
    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
    }
}
