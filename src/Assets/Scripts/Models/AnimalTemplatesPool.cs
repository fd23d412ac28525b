/*
 * Resolves an AnimalType to its template by mapping the type to a fixed name and looking that name
 * up in ModelsManager.ModelsData.AnimalTemplates.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Spawn;

namespace Assets.Scripts.Models
{
    public class AnimalTemplatesPool
    {
        private Dictionary<AnimalType, string> _templateNames;

        public void Init()
        {
            FillNames();
        }

        private void FillNames()
        {
            _templateNames = new Dictionary<AnimalType, string>();
            _templateNames[AnimalType.Bear] = "bear";
            _templateNames[AnimalType.Boar] = "boar";
            _templateNames[AnimalType.Deer] = "deer";
            _templateNames[AnimalType.Rabbit] = "rabbit";
            _templateNames[AnimalType.Wolf] = "wolf";
            _templateNames[AnimalType.Fox] = "fox";
            _templateNames[AnimalType.Zombie] = "zombie";
        }

        public AnimalTemplate GetTemplate(AnimalType animalType)
        {
            // Init must run first; a type outside the seven mapped ones throws
            // KeyNotFoundException, and the mapped name must exist in AnimalTemplates.
            return ModelsManager.ModelsData.AnimalTemplates[_templateNames[animalType]];
        }
    }
}
