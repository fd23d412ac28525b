/*
 * Turns each object in NightLights on when isNight is true and off otherwise, all in one call.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Airplanes
{
    public class AirplaneLightsController : MonoBehaviour
    {
        public GameObject[] NightLights;

        public void SetMode(bool isNight)
        {
            foreach (var lightObject in NightLights)
            {
                lightObject.SetActive(isNight);
            }
        }
    }
}
