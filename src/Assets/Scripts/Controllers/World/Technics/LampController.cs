using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    /// <summary>
    /// Switches a child Light on and off by activating its game object, and IsOn mirrors that
    /// state.
    /// </summary>
    public class LampController : MonoBehaviour
    {
        public Light LightObject;
        public bool IsOn { get; set; }

        void Awake()
        {
            // Every lamp starts dark whatever the prefab's saved state, so IsOn matches the light
            // from the start.
            if (LightObject.gameObject.activeSelf)
                LightObject.gameObject.SetActive(false);

            IsOn = false;
        }

        public void LightOn()
        {
            // Repeat calls do nothing once the lamp is already on; LightOff guards the same way.
            if (IsOn)
                return;
            LightObject.gameObject.SetActive(true);
            IsOn = true;
        }

        public void LightOff()
        {
            if (!IsOn)
                return;
            LightObject.gameObject.SetActive(false);
            IsOn = false;
        }
    }
}
