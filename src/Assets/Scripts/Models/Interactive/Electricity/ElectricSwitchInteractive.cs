/*
 * Models a wall switch that sits between one electrical control unit and a set of consumers, and
 * keeps a running total of their power draw. Init registers it with the electricity manager and
 * names its line after its place in the manager's Switches list; SetModel may later overwrite that
 * name and reattach to a saved unit by id. Consumers subscribe to OnStateChanged and OnIdChanged
 * when added, so toggling through Use pushes the new Enabled state to each of them. The renderer
 * colour mirrors Enabled: green when on, red when off. Hits reduce hit points, and at zero the
 * switch is removed from the manager and the world.
 */
using System;
using System.Collections.Generic;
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
    public class ElectricSwitchInteractive : BaseSceneObject, IInitializable, IBaseInteractive, IHitable, ILongTapInteractive
    {
        public MeshRenderer SwitchRenderer;
        public string ItemName;
        public ElectricalControlUnitInteractive ParentEcu;
        /// <summary>
        /// Must be non-null before AddConsumer or RemoveConsumer runs, since both read it without a
        /// check.
        /// </summary>
        public List<ElectricConsumer> ConnectedConsumers;

        /// <summary>
        /// Holds each attached consumer's OnParentSwitchStateChanged and is invoked with this
        /// switch after a notifying toggle.
        /// </summary>
        public Action<ElectricSwitchInteractive> OnStateChanged;
        public Action<string> OnIdChanged;

        public string LineId;
        /// <summary>
        /// Sum of the attached consumers' Consumption, kept by UpdateLineConsumption. For example,
        /// adding consumers of 60 and 40 and then removing the 60 leaves 40. It is not saved; it is
        /// rebuilt as consumers reattach on load.
        /// </summary>
        public float Consumption;
        public bool Enabled;

        private float _maxHp;
        private float _hp;
        private GameManager _gameManager;
        private ElectricityManager _electricityManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _electricityManager = gameManager.LevelManager.ElectricityManager;
            _electricityManager.Switches.Add(this);

            // Starts detached. A unit is attached later through OnEcuChanged, or on load through
            // the unit's AddSwitch.
            this.ParentEcu = null;
            // The number is the list index right after adding, so with four switches already
            // registered this one becomes "Switch 4".
            LineId = "Switch " + _electricityManager.Switches.IndexOf(this);

            SwitchRenderer.material.color = Enabled ? Color.green : Color.red;
        }

        /// <summary>
        /// Saves the transform, item name, line name, state and parent unit id, using "none" when
        /// there is no unit. Consumers are not saved here; each one reattaches from its own
        /// SwitchId.
        /// </summary>
        public override BaseSceneSaveModel GetModel()
        {
            return new ElectricSwitchSaveModel()
            {
                Position = this.transform.localPosition,
                Rotation = this.transform.localEulerAngles,
                ItemName = this.ItemName,
                LinedId = this.LineId,
                State = this.Enabled,
                EcuId = this.ParentEcu != null ? ParentEcu.Id : "none"
            };
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // Uses as rather than a cast, so a wrong model type logs an error instead of throwing.
            // The colour update below still runs in that case.
            var switchSaveModel = saveModel as ElectricSwitchSaveModel;
            if (switchSaveModel != null)
            {
                this.ItemName = switchSaveModel.ItemName;
                this.transform.localPosition = switchSaveModel.Position;
                this.transform.localEulerAngles = switchSaveModel.Rotation;
                this.LineId = switchSaveModel.LinedId;
                // Enabled is assigned directly, so no event fires. Consumers take on the state
                // when AddConsumer reattaches them.
                this.Enabled = switchSaveModel.State;
                if (switchSaveModel.EcuId == "none")
                {
                    this.ParentEcu = null;
                }
                else
                {
                    var ecu = _electricityManager.GetEcuById(switchSaveModel.EcuId);
                    if (ecu != null)
                    {
                        ecu.AddSwitch(this);
                    }
                }
            }
            else
            {
                Debug.LogError("Wrong model");
            }

            SwitchRenderer.material.color = Enabled ? Color.green : Color.red;
        }

        /// <summary>
        /// Ignores duplicates. On add, the consumer is subscribed to both events, its draw is added
        /// to the line total and its light immediately matches the switch.
        /// </summary>
        public void AddConsumer(ElectricConsumer consumer)
        {
            if (!ConnectedConsumers.Contains(consumer))
            {
                Debug.Log("SWITCH:" +LineId+ ":AddConsumer");
                OnStateChanged += consumer.OnParentSwitchStateChanged;
                OnIdChanged += consumer.OnLineIdChanged;
                ConnectedConsumers.Add(consumer);
                UpdateLineConsumption(consumer.Consumption);
                consumer.IsTurnedOn = Enabled;
            }
        }

        /// <summary>
        /// Reverses AddConsumer. A consumer that is not in the list is ignored apart from the log
        /// line, and a removed consumer is always switched off.
        /// </summary>
        public void RemoveConsumer(ElectricConsumer consumer)
        {
            Debug.Log("SWITCH:" + LineId + ":RemoveConsumer");
            if (ConnectedConsumers.Contains(consumer))
            {
                OnStateChanged -= consumer.OnParentSwitchStateChanged;
                OnIdChanged -= consumer.OnLineIdChanged;
                ConnectedConsumers.Remove(consumer);
                UpdateLineConsumption(-consumer.Consumption);
                consumer.IsTurnedOn = false;
            }
        }

        /// <summary>
        /// Flips the state and notifies subscribers by default; this is the path Use takes.
        /// </summary>
        private void Switch(bool riseEvent = true)
        {
            Enabled = !Enabled;
            this.SwitchRenderer.material.color = Enabled ? Color.green : Color.red;

            if (riseEvent && OnStateChanged != null)
                OnStateChanged(this);
        }

        /// <summary>
        /// Sets an explicit state and does nothing if the switch is already in it. Unlike the
        /// toggle, it notifies only when riseEvent is true.
        /// </summary>
        public void Switch(bool state, bool riseEvent = false)
        {
            if (Enabled != state)
            {
                Enabled = state;
                this.SwitchRenderer.material.color = Enabled ? Color.green : Color.red;

                if (riseEvent && OnStateChanged != null)
                    OnStateChanged(this);
            }
        }


        /// <summary>
        /// Detaches from the previous unit before attaching to newEcu. newEcu must be non-null
        /// because AddSwitch is called on it. Passing the current unit removes it and adds it
        /// again.
        /// </summary>
        public void OnEcuChanged(ElectricalControlUnitInteractive newEcu)
        {
            if (ParentEcu != null)
            {
                ParentEcu.RemoveSwitch(this);
            }
            ParentEcu = newEcu;
            ParentEcu.AddSwitch(this);
        }



        private void UpdateLineConsumption(float consumerConsumptionInWatts)
        {
            Consumption += consumerConsumptionInWatts;
            Debug.Log("SWITCH:" + LineId + ":UpdateConsumption");
        }

        private void SelfDestroy()
        {
            _electricityManager.Switches.Remove(this);
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        #region IInteractive impl

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public bool OneTimeUse { get; set; }

        /// <summary>
        /// Toggles only while attached to a unit, but returns true in either case.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            if (ParentEcu != null)
            {
                Switch();
            }

            return true;
        }

        public bool IsUsing()
        {
            return false;
        }

        #endregion //IInteractive impl

        #region IHitable

        /// <summary>
        /// Damage is DamagePoints times damageCoeff; for example, 10 points at 1.5 takes 15 from 20
        /// hp and leaves 5. SetMaxHp must run first, because while _hp is still 0 any hit triggers
        /// SelfDestroy.
        /// </summary>
        public void Hit(ItemBase item, float damageCoeff)
        {
            this._hp -= item.DamagePoints * damageCoeff;
            if(this._hp <= 0)
                SelfDestroy();
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Stone;
        }

        /// <summary>
        /// Sets both the maximum and the current hp, so it also restores full health.
        /// </summary>
        public void SetMaxHp(float newHp)
        {
            this._maxHp = newHp;
            this._hp = newHp;
        }

        public float GetMaxHp()
        {
            return this._maxHp;
        }

        public float GetHp()
        {
            return this._hp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        #endregion // IHitable

        #region ILongTapInteractive impl

        /// <summary>
        /// Long tap opens the switch dialog instead of toggling the switch.
        /// </summary>
        public void ByLongTapUse()
        {
            var dialog = _gameManager.DisplayManager.ShowDialogView("ElectricSwitchDialogView", null) as ElectricSwitchDialogView;
            if (dialog != null)
            {
                dialog.SetDataContext(this, _electricityManager);
            }
        }

        #endregion //ILongTapInteractive impl
    }
}
