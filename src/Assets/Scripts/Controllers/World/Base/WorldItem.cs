/*
 * A pickup lying in the world that reports itself to the player's interaction controller when the
 * player is near. It gets its ItemHolder from Init or, when only ItemType is set, as a single unit
 * built in Start. FixedUpdate measures the squared distance to the player every 60 fixed steps.
 */
using Assets.Scripts.Models.FactoryManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Base
{
    public class WorldItem : BaseWorldObject
    {
        public string ItemType;

        [HideInInspector]
        public float SqrDistToPlayer;

        [HideInInspector]
        public int GlobalId = -1;
        public ItemHolder ItemHolder { get; set; }
        
        private Transform _cachedTransform;
        private int _updateTimer;

        void Start()
        {
            _updateTimer = 60;
            _cachedTransform = transform;
            RefreshData();
        }

        public void Init(GameManager gameManager, ItemHolder itemHolder)
        {
            GameManager = gameManager;
            ItemHolder = itemHolder;
            ItemType = itemHolder.Item.Names[0];
        }

        public void RefreshData()
        {
            if (!string.IsNullOrEmpty(ItemType) && ItemHolder == null)
                ItemHolder = ItemHolderFactory.GetItem(ItemType, 1);
        }

        public void DestroyObject()
        {
            Destroy(gameObject);
        }

        void FixedUpdate()
        {
            if (_updateTimer <= 0)
            {
                if (gameObject.activeInHierarchy)
                {
                    // Falls back to the object named GameManager when Init was never called.
                    if (GameManager == null)
                        GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

                    SqrDistToPlayer = (GameManager.LevelManager.Player.CachedTransform.localPosition - _cachedTransform.localPosition).sqrMagnitude;
                    // Squared threshold, so the item reports itself within about 4.47 units.
                    if (SqrDistToPlayer < 20f)
                        GameManager.LevelManager.Player.WorldInteractionController.UpdateNearWorldItem(SqrDistToPlayer, this);
                }
                _updateTimer = 60;
            }
            // Decrementing after the reset makes the check run once every 60 fixed steps.
            _updateTimer--;
        }
    }
}
