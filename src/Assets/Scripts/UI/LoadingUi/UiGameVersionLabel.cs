/*
 * At Start, writes the current game version into a label with a "V" prefix.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.LoadingUi
{
    public class UiGameVersionLabel : MonoBehaviour
    {
        public UILabel VersionLabel;

        void Start()
        {
            VersionLabel.text = "V" + Controllers.GameVersionInfo.CurrentVersion;
        }
    }
}
