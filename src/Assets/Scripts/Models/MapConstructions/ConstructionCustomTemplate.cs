/*
 * Tags a prefab with the custom part type it represents.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionCustomTemplate : MonoBehaviour
    {
        public ConstructionCustomType PartType;
    }
}
