/*
 * An activatable door that, on each activation, passes its ActivatedState to every leaf so the
 * leaves open or close together.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects.Door
{
    public class Door : BaseActivatedObject
    {
        public DoorLeaf[] DoorLeaves;

        protected override void OnActivate()
        {
            foreach (DoorLeaf door in DoorLeaves)
            {
                door.ChangeState(ActivatedState);
            }
        }

    }
}
