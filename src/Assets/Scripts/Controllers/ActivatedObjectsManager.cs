/*
 * Hands the game manager to every BaseActivatedObject, then every BaseActivator, then every
 * BaseConsole, in that order. FindObjectsOfType sees only active loaded objects, so Init must run
 * after the scene's objects exist.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    // Initializes the scene's activated objects (doors, platforms), their activators and consoles.
    public class ActivatedObjectsManager : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            foreach (var activatedObject in FindObjectsOfType<BaseActivatedObject>())
            {
                activatedObject.Init(gameManager);
            }

            foreach (var activator in FindObjectsOfType<BaseActivator>())
            {
                activator.Init(gameManager);
            }

            foreach (var console in FindObjectsOfType<BaseConsole>())
            {
                console.Init(gameManager);
            }
        }
    }
}
