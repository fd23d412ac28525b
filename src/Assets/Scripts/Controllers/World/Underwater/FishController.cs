/*
 * Moves a fish underwater along random straight legs while it is busy, and parks it at the world
 * origin while it is not. Each leg starts when the previous interpolation reaches 1: a random
 * horizontal direction is picked, shortened before any collider, and mirrored if it ends over
 * ground too close below. While busy, the fish also records its squared distance to the player's
 * fishing rod. Once its HP reaches zero, it stops animating, rolls onto its side and becomes a
 * pickup world item.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Underwater
{
    public class FishController : MonoBehaviour, IHitable
    {
        #region Private fields

        private PlayerViewController _pvc;

        private Transform _cachedTransform;

        private bool _isBusy;

        private Vector3 _targetPoint;
        private Vector3 _startPoint;
        private Vector3 _travelDirection;
        private float _travelTime;
        /// <summary>
        /// Duration of the current leg in seconds: the leg length divided by _travelSpeed.
        /// </summary>
        private float _travelTimeFull;
        private float _travelSpeed;
        /// <summary>
        /// Interpolation fraction from 0 to 1 along the current leg. It starts at 1 so the first
        /// busy Update plans a leg.
        /// </summary>
        private float _interPoint;
        private float _travelRange;
        private float _fishHp;
        private float _fishMaxHp;

        #endregion

        #region Public properties

        public bool IsDead { get; set; }

        public bool NeedToBeFree { get; set; }

        /// <summary>
        /// Squared distance to the rod's last in-water position, or 1000 when the player holds no
        /// rod.
        /// </summary>
        public float SqrDistToFishingRod { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Must run before Update uses _pvc and _cachedTransform. It sets full HP (8) and a speed
        /// of 1.5 units per second.
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            _pvc = gameManager.LevelManager.Player;

            _cachedTransform = transform;

            GetComponent<Animation>().Play();

            _interPoint = 1f;
            _travelSpeed = 1.5f;

            _fishMaxHp = 8f;
            _fishHp = _fishMaxHp;
        }

        public bool IsFarFromPlayer()
        {
            // A squared distance above 900 means the fish is more than 30 units from the player.
            return (_pvc.CachedTransform.position - _cachedTransform.position).sqrMagnitude > 900f;
        }

        public void SetBusy(bool isBusy)
        {
            _isBusy = isBusy;
        }

        #endregion

        #region IHitable

        /// <summary>
        /// Damage is the weapon's points times the coefficient. The IsDead check means the drop is
        /// created only once, however many hits follow.
        /// </summary>
        public void Hit(ItemBase weapon, float damageCoeff)
        {
            _fishHp -= weapon.DamagePoints * damageCoeff;
            if (_fishHp <= 0f && !IsDead)
            {
                OnDeath();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        public void SetMaxHp(float newHp)
        {
            _fishHp = newHp;
        }

        public float GetMaxHp()
        {
            return _fishMaxHp;
        }

        public float GetHp()
        {
            return _fishHp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        #endregion

        #region Private methods

        private void Update()
        {
            if (IsDead)
            {
                return;
            }

            // Also catches HP that reached zero other than through Hit, for example through
            // SetMaxHp(0).
            if (_fishHp <= 0f && !IsDead)
            {
                OnDeath();
                return;
            }

            if (_isBusy)
            {
                // At the end of a leg the next leg is planned. Otherwise the fish lerps from start
                // to target by elapsed time over the leg's full duration.
                if (_interPoint >= 1f)
                {
                    RecalculateMovement();
                }
                else
                {
                    _travelTime += Time.deltaTime;
                    _interPoint = _travelTime / _travelTimeFull;
                    _cachedTransform.position = Vector3.Lerp(_startPoint, _targetPoint, _interPoint);
                }

                RecalculateDistToFishingRod();
            }
            else
            {
                // position far away from player
                _cachedTransform.position = Vector3.zero;
            }
        }

        private void RecalculateDistToFishingRod()
        {
            var fishingRodController = _pvc.PlayerEquipmentController.GetCurrentItemController() as RodItemController;
            if (fishingRodController != null)
            {
                // Uses the rod's previous in-water position, which is compared in squared units
                // against other values.
                SqrDistToFishingRod = (fishingRodController.PrevInWaterPos - _cachedTransform.position).sqrMagnitude;
            }
            else
            {
                SqrDistToFishingRod = 1000f;
            }
        }

        /// <summary>
        /// For example, a leg of 7.5 units at speed 1.5 takes 5 seconds. Timers are reset so that
        /// the next Update starts interpolating from the start point.
        /// </summary>
        private void RecalculateMovement()
        {
            _startPoint = _cachedTransform.position;
            CalculateTargetPoint(Vector3.zero);

            // if chosen point is above water level, 
            // calculate new point using inverted direction
            if (!IsAcceptableDepth(_targetPoint))
            {
                CalculateTargetPoint(GetNewDirection(_travelDirection));
            }

            _interPoint = 0f;
            _travelTime = 0f;
            _travelTimeFull = _travelRange / _travelSpeed;
            _cachedTransform.forward = _travelDirection;
        }

        /// <summary>
        /// A zero direction means "choose randomly": x and z are drawn from -1 to 1 and normalized,
        /// so legs stay horizontal. The leg length is drawn from 5 to 10.
        /// </summary>
        private void CalculateTargetPoint(Vector3 direction)
        {
            if (direction == Vector3.zero)
            {
                Vector3 rndVec = new Vector3(
                    Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f));
                direction = rndVec.normalized;
            }

            _travelDirection = direction;

            var ray = new Ray(_startPoint, direction);
            _travelRange = Random.Range(5f, 10f);

            RaycastHit rayHit;
            // check if fish will hit any collider
            if (Physics.Raycast(ray, out rayHit, _travelRange))
            {
                // find distance from fish to that collider
                _travelRange = Mathf.Max(0f, (rayHit.point - _startPoint).magnitude - 0.2f);
            }

            // When a collider lies ahead, the target stops 0.2 units before it. Max keeps the
            // length from going negative when the hit is closer than that.
            _targetPoint = _startPoint + (direction * _travelRange);
        }

        /// <summary>
        /// A point is rejected when any collider lies within 1.5 units below it.
        /// </summary>
        private bool IsAcceptableDepth(Vector3 pos)
        {
            var ray = new Ray(pos, Vector3.down);
            RaycastHit rayHit;
            // check if there is no water/ground beneath point
            if (Physics.Raycast(ray, out rayHit, 1.5f))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reverses the horizontal heading while keeping y. The mirrored target is used without
        /// another depth check.
        /// </summary>
        private Vector3 GetNewDirection(Vector3 currDir)
        {
            currDir.x = -currDir.x;
            currDir.z = -currDir.z;

            return currDir;
        }

        /// <summary>
        /// Stops the swim animation, sets the roll to 90 degrees and turns this same GameObject
        /// into a pickup holding one raw_sea_bream. IsDead is set last, and from then on Update
        /// returns at once.
        /// </summary>
        private void OnDeath()
        {
            GetComponent<Animation>().Stop();

            Vector3 localEulersZ90 = _cachedTransform.localEulerAngles;
            localEulersZ90.z = 90f;
            _cachedTransform.localEulerAngles = localEulersZ90;

            WorldItem worldItem = gameObject.AddComponent<WorldItem>();
            worldItem.Init(_pvc.GameManager, ItemHolderFactory.GetItem("raw_sea_bream", 1));
            WorldObjectsPool.AddWorldItem(worldItem);
            IsDead = true;
        }

        /// <summary>
        /// Teleports the fish. If it is busy, the next leg is planned from the new spot right away;
        /// otherwise the next Update moves it back to the origin.
        /// </summary>
        public void SetPosition(Vector3 fishPos)
        {
            transform.position = fishPos;
            if (_isBusy)
            {
                RecalculateMovement();
            }
        }

        #endregion
    }
}
