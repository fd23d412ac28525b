/*
 * Switches a water body between a high-quality and a simple mesh, and changes how the water looks
 * when a player's head crosses its trigger volume. SetWaterQuality picks the active mesh and sets
 * the flag that EnableWaterMesh later reads. The trigger callbacks tell the player's head object
 * about water mode and underwater state, swap the player's camera mode, and hide or restore the
 * surface. Enter and exit have to come in pairs, because EnableWaterMesh moves the high-quality
 * mesh by a relative offset each time.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WaterVolumeController : MonoBehaviour
    {
        public MeshRenderer WaterMeshHiQuality;
        public MeshRenderer WaterMeshOld;
        public AQUAS_Reflection ReflectionScript;
        
        private GameManager _gameManager;
        private PlayerViewController _player;
        private bool _hiQualityWater;
        private bool _enableReflections;
        
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;
        }

        public void SetWaterQuality(int waterQuality)
        {
            // Any nonzero level counts as high quality; only 0 selects the simple mesh.
            if (waterQuality == 0)
                _hiQualityWater = false;
            else
                _hiQualityWater = true;

            WaterMeshOld.gameObject.SetActive(!_hiQualityWater);
            WaterMeshHiQuality.gameObject.SetActive(_hiQualityWater);
            ReflectionScript.enabled = false;
            WaterMeshHiQuality.material.SetFloat("_EnableReflections", !_enableReflections? 0 : 0.6f);
        }
        
        private void OnTriggerEnter(Collider otherCollider)
        {
            // When a player's body collider enters, only its child head object is switched into
            // water mode; the underwater state below needs the head collider itself.
            var player = otherCollider.GetComponent<PlayerViewController>();
            if (player != null)
                player.GetComponentInChildren<PlayerHeadObject>().InWaterMode(true);

            // The dummy head is checked first and takes priority. It forwards to the real head it
            // points at, so both paths end with the same calls on a PlayerHeadObject.
            var realHeadForTanker = otherCollider.GetComponent<DummyPlayerHeadObject>();
            if (realHeadForTanker != null)
            {
                EnableWaterMesh(false);
                realHeadForTanker.PlayerRealHead.UnderWater(true);
                realHeadForTanker.PlayerRealHead.Player.PlayerCameraFxController.SetCamerasMode(PlayerCameraMode.Underwater);
            }
            else
            {
                var realHead = otherCollider.GetComponent<PlayerHeadObject>();
                if (realHead != null)
                {
                    EnableWaterMesh(false);
                    realHead.UnderWater(true);
                    realHead.Player.PlayerCameraFxController.SetCamerasMode(PlayerCameraMode.Underwater);
                }
            }
        }

        private void OnTriggerExit(Collider otherCollider)
        {
            // Mirrors OnTriggerEnter with the flags reversed, restoring the surface and the normal
            // camera mode.
            var player = otherCollider.GetComponent<PlayerViewController>();
            if (player != null)
                player.GetComponentInChildren<PlayerHeadObject>().InWaterMode(false);
            
            var realHeadForTanker = otherCollider.GetComponent<DummyPlayerHeadObject>();
            if (realHeadForTanker != null)
            {
                EnableWaterMesh(true);
                realHeadForTanker.PlayerRealHead.UnderWater(false);
                realHeadForTanker.PlayerRealHead.Player.PlayerCameraFxController.SetCamerasMode(PlayerCameraMode.Normal);
            }
            else
            {
                var realHead = otherCollider.GetComponent<PlayerHeadObject>();
                if (realHead != null)
                {
                    EnableWaterMesh(true);
                    realHead.UnderWater(false);
                    realHead.Player.PlayerCameraFxController.SetCamerasMode(PlayerCameraMode.Normal);
                }
            }
        }

        /// <summary>
        /// For the underwater view, the high-quality surface is turned upside down (z rotated to
        /// 180), taken out of the fixed render queue (-1), thinned from density 1.05 to 0.25 and
        /// lifted 0.3 units; showing it reverses each step. The height change is relative, so one
        /// hide followed by one show returns it to where it started, while two hides in a row leave
        /// it 0.6 units up. The simple mesh is only hidden or shown, with none of these
        /// adjustments.
        /// </summary>
        private void EnableWaterMesh(bool enableMesh)
        {
            if (_hiQualityWater)
            {
                var rotation = WaterMeshHiQuality.gameObject.transform.localEulerAngles;
                var componentForTweak = WaterMeshHiQuality.gameObject.GetComponent<RenderQueueWaterEditor>();
                if (enableMesh)
                {
                    rotation.z = 0;
                    componentForTweak.renderQueueIndex = 2800;
                    WaterMeshHiQuality.material.SetFloat("Density", 1.05f);
                    var localPosition = WaterMeshHiQuality.gameObject.transform.localPosition;
                    localPosition.y -= 0.3f;
                    WaterMeshHiQuality.gameObject.transform.localPosition = localPosition;
                }
                else
                {
                    rotation.z = 180;
                    componentForTweak.renderQueueIndex = -1;
                    WaterMeshHiQuality.material.SetFloat("Density", 0.25f);
                    var localPosition = WaterMeshHiQuality.gameObject.transform.localPosition;
                    localPosition.y += 0.3f;
                    WaterMeshHiQuality.gameObject.transform.localPosition = localPosition;
                }
                WaterMeshHiQuality.gameObject.transform.localEulerAngles = rotation;
            }
            else
                WaterMeshOld.enabled = enableMesh;
        }
        
        /// <summary>
        /// Puts rotation, render queue and density back to their above-water values, in case the
        /// object is destroyed while the surface is still in its underwater state.
        /// </summary>
        private void OnDestroy()
        {
            if (WaterMeshHiQuality != null)
            {
                var rotation = WaterMeshHiQuality.gameObject.transform.localEulerAngles;
                var componentForTweak = WaterMeshHiQuality.gameObject.GetComponent<RenderQueueWaterEditor>();
                rotation.z = 0;
                componentForTweak.renderQueueIndex = 2800;
                WaterMeshHiQuality.material.SetFloat("Density", 1.05f);
                WaterMeshHiQuality.gameObject.transform.localEulerAngles = rotation;
            }
        }
    }
}
