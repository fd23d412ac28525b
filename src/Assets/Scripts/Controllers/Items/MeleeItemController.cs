/*
 * Handles hand-held melee items and tools. Selecting one spawns its in-hand prefab at the weapon
 * placer. Attacking starts a MeleeAttack player action whose OnAttackTime callback resolves the
 * hit, so damage lands when the action signals, not on the click. The hit is a ray of
 * MELEE_ATTACK_DISTANCE from the screen centre; a found IHitable is damaged with the item and may
 * report its HP. Tools play a sound chosen by the struck material, and torches never attack.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.CollisionControllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.SpecialItems;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary> Logic of melee item </summary>
    public class MeleeItemController : BaseItemController
    {
        /// <summary>
        /// Reach of the melee ray, in world units.
        /// </summary>
        private const float MELEE_ATTACK_DISTANCE = 3f;

        public MeleeItemController() {}

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            var meleeItemModel = itemHolder.Item as ItemHandy;
            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(meleeItemModel.InHandPrefab, 
                HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            // Torches are held like melee items, but clicking with one does nothing.
            if (SelectedItem.Item is ItemTorch)
            {
                return;
            }

            HandsController.SetAnimation(HandsAnimationType.Attack);
            // Each click replaces the current player action with a new one, and the handler is
            // attached after Init.
            Player.CurrentPlayerAction = new MeleeAttack();
            Player.CurrentPlayerAction.Init();
            Player.CurrentPlayerAction.OnAttackTime += OnMeleeAttack;
        }

        private void OnMeleeAttack()
        {
            // Items with no damage points swing without hitting anything or playing a sound.
            if (SelectedItem != null && SelectedItem.Item.DamagePoints > 0f)
            {
                Ray ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

                RaycastHit hit;
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, MELEE_ATTACK_DISTANCE))
                {
                    if (hit.collider != null)
                    {
                        var hittedObj = hit.collider.gameObject;

                        // Target lookup: IHitable on the hit object, else the one its
                        // HitableReference points to.
                        var damageObj = hittedObj.GetComponent<IHitable>();
                        if (damageObj == null)
                        {
                            var hitableReference = hittedObj.GetComponent<HitableReference>();
                            if (hitableReference != null)
                            {
                                damageObj = hitableReference.HitableObject.GetComponent<IHitable>();
                            }
                        }

                        if (damageObj != null)
                        {
                            // The material is read before Hit is applied, so the sound matches the
                            // struck surface.
                            MaterialType mat = damageObj.GetMaterialType();
                            PlayHitSound(mat);

                            damageObj.Hit(SelectedItem.Item, 1.0f);

                            if (damageObj != null && damageObj.NeedShowDamage())
                            {
                                // Shows HP after the hit, for example "40/100".
                                var statusText = damageObj.GetHp() + "/" + damageObj.GetMaxHp();
                                Player.PlayerUiController.ShowLogText(statusText);
                            }
                        }
                        else
                        {
                            // Hits on objects that cannot be damaged play the air sound, the same
                            // as misses.
                            PlayHitSound(MaterialType.None);
                        }
                    }
                }
                else
                {
                    PlayHitSound(MaterialType.None);
                }
            }
        }

        private void PlayHitSound(MaterialType matType)
        {
            // Only ItemTool items have hit sounds; other melee items are silent.
            var toolItemModel = SelectedItem.Item as ItemTool;

            if (toolItemModel != null)
            {
                if (matType == MaterialType.Wood)
                {
                    GameManager.SoundManager.PlayGameFx(toolItemModel.AttackWoodSound);
                }

                if (matType == MaterialType.Stone)
                {
                    GameManager.SoundManager.PlayGameFx(toolItemModel.AttackStoneSound);
                }

                if (matType == MaterialType.Meat)
                {
                    GameManager.SoundManager.PlayGameFx(toolItemModel.AttackBodySound);
                }

                // Materials other than these four play nothing.
                if (matType == MaterialType.None)
                {
                    GameManager.SoundManager.PlayGameFx(toolItemModel.AttackAirSound);
                }
            }
        }

        /// <param name="deltaTime">Time since last tick</param>
        public override void ManualUpdate(float deltaTime)
        {
            base.ManualUpdate(deltaTime);
        }
    }
}
