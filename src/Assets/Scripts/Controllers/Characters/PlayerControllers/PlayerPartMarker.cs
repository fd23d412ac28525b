/*
 * Tags a GameObject with the PlayerPart it represents.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerPartMarker : MonoBehaviour
    {
        public PlayerPart PlayerPart;
    }
}
