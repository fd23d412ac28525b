/*
 * A door leaf that moves to its first linked waypoint when opened and its second when closed, so
 * it needs at least two.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Rendering;

namespace Assets.Scripts.Models.MovementObjects.Door
{
    public class DoorLeaf : MovingObject
    {
        public void ChangeState(bool isOpened)
        {
            MoveTo(LinkedWayPoints[isOpened ? 0 : 1]);
        }
    }
}
