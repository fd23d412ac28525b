/*
 * Reports to the player whether this workbench is within reach. After a first delay of 1 second,
 * it checks the squared distance to the player every 2 seconds, then calls SetWorkbench or
 * UnsetWorkbench on the player with itself.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class WorkbenchController : MonoBehaviour, IInitializable
    {
        private Transform _cachedTransform;
        private PlayerViewController _pvc;
        private float _updateTimer;

        private GameManager _gameManager;
        private bool _isInitialized;

        public void Init(GameManager gameManager)
        {
            _cachedTransform = transform;
            _gameManager = gameManager;
            _pvc = _gameManager.LevelManager.Player;
            // Delays the first check by one second after Init.
            _updateTimer = 1f;

            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized)
                return;

            if (_updateTimer > 0)
            {
                _updateTimer -= Time.deltaTime;
            }
            else
            {
                // Uses the squared distance to avoid a square root, so 9 means a reach of 3 units.
                // A player 2 units away gives 4 and counts as near, while one 4 units away gives
                // 16 and counts as far.
                if ((_pvc.CachedTransform.position - _cachedTransform.position).sqrMagnitude < 9)
                {
                    _pvc.SetWorkbench(this);                
                }
                else
                {
                    _pvc.UnsetWorkbench(this);
                }

                // Checks repeat every 2 seconds rather than every frame.
                _updateTimer = 2f;
            }
        }
    }


}
