/*
 * Moves a placement preview to a grid-snapped point under the screen center and tints it red or
 * green depending on whether the ground fits. Init caches the transform, player and BoxCollider
 * and enables Update. Update calls CanPlace after 0.2 s and then every 0.1 s. CanPlace raycasts
 * from the main camera, snaps the hit point, tests four terrain samples and, on success, moves the
 * object and sets IsReady. FixCurrentHeight toggles locking the height to the last accepted
 * snapped y, which CanPlace then uses instead of the hit height.
 */
namespace Assets.Scripts.Controllers
{
    using System.Collections.Generic;

    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.UI.GameUi.GameInventory;
    using Assets.Scripts.Models.Items;

    using UnityEngine;

    /// <summary>
    /// Farming placement controller.
    /// Provide positions for plants.
    /// </summary>
    public class FarmingPlacementController : MonoBehaviour
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is ready.
        /// </summary>
        public bool IsReady { get; set; }

        /// <summary>
        /// While true, CanPlace uses FixedHeight instead of the snapped hit height.
        /// </summary>
        public bool IsHeightFixed { get; set; }

        public float FixedHeight { get; set; }

        /// <summary>
        /// The largest allowed difference between the chosen height and each terrain corner sample.
        /// </summary>
        public float ObjectHeight;

        /// <summary>
        /// Their sharedMaterial is recolored, which affects every renderer using that material.
        /// </summary>
        public List<Renderer> ChangeColorList;

        private PlayerViewController _player;

        private Transform _cachedTransform;

        private bool _isInitialized;

        /// <summary>
        /// Starts false, so a first check that passes changes nothing; the materials keep their
        /// asset colors until the first failed check.
        /// </summary>
        private bool _lockedColor;

        /// <summary>
        /// Disabled at the start of each CanPlace so the center ray passes through the preview
        /// itself.
        /// </summary>
        private BoxCollider _mainCollider;

        /// <summary>
        /// The first check comes after 0.2 s; later checks come every 0.1 s.
        /// </summary>
        private float _raycastTimer = 0.2f;

        /// <summary>
        /// The last snapped point that passed all four corner checks; FixCurrentHeight copies its
        /// y.
        /// </summary>
        private Vector3 _lastCalcPos;


        /// <summary>
        /// Init the controller.
        /// </summary>
        public void Init(PlayerViewController player)
        {
            _cachedTransform = transform;
            _player = player;
            _mainCollider = GetComponent<BoxCollider>();
            IsHeightFixed = false;
            _isInitialized = true;
        }

        /// <summary>
        /// Fix the height of building.
        /// </summary>
        public void FixCurrentHeight()
        {
            // Fixing runs CanPlace again and fixes only on success, which also refreshes
            // _lastCalcPos. A second call unfixes unconditionally.
            if (!IsHeightFixed)
            {
                if (CanPlace())
                {
                    FixedHeight = _lastCalcPos.y;
                    IsHeightFixed = true;
                }
            }
            else
            {
                IsHeightFixed = false;
            }
        }

        #region Private methods

        /// <summary>
        /// Update this instance.
        /// </summary>
        void Update()
        {
            if (!_isInitialized)
            {
                return;
            }

            _raycastTimer -= Time.deltaTime;

            if (_raycastTimer <= 0f)
            {
                if (CanPlace())
                {
                    UpdateLockedColor(false);
                }
                else
                {
                    UpdateLockedColor(true);
                }

                // The timer is reset rather than accumulated, so a long frame causes only one
                // check.
                _raycastTimer = 0.1f;
            }
        }

        /// <summary>
        /// Updates the color of the locked.
        /// </summary>
        /// <param name='locked'>
        /// If set to <c>true</c> locked.
        /// </param>
        private void UpdateLockedColor(bool locked)
        {
            // Materials are rewritten only when the state changes, and the alpha of each color is
            // preserved.
            if (_lockedColor != locked)
            {
                _lockedColor = locked;

                foreach (var driver in ChangeColorList)
                {
                    var colorCached = driver.sharedMaterial.color.a;
                    if (_lockedColor)
                    {
                        driver.sharedMaterial.color = new Color(0.8f, 0.1f, 0f, colorCached);
                    }
                    else
                    {
                        driver.sharedMaterial.color = new Color(0f, 0.8f, 0.1f, colorCached);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can place.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can place; otherwise, <c>false</c>.
        /// </returns>
        private bool CanPlace()
        {
            // turn off collider for raycast
            _mainCollider.enabled = false;
            // Every failing path returns with IsReady left false.
            IsReady = false;

            //do raycast
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            RaycastHit hitInfo;

            // The ray starts at the viewport center and reaches at most 12 units; Camera.main must
            // exist.
            if (Physics.Raycast(ray, out hitInfo, 12f))
            {
                float cubeGridSize = 1f;
                float sampleGridSize = 0.2f;
                float calcHeight = 0f;

                if (IsHeightFixed)
                {
                    calcHeight = FixedHeight;
                }
                else
                {
                    // Snaps y down to a multiple of 0.2: 3.57 becomes 3.4. C# % keeps the
                    // dividend's sign, so -1.3 becomes -1.2, snapping toward zero.
                    calcHeight = hitInfo.point.y - hitInfo.point.y % sampleGridSize;
                }

                // x and z snap to whole units the same way: 12.7 becomes 12 and -4.3 becomes -4.
                Vector3 calcPoint = new Vector3(hitInfo.point.x - hitInfo.point.x % cubeGridSize, calcHeight, hitInfo.point.z - hitInfo.point.z % cubeGridSize);

                // Four corners at ±2 in x and z are sampled; Terrain.activeTerrain must exist.
                // With ObjectHeight 0.5 and calcHeight 3.4, a corner at 4.0 differs by 0.6 and
                // rejects the spot.
                float calcTerrainHeight = Terrain.activeTerrain.SampleHeight(calcPoint + new Vector3(-2, 0, -2));

                if (Mathf.Abs(calcTerrainHeight - calcHeight) > ObjectHeight)
                {
                    return false;
                }

                calcTerrainHeight = Terrain.activeTerrain.SampleHeight(calcPoint + new Vector3(2, 0, -2));

                if (Mathf.Abs(calcTerrainHeight - calcHeight) > ObjectHeight)
                {
                    return false;
                }

                calcTerrainHeight = Terrain.activeTerrain.SampleHeight(calcPoint + new Vector3(2, 0, 2));

                if (Mathf.Abs(calcTerrainHeight - calcHeight) > ObjectHeight)
                {
                    return false;
                }

                calcTerrainHeight = Terrain.activeTerrain.SampleHeight(calcPoint + new Vector3(-2, 0, 2));

                if (Mathf.Abs(calcTerrainHeight - calcHeight) > ObjectHeight)
                {
                    return false;
                }

                // On success the preview is moved to the point and reset to an upright, unrotated
                // pose.
                _lastCalcPos = calcPoint;
                _cachedTransform.position = calcPoint;
                _cachedTransform.localRotation = Quaternion.identity;
                _cachedTransform.up = Vector3.up;
                IsReady = true;

                return true;
            }

            // Reached when the ray hits nothing within range.
            IsReady = false;
            return false;
        }
        #endregion
    }
}
