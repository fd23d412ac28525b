/*
 * Each frame while initialized, casts a ray 8 units straight down from the player camera and turns
 * the player's water movement mode on when the first hit has a water volume controller and off for
 * any other hit.
 */
namespace Assets.Scripts.Models
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.Controllers.World;
    using UnityEngine;

    public class PlayerSwimController : MonoBehaviour
    {
        PlayerViewController _pvc;

        bool _initialized = false;

        public void Initialize(PlayerViewController pvc)
        {
            this._pvc = pvc;
            this._initialized = true;
        }

        void Update()
        {
            // Does nothing until Initialize supplies the player view.
            if (!this._initialized)
                return;

            Ray ray = new Ray(this._pvc.PlayerCameraFxController.PlayerCamera.transform.position, Vector3.down);
            Debug.DrawRay(this._pvc.PlayerCameraFxController.PlayerCamera.transform.position, Vector3.down, Color.magenta,0.5f);
            RaycastHit hit;
            // When nothing is hit within 8 units, the water mode keeps its previous value.
            if (Physics.Raycast(ray, out hit, 8))
            {
                Debug.LogWarning(hit.collider.gameObject.name);
                WaterVolumeController water = hit.collider.gameObject.GetComponent<WaterVolumeController>();
                if (water != null)
                {
                    this._pvc.PlayerMovementController.InWaterMode = true;
                }
                else
                {
                    this._pvc.PlayerMovementController.InWaterMode = false;
                }
            }
        }
    }
}
