/*
 * A base structure that moves through template, construction and finished states by toggling three
 * child roots, and is built by hitting it with a hammer. Initialize turns the model's costs into
 * remaining amounts and a per-hit step. Each hammer hit moves up to one step of every remaining
 * resource from the player's inventory into the building, and a hit after nothing remains switches
 * it to finished. Position, rotation, remains and the built flag serialize to JSON for
 * BaseBuildingsManager.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.BaseBuildingModels;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.BaseBuildings
{
    public class BaseBuilding : MonoBehaviour, IHitable
    {
        public GameObject TemplateRoot;
        public GameObject ConstructionRoot;
        public GameObject BuildingRoot;

        [HideInInspector] 
        public Transform CachedTransform;

        private GameManager _gameManager;
        private PlayerViewController _player;
        private BaseBuildingModel _model;
        private Dictionary<string, int> _resourcesRemains;
        private Dictionary<string, int> _resourcesRemoveStep;
        private int _lastRemovedResId;

        private bool _initialized;

        public void Initialize(GameManager gameManager, BaseBuildingModel model)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;
            CachedTransform = transform;

            TemplateRoot.SetActive(false);
            ConstructionRoot.SetActive(false);
            BuildingRoot.SetActive(false);

            _model = model;

            _resourcesRemains = new Dictionary<string, int>();
            _resourcesRemoveStep = new Dictionary<string, int>();
            foreach (var res in _model.ResourcesToBuild.Keys)
            {
                // Construction starts with 70% of each cost outstanding and takes 10% per hit,
                // both rounded up; a cost of 25 gives 18 remaining and steps of 3.
                _resourcesRemains[res] = Mathf.CeilToInt(_model.ResourcesToBuild[res]*0.7f);
                _resourcesRemoveStep[res] = Mathf.CeilToInt(_model.ResourcesToBuild[res]*0.1f);
            }

            _initialized = true;
        }

        public void SwitchToTemplateState()
        {
			TemplateRoot.SetActive(true);
            BuildingRoot.SetActive(false);
            ConstructionRoot.SetActive(false);
        }

        public void SwitchToConstructionState()
        {
			TemplateRoot.SetActive(false);
            BuildingRoot.SetActive(false);
            ConstructionRoot.SetActive(true);
        }

        public void SwitchToBuildingPlacedState()
        {
			TemplateRoot.SetActive(false);
            BuildingRoot.SetActive(true);
            ConstructionRoot.SetActive(false);
        }

        /// <summary>
        /// The per-hit steps are not saved; Initialize rebuilds them from the model.
        /// </summary>
        public JSONObject GetSerializedData()
        {
            var json = new JSONObject();
            json.AddField("BuildingName", _model.BuildingName);
            MyJsonHelper.AddVector3(json, CachedTransform.position, "Position");
            MyJsonHelper.AddVector3(json, CachedTransform.eulerAngles, "Rotation");
            var remains = new JSONObject();
            foreach (var res in _resourcesRemains)
                remains.AddField(res.Key, res.Value);
            json.AddField("ResourcesRemains", remains);
            json.AddField("Built", BuildingRoot.activeSelf);
            return json;
        }

        /// <summary>
        /// Requires Initialize first, which sets CachedTransform; the saved remains replace the
        /// ones Initialize computed.
        /// </summary>
        public void RestoreFromSerializedData(JSONObject json)
        {
            CachedTransform.position = MyJsonHelper.GetVector3Field(json, "Position");
            CachedTransform.eulerAngles = MyJsonHelper.GetVector3Field(json, "Rotation");
            _resourcesRemains = MyJsonHelper.ConvertToDictStringInt(json["ResourcesRemains"]);
            if (json["Built"].b)
                SwitchToBuildingPlacedState();
            else
                SwitchToConstructionState();
        }

        /// <summary>
        /// Delivered share of the full cost: with one resource costing 25 and 18 remaining, (25 -
        /// 18) / 25 = 0.28, so a fresh building starts near 0.3. An empty cost list gives 0 / 0,
        /// which is NaN.
        /// </summary>
        public float GetConstructionProgress()
        {
            var all = 0;
            foreach (var res in _model.ResourcesToBuild)
                all += res.Value;

            var rest = 0;
            foreach (var res in _resourcesRemains)
                rest += res.Value;

            return (float) (all - rest)/(float) all;
        }


        public void Hit(ItemBase item, float damageCoeff)
        {
            // remove resources by hammer hitting
            if (item.Names.Contains("hammer"))
            {
                // While resources are owed, a hit only delivers them; the building finishes on a
                // later hit, once the dictionary is empty.
                if (_resourcesRemains.Count > 0)
                {
                    // Amounts are gathered here and applied after the loop, because changing
                    // _resourcesRemains while enumerating it would throw.
                    var resources = new Dictionary<string, int>();

                    foreach (var resRemain in _resourcesRemains)
                    {
                        var playerCarryingResourceAmount = _player.InventoryController.PlayerInventory.GetAmountResourceByName(resRemain.Key);
                        var amountToRemove = _resourcesRemoveStep[resRemain.Key];

                        // The step is capped by what remains, so 2 left with a step of 3 takes 2.
                        // A player holding less gives all they have, and a player holding none
                        // gives nothing.
                        if (resRemain.Value < amountToRemove)
                            amountToRemove = resRemain.Value;

                        if (playerCarryingResourceAmount >= amountToRemove)
                        {
                            resources[resRemain.Key] = amountToRemove;
                            _player.InventoryController.PlayerInventory.RemoveAmountResourceByName(resRemain.Key, amountToRemove);
                        }
                        else if (playerCarryingResourceAmount > 0)
                        {
                            resources[resRemain.Key] = playerCarryingResourceAmount;
                            _player.InventoryController.PlayerInventory.RemoveAmountResourceByName(resRemain.Key, playerCarryingResourceAmount);
                        }
                    }

                    foreach (var res in resources)
                    {
                        _resourcesRemains[res.Key] -= res.Value;
                        // Fully delivered resources are removed, so an empty dictionary means
                        // every resource has been delivered.
                        if (_resourcesRemains[res.Key] <= 0)
                            _resourcesRemains.Remove(res.Key);
                    }

                    _player.PlayerUiController.ShowBaseBuildingInfo(this);
                }
                else if (!BuildingRoot.activeSelf)
                {
                    SwitchToBuildingPlacedState();
                }
            }
        }

        /// <summary>
        /// Always wood, with no health: SetMaxHp ignores its input and both getters return -1.0.
        /// </summary>
        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        public void SetMaxHp(float newHp)
        {

        }

        public float GetMaxHp()
        {
            return -1.0f;
        }

        public float GetHp()
        {
            return -1.0f;
        }

        public bool NeedShowDamage()
        {
            return false;
        }
    }
}
