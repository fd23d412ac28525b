/*
 * An empty marker component.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class CarPlacer : MonoBehaviour
    {
    }
}
