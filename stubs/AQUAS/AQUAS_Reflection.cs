// Stand-in for AQUAS water's AQUAS_Reflection (written from the game's calls, not the product's code).
// Renders nothing here; the game only switches it on and off.
using UnityEngine;

public class AQUAS_Reflection : MonoBehaviour
{
}
