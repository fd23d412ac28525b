/*
 * Plays the gun's shot particle effect and times its reloads. When the reload time has passed, the
 * player's equipment controller is told the reload is finished.
 */
using System.Collections;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary> Firearm in the player's hands: shot effect and reload timing. </summary>
    public class GunController : MonoBehaviour
    {
        public ParticleSystem ShotEffect;

        private PlayerViewController _player;
        private Coroutine _reloadCoroutine;

        public void Initialize(PlayerViewController player)
        {
            _player = player;
        }

        public void MakeShotEffect()
        {
            ShotEffect.Play();
        }

        public void ReloadWeapon(float reloadTime)
        {
            // A new reload restarts the wait, so only the latest call reaches ReloadFinished.
            if (_reloadCoroutine != null)
            {
                StopCoroutine(_reloadCoroutine);
            }
            _reloadCoroutine = StartCoroutine(ReloadCoroutine(reloadTime));
        }

        private IEnumerator ReloadCoroutine(float reloadTime)
        {
            yield return new WaitForSeconds(reloadTime);
            _reloadCoroutine = null;
            _player.PlayerEquipmentController.ReloadFinished();
        }
    }
}
