/*
 * Reads the player's start-up settings from the "PlayerInitialData" JSON text held by the
 * references manager: default learned blueprints, energy recovery rates, game cycle times and the
 * starting day. All properties keep their defaults (null list, zeros) until Initialize runs, and
 * each call re-parses the JSON and overwrites them.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models {
    public class PlayerCommonParameters {
        public List<string> DefaultBlueprints { get; private set; }
        public float EnergyRecoverySpeed { get; private set; }
        public float EnergyRecoverySpeedOnBed { get; private set; }
        public float StartGameCycleTime { get; private set; }
        public float CommonGameCycleTime { get; private set; }
        public Int32 StartGameDay { get; private set; }

        public PlayerCommonParameters() {
        }

        public void Initialize(GameManager gameManager) {
            var playerInitDataString = gameManager.ReferencesManager.References["PlayerInitialData"];

            var playerInitData = new JSONObject(playerInitDataString);
            DefaultBlueprints = MyJsonHelper.GetListStringField(playerInitData, "default_learned_blueprints");
            var commonParameters = playerInitData["common_parameters"];
            EnergyRecoverySpeed = commonParameters["energy_recovery_speed"].n;
            EnergyRecoverySpeedOnBed = commonParameters["energy_recovery_speed_on_bed"].n;
            StartGameCycleTime = commonParameters["start_game_cycle_time"].n;
            // The only value here read with a default argument (118). Its key is in a different
            // case style from the snake_case keys around it, so the JSON must match "StartGameDay"
            // exactly.
            StartGameDay = MyJsonHelper.GetIntField(commonParameters, "StartGameDay", 118);
            CommonGameCycleTime = commonParameters["common_game_cycle_time"].n;
        }
    }
}
