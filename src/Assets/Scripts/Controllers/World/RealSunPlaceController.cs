/*
 * Keeps this object 10000 units from the player, opposite the sun's forward direction, so it
 * always lies toward the sun as seen from the player. Update does nothing until Initialize has
 * stored the player transform.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.Controllers.World
{
	public class RealSunPlaceController : MonoBehaviour
	{
		public Transform SunTransform;
		public Transform MoonTransform;

		private GameManager _gameManager;
		private Transform _playerTransform;

		private Transform _cachedTransform;

		private Vector3 _vecToInverse;

		private bool _initialized;

		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
			_playerTransform = _gameManager.LevelManager.Player.CachedTransform;
			_cachedTransform = transform;
			_initialized = true;
		}

		void Update()
		{
			if (!_initialized) return;
			_cachedTransform.position = _playerTransform.position + (SunTransform.forward * -1 * 10000);
		}
	}
}
