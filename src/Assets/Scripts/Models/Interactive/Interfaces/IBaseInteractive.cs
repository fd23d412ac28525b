/*
 * Interactive objects have a main game object and a global id; Use takes an optional player and
 * returns a bool.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface IBaseInteractive
    {
        GameObject MainGameObject { get; set; }
        int GlobalId { get; set; }
        bool Use(PlayerViewController pvc = null);
    }
}
