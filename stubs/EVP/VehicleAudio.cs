// Stand-in for Edy's Vehicle Physics' EVP.VehicleAudio (written from the game's calls, not the product's code).
// Engine rpm follows the speed of the VehicleController on the same object, from idle to the rev limit.
using UnityEngine;

namespace EVP
{
    public class VehicleAudio : MonoBehaviour
    {
        private const float IdleRpm = 800f;
        private const float MaxRpm = 6000f;

        public float simulatedEngineRpm
        {
            get
            {
                VehicleController vehicle = GetComponent<VehicleController>();
                float load = vehicle == null ? 0f : Mathf.Clamp01(Mathf.Abs(vehicle.speed) / VehicleController.MaxSpeed);
                return IdleRpm + (MaxRpm - IdleRpm) * load;
            }
        }
    }
}
