/*
 * Base component for an animal. Init takes the maximum health from the template of its AnimalType
 * and marks the animal ready. After that, each frame measures the distance to the player, reports
 * a living animal to the player's world interaction, then runs the subclass's OnUpdate. Each hit
 * lowers health by the item's damage times a coefficient. At zero or below, Die switches the
 * behaviour to the dead state, plays the template's dead sound and drops each reward item at the
 * body.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.Characters.Behaviours.BasicLifeFormBehavior;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.ZoneSystem;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters
{
    // Base of the animals: health and speeds from the template of its AnimalType, a behaviour made of states.
    public abstract class BasicLifeForm : MonoBehaviour, IInitializable, IHitable
    {
        public AnimalType AnimalType;
        public float AutoAimYOffset;

        /// <summary>
        /// Current health: set to _maxHp by Init and by SetMaxHp, lowered by Hit, and may end below
        /// zero.
        /// </summary>
        private float _hp;
        private float _maxHp;
        private bool _initialized;

        public int Id { get; set; }
        public AnimalsSpawnZone Habitat { get; set; }
        public AnimalTemplate Template { get; private set; }
        public GameManager GameManager { get; private set; }
        public PlayerViewController Player { get; protected set; }
        public Transform CachedTransform { get; protected set; }
        public Animator Animator { get; protected set; }
        public List<string> AnimationStates { get; protected set; }
        public NavigationAgent NavigationAgent { get; protected set; }
        public BasicLifeFormBehaviour Behaviour { get; protected set; }
        /// <summary>
        /// Written by the subclass's UpdateSqrDistanceToPlayer each frame. The predator states
        /// compare it against their thresholds.
        /// </summary>
        public float SqrDistanceToPlayer { get; set; }
        public float CurrentWorry { get; set; }

        /// <summary>
        /// True only when a behaviour exists and its current state is a BaseDeadState, so an animal
        /// without a behaviour is never counted as dead.
        /// </summary>
        public bool IsDead
        {
            get { return Behaviour != null && Behaviour.CurrentState is BaseDeadState; }
        }

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            Template = Models.FactoryManager.AnimalTemplatesPool.GetTemplate(AnimalType);
            _maxHp = Template.HealthPoints;
            _hp = _maxHp;
            _initialized = true;
        }

        private void Update()
        {
            // Frames before Init are skipped, so Template and GameManager are set before any frame
            // logic reads them.
            if (!_initialized)
            {
                return;
            }

            // The distance is refreshed first, so both the interaction report and OnUpdate use
            // this frame's value.
            UpdateSqrDistanceToPlayer();
            if (!IsDead)
            {
                Player.WorldInteractionController.UpdateNearAnimal(SqrDistanceToPlayer, this);
            }

            OnUpdate();
        }

        protected abstract void OnUpdate();

        public abstract void UpdateSqrDistanceToPlayer();

        public void PlayAnimation(string animationState)
        {
            // A missing Animator, a missing state list or an unknown name makes this a no-op
            // instead of playing a state the Animator may lack.
            if (Animator != null && AnimationStates != null && AnimationStates.Contains(animationState))
            {
                Animator.Play(animationState);
            }
        }

        // Dead: the template's dead sound and its reward dropped where the body lies.
        public void Die()
        {
            // The state is set first, so IsDead is already true and later hits return at once.
            // Example: 30 health, hit for 12 damage at coefficient 2, drops to 6; a second such
            // hit takes it to -18 and calls Die only once.
            Behaviour.SetState(new BaseDeadState(this));
            if (!string.IsNullOrEmpty(Template.DeadSound))
            {
                GameManager.SoundManager.PlayGameFx(Template.DeadSound);
            }

            foreach (var reward in Template.DeadReward)
            {
                // A reward the factory returns null for is skipped. Each dropped item is created
                // at the body's position, with Vector3.zero as the third argument.
                var itemHolder = Models.FactoryManager.ItemHolderFactory.GetItem(reward.ItemName, reward.Amount);
                if (itemHolder != null)
                {
                    GameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(itemHolder, CachedTransform.position, Vector3.zero);
                }
            }
        }

        public void DestroyObject()
        {
            Destroy(gameObject);
        }

        #region IHitable

        public void Hit(ItemBase item, float damageCoeff)
        {
            if (IsDead)
            {
                return;
            }

            _hp -= item.DamagePoints * damageCoeff;
            if (_hp <= 0)
            {
                Die();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        /// <summary>
        /// Replaces both the maximum and the current health, so it also fully heals. A later Init
        /// resets both to the template value.
        /// </summary>
        public void SetMaxHp(float newHp)
        {
            _maxHp = newHp;
            _hp = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        #endregion
    }
}
