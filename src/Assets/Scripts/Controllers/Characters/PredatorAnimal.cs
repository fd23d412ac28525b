/*
 * Predator animal that hands each frame to its behaviour's current state and tracks its squared
 * distance to the player.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.World.ZoneSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters
{
    public class PredatorAnimal : BasicLifeForm
    {
        public float DamagePerSec;
        public float DamageAnimTime;
        public string AttackSound;
        public float DamageTimer;
        public float IdleTime;
        public float DefaultDistanceToAttack = 400;
        private float _currentDistanceToAttack;

        /// <summary>
        /// Does nothing until Init has created Behaviour.
        /// </summary>
        protected override void OnUpdate()
        {
            if (Behaviour != null)
            {
                Behaviour.CurrentState.Update();
            }
        }

        public override void UpdateSqrDistanceToPlayer()
        {
            SqrDistanceToPlayer = (CachedTransform.position - Player.CachedTransform.position).sqrMagnitude;
        }

        /// <summary>
        /// Base initialisation runs first, then components and the player are cached. The behaviour
        /// is created before NavigationAgent.Initialize. SqrDistanceToPlayer starts at 1000 until
        /// UpdateSqrDistanceToPlayer first runs.
        /// </summary>
        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Animator = GetComponent<Animator>();
            AnimationStates = new List<string> { "Idle", "Walk", "Run", "Attack", "Death" };
            CachedTransform = transform;
            Player = GameManager.LevelManager.Player;
            NavigationAgent = gameObject.GetComponent<Controllers.World.ZoneSystem.NavigationAgent>();
            Behaviour = new PredatorBehaviour(this);
            NavigationAgent.Initialize(this);
        
            SqrDistanceToPlayer = 1000;
            CurrentWorry = 0;
        }
    }
}
