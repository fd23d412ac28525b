/*
 * Represents a fuel-burning generator that belongs to an electrical control unit and supplies
 * power to it. Init copies Power and FuelConsumption from the item and registers the generator
 * with the electricity manager. IsWorking changes here only through StartGenerator and
 * StopGenerator, which also show or hide the smoke and play a sound. Saving keeps just the parent
 * unit id, and loading reattaches through the unit's AddGenerator, so Init must run first to
 * provide the manager.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.ControlUnit;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.UI.GameUi.Electricity;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity
{
    public class GasGeneratorInteractive : BaseSceneObject, IBaseInteractive
    {
        public ParticleSystem SmokeParticles;
        public ElectricalControlUnitInteractive ParentEcu;

        /// <summary>
        /// Not saved, so after a load it stays false until StartGenerator is called.
        /// </summary>
        public bool IsWorking;
        public float Power;
        public float FuelConsumption;
        public ItemConstructionCustom Item { get; private set; }
        private GameManager _gameManager;
        private ElectricityManager _electricityManager;

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public override BaseSceneSaveModel GetModel()
        {
            return new GasGeneratorSaveModel()
            {
                EcuId = this.ParentEcu != null ? ParentEcu.Id : "none",
            };
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // The direct cast throws InvalidCastException on another save model type.
            var genModel = (GasGeneratorSaveModel)saveModel;
            if (genModel.EcuId == "none")
            {
                this.ParentEcu = null;
            }
            else
            {
                var ecu = _electricityManager.GetEcuById(genModel.EcuId);
                if (ecu != null)
                {
                    ecu.AddGenerator(this);
                }
            }
        }

        public void Init(GameManager gameManager, ItemConstructionCustom item)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            _electricityManager = _gameManager.LevelManager.ElectricityManager;
            Item = item;
            Power = Item.Power;
            FuelConsumption = Item.FuelConsumption;
            _electricityManager.Generators.Add(this);
        }

        /// <summary>
        /// Opens the generator dialog with this generator and the manager, and always returns true.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            var dialog = _gameManager.DisplayManager.ShowDialogView("GeneratorDialogView", null) as GeneratorDialogView;
            if (dialog != null)
            {
                dialog.SetDataContext(this, _electricityManager);
            }
            return true;
        }

        /// <summary>
        /// Does nothing when already stopped, so the stop sound plays only on a real change. The
        /// particles are stopped before their object is disabled.
        /// </summary>
        public void StopGenerator()
        {
            if (IsWorking)
            {
                IsWorking = false;
                SmokeParticles.Stop();
                SmokeParticles.gameObject.SetActive(false);
                _gameManager.SoundManager.PlayGameFx("stop_generator", 0.0f);
            }
        }

        /// <summary>
        /// Does nothing when already running. The particle object is activated before Play so the
        /// smoke can emit.
        /// </summary>
        public void StartGenerator()
        {
            if (IsWorking == false)
            {
                IsWorking = true;
                SmokeParticles.gameObject.SetActive(true);
                SmokeParticles.Play();
                _gameManager.SoundManager.PlayGameFx("start_generator", 0.0f);
            }
        }

        /// <summary>
        /// Detaches from the previous unit first. newEcu must be non-null because AddGenerator is
        /// called on it.
        /// </summary>
        public void OnEcuChanged(ElectricalControlUnitInteractive newEcu)
        {
            if (ParentEcu != null)
            {
                ParentEcu.RemoveGenerator(this);
            }
            ParentEcu = newEcu;
            ParentEcu.AddGenerator(this);
        }

    }
}
