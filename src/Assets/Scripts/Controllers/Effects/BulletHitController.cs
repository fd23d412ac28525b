/*
 * Declares a component type with no fields or methods of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{
    public class BulletHitController : MonoBehaviour
    {
    }
}
