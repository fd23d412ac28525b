/*
 * Holds one animal's stats, prefab, sounds and death rewards, read once from a JSON object with
 * snake_case keys such as points_health and speed_run.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models
{
    public class AnimalTemplate
    {
        public AnimalTemplate(JSONObject json)
        {
            AnimalName = MyJsonHelper.GetStringField(json, "animal_name");
            AnimalNameLocalized = MyJsonHelper.GetStringField(json, "animal_name_localized");
            AnimalPrefab = MyJsonHelper.GetStringField(json, "animal_prefab");
            AttackSound = MyJsonHelper.GetStringField(json, "sound_attack");
            DeadSound = MyJsonHelper.GetStringField(json, "sound_dead");
            // Health, attack and the two speeds are read as floats; the sounds and the prefab are
            // kept only as names.
            HealthPoints = MyJsonHelper.GetFloatField(json, "points_health");
            AttackPoints = MyJsonHelper.GetFloatField(json, "points_attack");
            WalkSpeed = MyJsonHelper.GetFloatField(json, "speed_walk");
            RunSpeed = MyJsonHelper.GetFloatField(json, "speed_run");

            // A new list and new reward models are built for each template, so no two templates
            // share them.
            DeadReward = new List<ItemRewardModel>();
            // Requires an items array; each element becomes one ItemRewardModel, in the order
            // given.
            foreach (var item in json["items"].list)
            {
                DeadReward.Add(new ItemRewardModel(item));
            }
        }
        
        public string AnimalName { get; set; }
        public string AnimalNameLocalized { get; set; }
        public string AnimalPrefab { get; set; }
        public string AttackSound { get; set; }
        public string DeadSound { get; set; }
        public float HealthPoints { get; set; }
        public float AttackPoints { get; set; }
        public float WalkSpeed { get; set; }
        public float RunSpeed { get; set; }

        public List<ItemRewardModel> DeadReward { get; set; }
    }
}
