/*
 * Holds one terrain tree as recorded by the space manager: its world position, its height scale
 * and its index in the terrain's tree instance array.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    public class BasicTreeData
    {
        public Vector3 Position;
        public float HeightScale;
        public int TreeInstanceId;
        
        public BasicTreeData(Vector3 position, float heightScale, int treeInstanceId)
        {
            Position = position;
            HeightScale = heightScale;
            TreeInstanceId = treeInstanceId;
        }
    }
}
