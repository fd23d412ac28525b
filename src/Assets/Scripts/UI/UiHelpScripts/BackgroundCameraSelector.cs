using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    // The main menu's background cameras; the first one is the menu's main camera.
    public class BackgroundCameraSelector : MonoBehaviour
    {
        public GameObject[] Cameras;
    }
}
