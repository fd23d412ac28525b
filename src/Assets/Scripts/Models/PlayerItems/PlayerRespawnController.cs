/*
 * Moves the player to a respawn point when asked, at most once every 120 seconds, and leaves any
 * car first; an early request only shows a localized wait message.
 */
namespace Assets.Scripts.Models.PlayerItems
{
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using UnityEngine;
    using System;

    public class PlayerRespawnController : MonoBehaviour
    {
        /// <summary>
        /// Starts at the default DateTime, so the first request is always far enough from it to be
        /// allowed.
        /// </summary>
        private DateTime _lastRespawnTime;
        private GameObject _respawnPosition;
        private PlayerViewController _player;

        public void Initialize(GameManager gameManager)
        {
            this._player = gameManager.LevelManager.Player;
            // The respawn target is looked up by name once; if no such object exists, Respawn uses
            // a fixed fallback position.
            this._respawnPosition = GameObject.Find("RespawnPosition");
        }

        public void Respawn()
        {
            var difference = DateTime.Now.Subtract(this._lastRespawnTime);

            if (difference.TotalSeconds > 120)
            {
                this._lastRespawnTime = DateTime.Now;

                if (this._player.WorldInteractionController.CarController != null)
                {
                    this._player.WorldInteractionController.ExitCar();
                }

                if (this._respawnPosition != null)
                {
                    this._player.CachedTransform.position = this._respawnPosition.transform.position;
                }
                else
                {
                    // The fallback is applied as a local position, not a world position.
                    this._player.CachedTransform.localPosition = new Vector3(940, 16, 860);
                }

            }
            else
            {
                // Shows the remaining wait rounded up, e.g. 30.2 seconds since the last respawn
                // gives 90.
                string respawnInfo = String.Format(Localization.Get("respawn_time_info"), Mathf.CeilToInt((float)(120 - difference.TotalSeconds)));
                this._player.PlayerUiController.ShowLogText(respawnInfo);
            }
        }
    }
}
