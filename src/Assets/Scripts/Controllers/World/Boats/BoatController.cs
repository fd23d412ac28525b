/*
 * An interactive boat whose use opens the world map dialog. The game manager is found in Start, so
 * Use works only after that; Use returns true for any player passed, and IsUsing always returns
 * false.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Boats
{
    public class BoatController : MonoBehaviour, IBaseInteractive
    {
        private GameManager _gameManager;
        private GameObject _worldMapPrefab;
        private UiBaseDialogView _worldMapPanel;
        
        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
        }

        public bool Use(PlayerViewController pvc = null)
        {
            _gameManager.DisplayManager.ShowDialogView("WorldMapPanel");
			return true;
        }

        public bool IsUsing()
        {
            return false;
        }
    }
}
