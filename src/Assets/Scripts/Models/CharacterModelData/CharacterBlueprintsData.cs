/*
 * Holds a character's base and learned blueprint names, both starting as empty lists.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.CharacterModelData
{
    public class CharacterBlueprintsData
    {
        public CharacterBlueprintsData()
        {
            BaseBlueprints = new List<string>();
            LearnedBlueprints = new List<string>();
        }

        public List<string> BaseBlueprints { get; private set; }
        public List<string> LearnedBlueprints { get; private set; }

        public void SetBaseBlueprints(List<string> blueprints)
        {
            // Stores the caller's list itself, so later changes to that list show up here.
            BaseBlueprints = blueprints;
        }
        public void SetLearnedBlueprints(List<string> blueprints)
        {
            LearnedBlueprints = blueprints;
        }
        public void AddLearnedBlueprint(string blueprintName)
        {
            // Skips silently when the learned list was set to null; a duplicate name is added
            // again.
            if (LearnedBlueprints != null)
            {
                LearnedBlueprints.Add(blueprintName);
            }
        }
    }
}
