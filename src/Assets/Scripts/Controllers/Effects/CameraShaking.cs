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

        private float x;
        private float val;

        private void Update()
        {
            if (_shake)
            {
                if (x>=1f)
                {
                    _shake = false;
                }
                x += 0.1f;
                val = Curve.Evaluate(x * speed);
                var rotation = ShakedCamera.transform.eulerAngles;
                ShakedCamera.transform.eulerAngles = new Vector3(rotation.x, rotation.y, val);
            }
            else
            {
                x = 0f;
            }
        }

        public void Shake()
        {
            _shake = true;
        }
    }
}
