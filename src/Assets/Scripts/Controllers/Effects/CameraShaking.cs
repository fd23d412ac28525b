/*
 * Rolls a camera around its forward axis by sampling an AnimationCurve. Shake only sets the flag.
 * Each Update while the flag is set advances the curve time by a fixed 0.1, scales it by speed,
 * and writes the curve value as the z Euler angle, keeping x and y. Once the time reaches 1 the
 * flag clears, and the next Update resets the time.
 */
namespace Assets.Scripts.Controllers.Effects
{
    using UnityEngine;

    public class CameraShaking : MonoBehaviour
    {
        public Camera ShakedCamera;

        public AnimationCurve Curve;
        [Range(0f,2f)]
        public float speed = 1f;
        public bool _shake;

        private float _curveTime;
        private float _roll;

        private void Update()
        {
            if (_shake)
            {
                if (_curveTime>=1f)
                {
                    _shake = false;
                }
                // The step is per frame, not per second. The flag clears in the frame that first
                // sees a time of at least 1, and that frame still applies one more sample, so a
                // shake lasts roughly eleven frames. The last roll angle is left in place.
                _curveTime += 0.1f;
                _roll = Curve.Evaluate(_curveTime * speed);
                var rotation = ShakedCamera.transform.eulerAngles;
                ShakedCamera.transform.eulerAngles = new Vector3(rotation.x, rotation.y, _roll);
            }
            else
            {
                _curveTime = 0f;
            }
        }

        public void Shake()
        {
            _shake = true;
        }
    }
}
