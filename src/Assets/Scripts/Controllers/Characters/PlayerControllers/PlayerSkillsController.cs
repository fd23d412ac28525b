/*
 * Builds the player's skills from the "skills" section of the PlayerStats reference JSON. Each
 * entry becomes an initialised PlayerStatUpgradable stored by name in UpgradableStats. The eight
 * named fields then point at those same objects, so a change made through either path is seen by
 * both.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerSkillsController
    {
        public Dictionary<string, PlayerStatUpgradable> UpgradableStats;
        public PlayerStatUpgradable Strength;
        public PlayerStatUpgradable Agility;
        public PlayerStatUpgradable Luck;
        
        public PlayerStatUpgradable Medical;
        
        public PlayerStatUpgradable Craft;
        public PlayerStatUpgradable Electronics;
        public PlayerStatUpgradable Mechanics;
        
        public PlayerStatUpgradable Farming;
        
        private GameManager _gameManager;
        private PlayerViewController _player;

        public PlayerSkillsController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;

            InitSkillsData();
        }

        private void InitSkillsData()
        {
            UpgradableStats = new Dictionary<string, PlayerStatUpgradable>();

            var statsReferencesJson = new JSONObject(_gameManager.ReferencesManager.References["PlayerStats"]);
            Dictionary<string, JSONObject> data = MyJsonHelper.ConvertToDictStringObject(statsReferencesJson["skills"]); 

            foreach (var stat in data)
            {
                UpgradableStats[stat.Key] = new PlayerStatUpgradable();
                UpgradableStats[stat.Key].Initialize(stat.Value);    
            }

            // These lookups need the JSON to define all eight skills, or a KeyNotFoundException is
            // thrown during construction; extra skills appear only in the dictionary.
            Strength = UpgradableStats["Strength"];
            Agility = UpgradableStats["Agility"];
            Luck = UpgradableStats["Luck"];
            
            Medical = UpgradableStats["Medical"];
            
            Craft = UpgradableStats["Craft"];
            Electronics = UpgradableStats["Electronics"];
            Mechanics = UpgradableStats["Mechanics"];
            
            Farming = UpgradableStats["Farming"];
        }
    }
}
