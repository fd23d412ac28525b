/*
 * Passes the head's water state to the player's movement and interaction controllers and shows the
 * underwater effect. Each frame it hides the dummy head while the player has a CarController and
 * shows it otherwise. The activeSelf checks keep SetActive from being called every frame.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
	public class PlayerHeadObject : MonoBehaviour
	{
		public PlayerViewController Player;
		public BeautifyEffect.Beautify EnhanceImageEffect;
		public GameObject UnderWaterEffect;
		public GameObject DummyHeadObj;


		public void UnderWater(bool under)
		{
			UnderWaterEffect.SetActive(under);
			Player.PlayerMovementController.UnderWaterMode = under;
			Player.WorldInteractionController.SetUnderwaterMode(under);
		}

		public void InWaterMode(bool inWater)
		{
			Player.PlayerMovementController.InWaterMode = inWater;
		}

		void Update()
		{
			if (Player.WorldInteractionController.CarController != null && DummyHeadObj.activeSelf)
			{
				DummyHeadObj.SetActive(false);
			}

			if (Player.WorldInteractionController.CarController == null && !DummyHeadObj.activeSelf)
			{
				DummyHeadObj.SetActive(true);
			}
		}
	}
}
