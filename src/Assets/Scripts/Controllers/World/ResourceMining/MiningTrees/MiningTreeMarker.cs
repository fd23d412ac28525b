/*
 * A component with no members and no behavior of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ResourceMining.MiningTrees
{
	public class MiningTreeMarker : MonoBehaviour
	{
	}
}
