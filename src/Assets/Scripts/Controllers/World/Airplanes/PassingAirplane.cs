/*
 * Flies one airplane model in a straight line along +z through the object's starting point and
 * drops one loot box on the way. Init caches the transform and the start point and sets the
 * distance, speed and event fractions. StartFlight moves the object half the distance back and
 * sets InFlight. Update then advances it each frame, fires the sound and the drop once each at
 * their fractions of the path, and at the far end hides the model and returns the object to its
 * start point. SetReward fills the dropped box, scaling amounts by the player's Luck stat and by
 * the reward level passed to StartFlight.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers.World.Airplanes
{
    public class PassingAirplane : MonoBehaviour
    {
        public GameObject AirplaneModel;
        public AirplaneLightsController LightsController;

        private GameManager _gameManager;

        // Passing Parameters
        private Transform _cachedTransform;
        /// <summary>
        /// Centre of the flight path and the rest position between flights; the path runs from z -
        /// 3000 to z + 3000 around it.
        /// </summary>
        private Vector3 _initPosition;
        private Vector3 _startFlightPosition;
        private float _flightDistance;
        private float _flightDistancePassed;
        private float _flightSpeed; // units/second
        private float _soundPlayDistancePart; // parth of passed distance for play sound effect
        private float _dropPointDistancePart; // parth of passed distance for airdrop drop
        private bool _soundPlayPointPassed;
        private bool _dropPointPassed;

        private int _maxRewardLevel;

        public bool InFlight { get; private set; }

        /// <summary>
        /// Hides the model at load, so nothing shows until StartFlight turns it on.
        /// </summary>
        private void Awake()
        {
            if(AirplaneModel.activeSelf)
                AirplaneModel.SetActive(false);
        }

        /// <summary>
        /// Must run before StartFlight, which reads the cached transform and centre. At 200 units
        /// per second the 6000 units take 30 seconds; the sound fires after 2100 units and the drop
        /// after 3000, which is over the centre.
        /// </summary>
        public void Init(GameManager gameManager, bool isNight = true)
        {
            _gameManager = gameManager;

            _cachedTransform = transform;
            _initPosition = _cachedTransform.position;

            _flightDistance = 6000;
            _flightSpeed = 200;
            _soundPlayDistancePart = 0.35f;
            _dropPointDistancePart = 0.5f;

            LightsController.SetMode(isNight);
        }

        public void StartFlight(int maxRewardLevel = 0)
        {
            _maxRewardLevel = maxRewardLevel;
            // Starts half the distance behind the centre; calling this mid-flight restarts the
            // pass and re-arms both events.
            _cachedTransform.position = new Vector3(_initPosition.x, _initPosition.y, _initPosition.z - _flightDistance / 2);
            _startFlightPosition = _cachedTransform.position;
            _flightDistancePassed = 0f;
            _soundPlayPointPassed = false;
            _dropPointPassed = false;
            AirplaneModel.SetActive(true);

            InFlight = true;
        }

        private void Update()
        {
            if (InFlight == true)
            {
                var pos = _cachedTransform.position;
                var currentFlightDistance = _flightDistancePassed / _flightDistance;

                // These checks run before this frame's move, so each event fires on the first
                // frame after its fraction is crossed; the flags limit each to once per flight.
                if (currentFlightDistance >= _soundPlayDistancePart && _soundPlayPointPassed == false)
                {
                    PlaySound();
                }
                if (currentFlightDistance >= _dropPointDistancePart && _dropPointPassed == false)
                {
                    MakeDrop();
                }

                if(pos.z < _initPosition.z + _flightDistance / 2)
                {
                    var step = _flightSpeed * Time.deltaTime;
                    _flightDistancePassed += step;
                    pos.z += step;
                    _cachedTransform.position = pos;
                }
                else
                {
                    // Ending the flight hides the model, clears InFlight so Update stops moving
                    // it, and parks the object back at the centre.
                    AirplaneModel.SetActive(false);
                    InFlight = false;
                    _cachedTransform.position = _initPosition;
                }
            }
        }

        private void PlaySound()
        {
            _gameManager.SoundManager.PlayAtmosphereFx("airplane_pass", 0.0f, 1.0f, false);
            _soundPlayPointPassed = true;
        }

        private void MakeDrop()
        {
            // The box is created at the plane's current position, which is about halfway along the
            // path.
            var dropObject = _gameManager.LevelManager.WorldObjectsCreator.CreateAirdropObject(ItemBasePool.GetItem("airdrop_box") as ItemGroundPlaced, transform.position, Vector3.zero);
            var dropBox = dropObject.GetComponent<InventoryBox>();
            // Without an InventoryBox no reward is set, but the drop still counts as done, so one
            // flight never creates a second box.
            if (dropBox != null)
            {
                SetReward(dropBox);
                dropBox.OpeningLuckPointsReward = 1.25f;
            }
            _dropPointPassed = true;
        }

        /// <summary>
        /// Fills the box with water and fish, one of seven seed types and one level item; the seed
        /// and level amounts are scaled by luckCoeff.
        /// </summary>
        private void SetReward(InventoryBox dropBox)
        {
            dropBox.MaxSlots = 8;
            dropBox.InitialItems = new System.Collections.Generic.Dictionary<string, int>();
            // The int overload excludes its max, so water is 1 to 7 and fish is 2 to 3.
            dropBox.InitialItems["water_bottle"] = Random.Range(1, 8);
            dropBox.InitialItems["canned_food_fish"] = Random.Range(2, 4);

            // Example: a Luck progress of 0.5 gives 2.0, so a seed roll of Random.Range(2.0, 4.0)
            // rounds up to 2, 3 or 4.
            float luckCoeff = 1.0f + _gameManager.LevelManager.Player.PlayerStatsController.Skills.UpgradableStats["Luck"].GetProgressToMax() * 2.0f;
            
            // A roll of 0 to 69 falls in exactly one of the seven ten-wide ranges below, so each
            // seed type has a one in seven chance.
            var type = Random.Range(0, 70);
            if (type < 10)
            {
                dropBox.InitialItems["seed_corn"] = Mathf.CeilToInt(Random.Range(1.0f * luckCoeff, 2.0f * luckCoeff));
            }
            if (type >= 10 && type < 20)
            {
                dropBox.InitialItems["seed_aubergine"] = Mathf.CeilToInt(Random.Range(1.0f * luckCoeff, 2.0f * luckCoeff));
            }
            if (type >= 20 && type < 30)
            {
                dropBox.InitialItems["seed_carrot"] = Mathf.CeilToInt(Random.Range(1.0f * luckCoeff, 2.0f * luckCoeff));
            }
            if (type >= 30 && type < 40)
            {
                dropBox.InitialItems["seed_chilli"] = Mathf.CeilToInt(Random.Range(1.0f * luckCoeff, 2.0f * luckCoeff));
            }
            if (type >= 40 && type < 50)
            {
                dropBox.InitialItems["seed_cucumber"] = Mathf.CeilToInt(Random.Range(1.0f * luckCoeff, 2.0f * luckCoeff));
            }
            if (type >= 50 && type < 60)
            {
                dropBox.InitialItems["seed_lettuce"] = Mathf.CeilToInt(Random.Range(1.0f * luckCoeff, 2.0f * luckCoeff));
            }
            if (type >= 60 && type < 70)
            {
                dropBox.InitialItems["seed_onion"] = Mathf.CeilToInt(Random.Range(1.0f * luckCoeff, 2.0f * luckCoeff));
            }

            // level specific rewards
            int random = 0;
            // Outside 1 to 5, random stays 0 and the box gets Colt ammo; level 3, for example,
            // picks evenly among ammo, metal, wood and glass.
            if (_maxRewardLevel > 0 && _maxRewardLevel <= 5)
            {
                random = Random.Range(0, _maxRewardLevel + 1);
            }

            if(random == 0)
            {
                dropBox.InitialItems["ammo_colt"] = Mathf.CeilToInt(Random.Range(6f * luckCoeff, 12 * luckCoeff));
            }
            if(random == 1)
            {
                dropBox.InitialItems["metal_fragment"] = Mathf.CeilToInt(Random.Range(6f * luckCoeff, 12f * luckCoeff));
            }
            if(random == 2)
            {
                dropBox.InitialItems["wood_plank"] = Mathf.CeilToInt(Random.Range(6f * luckCoeff, 12f * luckCoeff));
            }
            if(random == 3)
            {
                dropBox.InitialItems["glass_fragment"] = Mathf.CeilToInt(Random.Range(40f * luckCoeff, 80f * luckCoeff));
            }
            if(random == 4)
            {
                dropBox.InitialItems["gunpowder"] = Mathf.CeilToInt(Random.Range(14f * luckCoeff, 38f * luckCoeff));
                dropBox.InitialItems["glass_wall"] = Mathf.CeilToInt(1.0f * luckCoeff);
            }
            if(random == 5)
            {
                // Here an int from 20 to 59 is scaled and then rounded up; for example, 30 with
                // luckCoeff 1.5 gives 45.
                dropBox.InitialItems["metal_fragment"] = Mathf.CeilToInt(Random.Range(20, 60) * luckCoeff);
            }

            dropBox.Name = "Air Drop";
            dropBox.Init(_gameManager);
            dropBox.Undestroyable = true;
        }

    }
}
