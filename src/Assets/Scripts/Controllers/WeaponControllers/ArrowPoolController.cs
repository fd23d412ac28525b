using System.Collections.Generic;
using Assets.Scripts.Models.Items.SpecialItems;
using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary> Keeps shot arrows and gives out one that is not flying any more, or a new one. </summary>
    public class ArrowPoolController : MonoBehaviour
    {
        private readonly List<ArrowController> _arrows = new List<ArrowController>();

        // Nothing to set up: the pool starts empty and makes arrows from the Paths reference.
        public void Initialize(GameManager gameManager)
        {
        }

        public ArrowController CreateArrow(ItemArrow arrowItem)
        {
            foreach (var arrow in _arrows)
            {
                if (!arrow.gameObject.activeSelf && arrow.Item.Prefab == arrowItem.Prefab)
                {
                    arrow.Item = arrowItem;
                    return arrow;
                }
            }

            var newArrow = GameResourcesManager.InstantiateFromReference(arrowItem.Prefab, gameObject).GetComponent<ArrowController>();
            newArrow.Item = arrowItem;
            _arrows.Add(newArrow);
            return newArrow;
        }
    }
}
