/*
 * Plain counters of player activity with no logic of their own; the movement controller adds each
 * frame's movement distance to PlayerWalked.
 */
using Assets.Scripts.Models;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerRatingsRuntimeController
    {
        public int PlayerHunted { get; set; }
        public int PlayerMined { get; set; }
        public float PlayerWalked { get; set; }
        public int PlayerBuilded { get; set; }
        public int PlayerFarmed { get; set; }
        public float PlayerDrived { get; set; }
        public PlayerRatingsRuntimeController()
        {
        }
    }
}
