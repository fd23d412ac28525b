/*
 * Data for one path between waypoints: its node positions and a busy flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ZoneSystem
{
    public class WaypointPath
    {
        public bool IsBusy { get; set; }
        public List<Vector3> PathNodes { get; set; }
    }
}
