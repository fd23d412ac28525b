/*
 * A component that only carries a public reference to a PlayerHeadObject.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class DummyPlayerHeadObject : MonoBehaviour
    {
        public PlayerHeadObject PlayerRealHead;
    }
}
