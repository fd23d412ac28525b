/*
 * Has no members, so on an object it adds no behaviour.
 */
using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    public class FullScreenTextController : MonoBehaviour
    {
    }
}
