/*
 * Serves as a base for invisible zone volumes that spawn content: Init hides the zone's mesh,
 * caches its ZoneApi, and then calls SpawnObjects, which subclasses override.
 */
using Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class SpawnZone : MonoBehaviour
    {
        protected GameManager GameManager;

        protected ZoneApi ZoneApi { get; set; }

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            gameObject.GetComponent<MeshRenderer>().enabled = false;

            ZoneApi = gameObject.GetComponent<ZoneApi>();

            // SpawnObjects runs last, so overrides can rely on GameManager and ZoneApi already
            // being set.
            SpawnObjects();
        }

        protected virtual void SpawnObjects()
        {
        }
    }
}
