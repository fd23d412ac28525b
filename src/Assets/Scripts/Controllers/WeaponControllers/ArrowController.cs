/*
 * Moves a pooled arrow each frame under gravity and ray-casts along that frame's step, so a fast
 * arrow cannot pass through a thin collider between frames. Init must run before Update, since it
 * caches the transform and sets velocity, facing, a ten-second life and the flying flag. On a hit
 * the arrow stops at the hit point and gives its Item to the IHitable on the collider, or to the
 * one reached through a HitableReference. Once its life runs out it hides, and the pool can reuse
 * it.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.CollisionControllers;
using Assets.Scripts.Models.Items.SpecialItems;
using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary> Flying arrow: moves under gravity, hits the first collider on its way, then goes back to the pool. </summary>
    public class ArrowController : MonoBehaviour
    {
        private const float LifeTime = 10f;

        public ItemArrow Item { get; set; }

        private Transform _cachedTransform;
        private Vector3 _velocity;
        private float _lifeTimer;
        private bool _flying;

        public void Init(float speed, Vector3 direction)
        {
            _cachedTransform = transform;
            _velocity = direction.normalized * speed;
            _cachedTransform.forward = _velocity;
            _lifeTimer = LifeTime;
            _flying = true;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            // The timer keeps running after a hit, so a landed arrow stays visible until ten
            // seconds after the shot.
            _lifeTimer -= Time.deltaTime;
            if (_lifeTimer <= 0f)
            {
                gameObject.SetActive(false);
                return;
            }
            if (!_flying)
            {
                return;
            }

            _velocity += Physics.gravity * Time.deltaTime;
            var step = _velocity * Time.deltaTime;
            RaycastHit hit;
            // The ray is only as long as this frame's step, so it finds only colliders the arrow
            // would reach this frame.
            if (Physics.Raycast(new Ray(_cachedTransform.position, step), out hit, step.magnitude))
            {
                _cachedTransform.position = hit.point;
                _flying = false;
                var hitable = hit.collider.GetComponent<IHitable>();
                if (hitable == null)
                {
                    var hitableReference = hit.collider.GetComponent<HitableReference>();
                    if (hitableReference != null)
                    {
                        hitable = hitableReference.HitableObject.GetComponent<IHitable>();
                    }
                }
                if (hitable != null)
                {
                    hitable.Hit(Item, 1.0f);
                }
                return;
            }
            // Facing follows the velocity, so the arrow tips downward as gravity bends its path.
            _cachedTransform.position += step;
            _cachedTransform.forward = _velocity;
        }
    }
}
