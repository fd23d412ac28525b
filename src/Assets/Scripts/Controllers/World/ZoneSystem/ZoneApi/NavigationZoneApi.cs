/*
 * Marks a mesh-shaped area of the world that hands out random points and keeps a coarse state
 * relative to the player. Initialize stores the player, computes the world-space mesh center,
 * measures the squared distance and picks a state before the per-frame update is allowed to run.
 * From then on the update re-measures and re-picks Disabled, TrackPlayer or Enabled every three
 * seconds. Random points come from a mesh triangle chosen with equal odds, and
 * GetRandomPointOnNavMeshVector3 snaps their height to the active terrain.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi
{
    public class NavigationZoneApi : ZoneApi
    {
        [HideInInspector]
        public float SqrDistanceToPlayer;
        /// <summary>
        /// World-space center of the mesh bounds, set once in Initialize; it does not follow the
        /// object if it moves afterwards.
        /// </summary>
        public Vector3 Center;

        /// <summary>
        /// Squared-distance threshold for TrackPlayer, compared against SqrDistanceToPlayer; for a
        /// 50-unit radius set 2500.
        /// </summary>
        public float TrackPlayerSqrDistance;
        public float TrackTime;

        public Action Initialized;

        private Dictionary<NavigationZoneWaypoint, NavigationZoneWaypoint> _clearLinks;

        private bool _initialized;
        private PlayerViewController _player;

        public bool EnableDebug { get; set; }

        public NavZoneApiState State { get; set; }

        public void Initialize(PlayerViewController player)
        {
            _player = player;
            _clearLinks = new Dictionary<NavigationZoneWaypoint, NavigationZoneWaypoint>();
            Center = transform.TransformPoint(GetComponent<MeshFilter>().sharedMesh.bounds.center);
            UpdateSqrDistanceToPlayer();
            CheckState();
            // Set only after the first check, so OnUpdate never reads _player before it is
            // assigned.
            _initialized = true;
            OnInitialize();
        }

        public override Vector3 GetRandomPointVector3()
        {
            var meshFilter = GetComponent<MeshFilter>();
            if (meshFilter != null)
            {
                var mesh = meshFilter.sharedMesh;

                if (mesh != null)
                {
                    var amountOfTriangles = mesh.triangles.Length / 3;
                    var randomTriangle = UnityEngine.Random.Range(0, amountOfTriangles);

                    var triangle = new Triangle
                    {
                        VertexA = mesh.vertices[mesh.triangles[randomTriangle * 3]],
                        VertexB = mesh.vertices[mesh.triangles[randomTriangle * 3 + 1]],
                        VertexC = mesh.vertices[mesh.triangles[randomTriangle * 3 + 2]]
                    };
                    // GetRandomPointHard gives uniform placement inside the triangle, and the
                    // result is converted from mesh-local to world space.
                    return transform.TransformPoint(triangle.GetRandomPointHard());
                }
                return Vector3.zero;
            }
            return Vector3.zero;
        }

        public virtual Vector3 GetRandomPointOnNavMeshVector3()
        {
            var position = GetRandomPointVector3();
            // Keeps x and z but replaces y with the active terrain's height at that spot plus 0.1.
            position.y = Terrain.activeTerrain.SampleHeight(position) + 0.1f;
            return position;
        }

        protected virtual void OnInitialize()
        { }

        protected override void OnUpdate()
        {
            if (!_initialized) return;
            TrackTime += Time.deltaTime;
            if (TrackTime >= 3)
            {
                TrackTime = 0;
                UpdateSqrDistanceToPlayer();
                CheckState();
            }
        }

        protected virtual void CheckState()
        {
            // The value is a squared distance, so zones beyond 1000 units are disabled; this test
            // comes first, so a far zone never tracks the player.
            if (SqrDistanceToPlayer > 1000000)
            {
                State = NavZoneApiState.Disabled;
            }
            else if (SqrDistanceToPlayer < TrackPlayerSqrDistance)
            {
                State = NavZoneApiState.TrackPlayer;
            }
            else
            {
                State = NavZoneApiState.Enabled;
            }
        }
        private void UpdateSqrDistanceToPlayer()
        {
            SqrDistanceToPlayer = (Center - _player.CachedTransform.position).sqrMagnitude;
        }
    }
}
