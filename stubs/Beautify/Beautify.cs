// Stand-in for Beautify's BeautifyEffect.Beautify (written from the game's calls, not the product's code).
// An image effect with no settings the game touches; nothing is rendered here.
using UnityEngine;

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
    }
}
