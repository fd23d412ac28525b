/*
 * Drives a placement preview each frame. Three rays from the screen centre find the surface within
 * 5 units, the preview is moved there, tilted to the surface normal, turned to the player-chosen
 * yaw, and tinted green when the slope is under 20 degrees or red otherwise. Init must be called
 * before anything happens. In grid mode, hits on construction parts snap to 0.2-unit steps
 * measured from the hit object's origin. CanPlaceHere returns the result from the most recent
 * frame in which all rays hit.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Controllers.World.CollisionControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class GroundPlacementRuntimePlaceSelector : MonoBehaviour
    {
        /// <summary>
        /// Vertical offset added above the hit point so the preview sits on the surface.
        /// </summary>
        public float ObjectHeight;
        public Material TemplateMaterial;

        private Color _okColor;
        private Color _failColor;

        private PlayerViewController _player;
        private Transform _cachedTransform;
        private bool _isInitialized;
        private bool _placeIsOk;
        private float _yAngleRotation;
        private bool _gridMode = true;
        public void Init(PlayerViewController player)
        {
            _cachedTransform = transform;
            _player = player;
            // Replaced with the first child renderer's material. Renderer.material yields a
            // per-renderer instance, so the colour changes affect only this preview.
            TemplateMaterial = GetComponentInChildren<Renderer>().material;
            _placeIsOk = false;
            _okColor = new Color(0.1f, 0.8f, 0.1f, 0.7f);
            _failColor = new Color(0.8f, 0.1f, 0.1f, 0.7f);
            _yAngleRotation = 0;
            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized)
            {
                return;
            }

            // The centre ray plus two rays slightly below and slightly left give three surface
            // points that approximate the local plane.
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f));
            Ray rayBelow = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.46f));
            Ray rayLeft = Camera.main.ViewportPointToRay(new Vector3(0.46f, 0.5f));

            RaycastHit hitInfo;
            RaycastHit hitInfoBelow;
            RaycastHit hitInfoLeft;
            // When any ray misses, nothing updates, so the previous position, colour and
            // _placeIsOk remain.
            if (Physics.Raycast(ray, out hitInfo, 5) && Physics.Raycast(rayBelow, out hitInfoBelow, 5) && Physics.Raycast(rayLeft, out hitInfoLeft, 5))
            {
                var belowEdge = hitInfoBelow.point - hitInfo.point;
                var leftEdge = hitInfoLeft.point - hitInfo.point;
                // The cross product of the two edges gives the surface normal. Vector3.Angle
                // returns unsigned degrees, so a flat floor near 0 passes and a wall near 90
                // fails.
                var normal = Vector3.Cross(belowEdge, leftEdge);
                var angle = Vector3.Angle(normal, Vector3.up);

                _placeIsOk = angle < 20 && angle > -20;

                // Falls back to the raw hit point when grid mode is off or the hit is not a
                // construction part.
                if(!_gridMode || !SetGridPosition(hitInfo))
                {
                    _cachedTransform.position = new Vector3(hitInfo.point.x, hitInfo.point.y + this.ObjectHeight, hitInfo.point.z);
                }
                _cachedTransform.up = normal;

                // In grid mode the yaw is applied in world space, otherwise in local space.
                Vector3 localEulers = _gridMode ? _cachedTransform.eulerAngles : _cachedTransform.localEulerAngles;
                localEulers.y = _yAngleRotation;
                if (_gridMode)
                {
                    _cachedTransform.eulerAngles = localEulers;
                }
                else
                {
                    _cachedTransform.localEulerAngles = localEulers;
                }
                TemplateMaterial.color = _placeIsOk ? _okColor : _failColor;
            }
        }

        /// <summary>
        /// Accumulates yaw and resets to 0 once it reaches 360. For example, 350 plus 15 becomes 0,
        /// not 5.
        /// </summary>
        public void RotateTemplate(float angle)
        {
            _yAngleRotation += angle;
            if (_yAngleRotation >= 360f)
            {
                _yAngleRotation = 0f;
            }
        }

        public void SetGridMode(bool gridMode)
        {
            _gridMode = gridMode;
        }

        public bool CanPlaceHere()
        {
            return _placeIsOk;
        }

        /// <summary>
        /// Snaps only when the hit collider carries a HitableReference whose object has a
        /// ConstructionObject. It returns false otherwise, so Update uses the raw point.
        /// </summary>
        private bool SetGridPosition(RaycastHit hitInfo)
        {
            var hitableRefComp = hitInfo.transform.GetComponent<HitableReference>();
            if (hitableRefComp != null && hitableRefComp.HitableObject != null)
            {
                var constrPart = hitableRefComp.HitableObject.GetComponent<ConstructionObject>();
                if (constrPart != null)
                {
                    var tform = hitInfo.transform;
                    // C# % keeps the sign of the dividend. For example, object x 1.0 and hit x
                    // 1.53 give -0.53 % 0.2 = -0.13, so x becomes 1.40, which is a multiple of 0.2
                    // from the object's origin.
                    float xDif = (tform.position.x - hitInfo.point.x) % 0.2f;
                    float zDif = (tform.position.z - hitInfo.point.z) % 0.2f;
                    _cachedTransform.position = new Vector3(hitInfo.point.x + xDif, hitInfo.point.y + this.ObjectHeight,
                        hitInfo.point.z + zDif);
                    return true;
                }
            }
            return false;
        }
    }
}
