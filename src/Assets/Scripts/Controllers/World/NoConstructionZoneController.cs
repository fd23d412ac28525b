/*
 * Hides the zone's mesh at Awake, while the object and its other components stay in place.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
	public class NoConstructionZoneController : MonoBehaviour
	{
		private void Awake()
		{
			var meshRenderer = GetComponent<MeshRenderer>();
			if (meshRenderer != null)
			{
				meshRenderer.enabled = false;
			}
		}
	}
}
