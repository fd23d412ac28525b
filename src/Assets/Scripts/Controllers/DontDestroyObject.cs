namespace Assets.Scripts.Controllers
{
    using UnityEngine;

    /// <summary>
    /// Don't destroy controller
    /// </summary>
    public class DontDestroyObject : MonoBehaviour
    {
        /// <summary>
        /// Wakes up when the script instance is being loaded. 
        /// If the script is attached to an active GameObject that is in the Scene, Awake is called during scene loading. 
        /// If the GameObject is inactive, Awake is called when its set to active. 
        /// If the script itself is enabled, Awake is called after the Awake method of all objects in the scene has been invoked.
        /// </summary>
        private void Awake()
        {
            // Keeps this GameObject alive across scene loads. DontDestroyOnLoad only affects root
            // objects, so this must sit at the scene root.
            DontDestroyOnLoad(gameObject);
        }
    }
}
