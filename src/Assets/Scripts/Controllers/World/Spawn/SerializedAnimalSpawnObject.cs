/*
 * An inspector entry for an animal spawn: which animal, how many rolls to make, and the chance for
 * each roll.
 */
using System;

namespace Assets.Scripts.Controllers.World.Spawn
{
	[Serializable]
	public class SerializedAnimalSpawnObject
	{
		public AnimalType SpawnableAnimal;
		public int Amount;
		// Шанс спавна от 0 до 100
		public float Chance;
	}
}
