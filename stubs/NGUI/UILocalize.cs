// Stand-in for NGUI's UILocalize (UI toolkit; written from the game's calls, not NGUI's code).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    // Puts the key's text on the label it sits on (the game switches it off to show a text of its own).
    private void OnEnable()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
        {
            label.text = Localization.Get(key);
        }
    }
}
