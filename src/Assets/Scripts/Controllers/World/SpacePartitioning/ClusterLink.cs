/*
 * A component that stores a reference to a space cluster and that cluster's integer grid
 * coordinates.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    public class ClusterLink : MonoBehaviour
    {
        public GameSpaceCluster LinkToCluster;
        
        public int ClusterPosX;
        public int ClusterPosZ;
    }
}
