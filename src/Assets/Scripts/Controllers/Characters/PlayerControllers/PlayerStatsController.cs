/*
 * Holds the player's survival stats, built from the "main_stats" entries of the PlayerStats JSON
 * reference, and advances them each frame. UpdateMainPlayerStats drains hunger, thirst and oxygen,
 * turns empty stats into health loss and, when nothing drains health, regenerates it up to a
 * skill-based cap. Sleep and death are kept as flags. IsPlayerActive checks death, then waking,
 * then falling asleep, and the player view skips the stat tick whenever it returns false. Damage,
 * sleep and death also drive the player's UI, camera and movement lock through the shared player
 * view.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.CharacterModelData;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerStatsController
    {
        public CharacterBlueprintsData BlueprintsData { get; protected set; }
        public PlayerSkillsController Skills;
        public PlayerRatingsRuntimeController Ratings;
        /// <summary>
        /// Keyed by the names under "main_stats". The five fields below are the same instances, so
        /// changing Stats["Health"] changes Health.
        /// </summary>
        public Dictionary<string, PlayerStatChanging> Stats;

        public PlayerStatChanging Health;
        public PlayerStatChanging Hunger;
        public PlayerStatChanging Thirst;
        public PlayerStatChanging Infection;
        public PlayerStatChanging O2Level;

        public DateTime StartGameTime { get; set; }
        public TimeSpan TimeDiffSinceLastLogin { get; set; }
        public int TotalSecondsPlayed { get; set; }
        public int LastAirDropDay { get; set; }
        public int TotalInGameDays { get; set; }
        public bool IsUnderWater { get; set; }
        public bool IsDead { get; set; }
        public bool IsSleeping { get; private set; }

        private GameManager _gameManager;
        private PlayerViewController _player;

        /// <summary>
        /// Reads LevelManager.Player, so the player view must already be registered on the level
        /// manager. InitializeStats then reads the references through that player's GameManager.
        /// </summary>
        public PlayerStatsController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;
            Skills = new PlayerSkillsController(_gameManager);
            Ratings = new PlayerRatingsRuntimeController();
            BlueprintsData = new CharacterBlueprintsData();

            InitializeStats();
        }

        private void InitializeStats()
        {
            Stats = new Dictionary<string, PlayerStatChanging>();
            var obj = new JSONObject(_player.GameManager.ReferencesManager.References["PlayerStats"]);
            var dict = MyJsonHelper.ConvertToDictStringObject(obj["main_stats"]);
            foreach (KeyValuePair<string, JSONObject> data in dict)
            {
                Stats[data.Key] = new PlayerStatChanging();
                Stats[data.Key].Initialize(data.Value);
            }

            // The dictionary indexer throws KeyNotFoundException if the stat data lacks any of
            // these five names.
            Health = Stats["Health"];
            Hunger = Stats["Hunger"];
            Thirst = Stats["Thirst"];
            Infection = Stats["Infection"];
            O2Level = Stats["O2Level"];
        }

        public void ItemUsed(ItemConsumable item)
        {
            Stats["Hunger"].UpdateStat(item.HungerEffect);
            Stats["Thirst"].UpdateStat(item.ThirstEffect);
            Stats["Health"].UpdateStat(item.HealthEffect);
            Stats["Infection"].UpdateStat(item.EnergyEffect);

            // Only positive healing trains the Medical skill, at 5 percent of the effect: a
            // HealthEffect of 20 adds 1 point.
            if (item.HealthEffect > 0)
            {
                Skills.UpgradableStats["Medical"].AddPoints(item.HealthEffect * 0.05f);
            }
        }

        public void UpdateMainPlayerStats(float deltaTime)
        {
            // increasing infection on time
            Infection.UpdateOnTime(deltaTime);

            Hunger.UpdateOnTime(deltaTime);
            Thirst.UpdateOnTime(deltaTime);

            if (_player.PlayerStatsController.IsUnderWater)
            {
                if (O2Level.CurrentValue > 0)
                {
                    // Oxygen drains 4 per second and refills 8 per second, so from 100 it runs out
                    // after 25 s underwater and refills from 0 in 12.5 s. One frame can push it
                    // slightly past 0 or 100, and the next call snaps it back to the bound.
                    O2Level.CurrentValue -= deltaTime * 4;
                }
                else
                {
                    O2Level.CurrentValue = 0;
                }
            }
            else
            {
                if (O2Level.CurrentValue < 100)
                {
                    O2Level.CurrentValue += deltaTime * 8;
                }
                else
                {
                    O2Level.CurrentValue = 100;
                }
            }

            bool losingHealth = false;
            // changing health
            if (Hunger.CurrentValue <= 0)
            {
                // Each empty stat removes a share of MaxValue per minute, scaled by frame time:
                // hunger 10 percent, thirst 5 percent, oxygen 400 percent. With MaxValue 100 and
                // deltaTime 0.5, empty hunger passes about -0.083. Empty oxygen passes about
                // -3.33, which empties a full bar in 15 s. Any of these blocks regeneration for
                // the frame.
                Stats["Health"].UpdateStat(-(deltaTime * Health.MaxValue * 0.1f / 60));
                losingHealth = true;
            }

            if (Thirst.CurrentValue <= 0)
            {
                Stats["Health"].UpdateStat(-(deltaTime * Health.MaxValue * 0.05f / 60));
                losingHealth = true;
            }

            if (O2Level.CurrentValue <= 0)
            {
                Stats["Health"].UpdateStat(-(deltaTime * Health.MaxValue * 4 / 60));
                losingHealth = true;
            }

            if (Health.CurrentValue <= 0)
            {
                ProcessDeath();
            }
            else
            {
                if (!losingHealth && Health.CurrentValue < 50 && !_player.PlayerStatsController.IsDead)
                {
                    // The cap comes from skill progress, and regeneration only happens below
                    // health 50. With Strength and Medical progress both 0.5, the cap is 5 + 20 =
                    // 25, and health below it gains 2 + 4 = 6 per second. With both at 0 the cap
                    // is 0 and nothing regenerates, since health is above 0 here.
                    var regenerationLimit = Skills.Strength.GetProgressToMax() * 10 + Skills.Medical.GetProgressToMax() * 40;
                    if (Health.CurrentValue < regenerationLimit)
                    {
                        Stats["Health"].UpdateStat(deltaTime * (2 + 8 * Skills.Medical.GetProgressToMax()));
                    }
                }
            }
        }

        public void RefreshPlayerEnergy(TimeSpan timeSinceLastLogout, bool onBed)
        {
            var commonParameters = _gameManager.DataManager.CommonParameters;
            var recoverySpeed = commonParameters.EnergyRecoverySpeed;
            if (onBed)
                recoverySpeed = commonParameters.EnergyRecoverySpeedOnBed;
            // Elapsed real seconds times the speed, with the bed speed replacing the normal one:
            // 3600 s at a speed of 0.01 passes 36 to Infection.UpdateStat.
            Infection.UpdateStat((float)timeSinceLastLogout.TotalSeconds * recoverySpeed);
        }

        /// <summary>
        /// Keeps the player asleep until Infection drops below 95, while sleep only starts at 100,
        /// so values from 95 up to 100 leave the current state as it is. Returns true only while
        /// still asleep. Waking restores the previous screen mode and unlocks movement.
        /// </summary>
        public bool CheckSleepCondition()
        {
            if (IsSleeping)
            {
                if (Infection.CurrentValue < 95)
                {
                    IsSleeping = false;
                    _player.PlayerUiController.GameScreenView.SwitchToPreviousScreenMode();
                    _player.PlayerMovementController.Locked = false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        public bool CheckIfFellAsleep()
        {
            if (Infection.CurrentValue >= 100)
            {
                IsSleeping = true;
                _player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Sleep");
                _player.PlayerMovementController.Locked = true;
                _gameManager.DisplayManager.ShowDialogView("FellAsleepDialog");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hit feedback plays only while health is above 0. The IsDead check lets the hit that
        /// empties health call ProcessDeath once.
        /// </summary>
        public void MakeDamage(float damage)
        {
            if (Health.CurrentValue > 0)
            {
                _player.PlayerCameraFxController.CameraShaking.Shake();
                _gameManager.SoundManager.PlayGameFx("player_hurt");
                _player.PlayerUiController.ShowDamageEffect();
                Stats["Health"].UpdateStat(-damage);
            }

            if (Health.CurrentValue <= 0 && !IsDead)
            {
                ProcessDeath();
            }
        }

        /// <summary>
        /// Setting IsDead makes IsPlayerActive return false, which halts the per-frame stat tick.
        /// </summary>
        public void ProcessDeath()
        {
            IsDead = true;
            if (IsUnderWater)
                _gameManager.SoundManager.StopGameFx("underwater_sounds");
            _player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Death");
            _player.PlayerMovementController.Locked = true;
            _player.PlayerCameraFxController.ShowDeathAnimation();
        }

        /// <summary>
        /// Waking is checked before falling asleep, so a player who just woke (Infection below 95)
        /// is active in that same frame.
        /// </summary>
        public bool IsPlayerActive()
        {
            if (IsDead)
                return false;
            if (CheckSleepCondition())
                return false;
            if (CheckIfFellAsleep())
                return false;
            return true;
        }
    }
}
