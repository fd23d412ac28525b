/*
 * Waypoint of a navigation zone, linked to its neighbours through ConnectedWaypoints and to a path
 * per neighbour in Paths. Init must run first: it removes the marker mesh, snaps the point to
 * terrain height and creates both collections, which RefreshLinks needs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ZoneSystem
{
    public class NavigationZoneWaypoint : MonoBehaviour
    {
        public Transform CachedTransform;
        public List<NavigationZoneWaypoint> ConnectedWaypoints;
        public Dictionary<NavigationZoneWaypoint, WaypointPath> Paths;

        public void Init()
        {
            var mesh = GetComponent<MeshRenderer>();
            if (mesh != null)
                Destroy(mesh);
            
            CachedTransform = transform;
            GroundAlign();
            ConnectedWaypoints = new List<NavigationZoneWaypoint>();
            Paths = new Dictionary<NavigationZoneWaypoint, WaypointPath>();
        }

        public void RefreshLinks()
        {
            // Links to destroyed waypoints, or to waypoints with no path, are gathered first and
            // removed afterwards, because a list cannot change while foreach walks it. Each is
            // dropped from both collections.
            var removeQueue = new List<NavigationZoneWaypoint>();
            foreach (var waypoint in ConnectedWaypoints)
            {
                if (waypoint == null || !Paths.ContainsKey(waypoint))
                    removeQueue.Add(waypoint);
            }

            foreach (var waypoint in removeQueue)
            {
                if(ConnectedWaypoints.Contains(waypoint))
                    ConnectedWaypoints.Remove(waypoint);

                if (Paths.ContainsKey(waypoint))
                    Paths.Remove(waypoint);
            }
        }
        
        private void GroundAlign()
        {
            var pos = CachedTransform.position;
            pos.y = Terrain.activeTerrain.SampleHeight(pos);
            CachedTransform.position = pos;
        }
    }
}
