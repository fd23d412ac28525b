// Stand-in for Unity's UnityEngine.Camera (engine stand-in; not Unity's code): a perspective camera
// looking along its transform's forward over a Screen-sized view.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float NearClipPlane = 0.3f;
        private const float FieldOfView = 60f;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.gameObject.tag == "MainCamera");

        // Nothing is drawn here.
        public float farClipPlane { set { } }

        // Half the view's height, at one unit of depth.
        private float HalfHeight => (float)Math.Tan(FieldOfView * Math.PI / 360.0);

        private float Aspect => (float)Screen.width / Screen.height;

        // From the near plane through the viewport point ((0,0) lower left, (1,1) upper right).
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3((position.x * 2f - 1f) * HalfHeight * Aspect, (position.y * 2f - 1f) * HalfHeight, 1f);
            Vector3 direction = transform.rotation * local;
            return new Ray(transform.position + direction * NearClipPlane, direction);
        }

        // Pixels from the lower left corner, and the depth in front of the camera in z.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = local.x / (local.z * HalfHeight * Aspect), y = local.y / (local.z * HalfHeight);
            return new Vector3((x + 1f) / 2f * Screen.width, (y + 1f) / 2f * Screen.height, local.z);
        }
    }
}
