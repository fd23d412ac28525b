// Stand-in for NGUI's UISprite (UI toolkit; written from the game's calls, not NGUI's code).
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName;

    [SerializeField]
    private float _fillAmount = 1f;

    // The shown part of a filled sprite, 0 to 1.
    public float fillAmount
    {
        get => _fillAmount;
        set => _fillAmount = Mathf.Clamp01(value);
    }

    // No atlas art here, so the sprite has no pixel size of its own: only the position snaps to whole pixels.
    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
    }
}
