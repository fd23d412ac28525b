/*
 * Lowers a box under a parachute at a fixed velocity by moving its transform, then hands it over
 * to physics on first contact.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class AirdropBoxController : MonoBehaviour
    {
        public GameObject ParachuteObj;
        public Rigidbody RigBody;
        
        private Transform _cachedTransform;
        private Vector3 _fallSpeed;
        private bool _grounded;

        private void Start()
        {
            ParachuteObj.SetActive(true);
            RigBody.useGravity = false;
            // With gravity off the Rigidbody does not pull the box down, so the descent comes only
            // from Update.
            RigBody.mass = 0;

            _cachedTransform = transform;
            // Units per second: 4 down with slight sideways drift, so one second of fall covers 4
            // units.
            _fallSpeed = new Vector3(0.02f, -4.0f, 0.01f);
        }

        private void Update()
        {
            if (!_grounded)
            {
                Vector3 p = _cachedTransform.localPosition + _fallSpeed * Time.deltaTime;
                _cachedTransform.localPosition = p;
            }
        }

        private void OnCollisionEnter(Collision obj)
        {
            if (!_grounded)
            {
                _grounded = true;
                ParachuteObj.SetActive(false);
                // From the first collision on, gravity and a mass of 10 take over, and Update
                // stops moving the transform.
                RigBody.useGravity = true;
                RigBody.mass = 10;
            }
        }
    }
}
