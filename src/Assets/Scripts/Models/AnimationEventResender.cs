/*
 * A component holding a PlayerViewController reference and a public OnReloadFinished method that
 * Unity animation events can target by name.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class AnimationEventResender : MonoBehaviour
    {
        public PlayerViewController Pvc;

        public void OnReloadFinished()
        {
        }
    }
}
