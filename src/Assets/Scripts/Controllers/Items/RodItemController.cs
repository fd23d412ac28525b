/*
 * Drives a fishing rod: a line is drawn from the rod tip toward the water each frame, and a fish
 * can be caught during a bite window. LateUpdate raycasts down from the tip, and when it finds
 * water while the spawn controller has a NearFish it arms a two-second window. AttackClicked may
 * then catch the fish, dangle it from the line for one second, free it and add a raw fish to the
 * inventory. The rope is a separate GameObject toggled with the controller.
 */
using Assets.Scripts.Controllers.World.Spawn;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class RodItemController : BaseItemController
    {
        /// <summary>
        /// Delay before the next downward raycast after one that found no water.
        /// </summary>
        private float _refreshTimer;
        private Transform _fishingRodEnd;
        private LineRenderer _rope;
        /// <summary>
        /// Remaining bite time; above zero means a fish is on the hook, and it is set to -1 after a
        /// catch.
        /// </summary>
        private float _fishOnTheHookTime;

        public RodItemController() {}

        /// <summary>
        /// Where the line ends; a caught fish is also held here while it dangles.
        /// </summary>
        public Vector3 PrevInWaterPos { get; set; }

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");

            if (_rope == null)
            {
                _fishingRodEnd = HandsController.WeaponPlacer.transform;
                PrevInWaterPos = Vector3.zero;

                PrepareLine();
            }

            _rope.enabled = true;
        }

        protected override void OnItemWasSelected(Controllers.World.Base.ItemHolder itemHolder)
        {
            HandsController.SetAnimation(HandsAnimationType.Idle);
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            HandsController.SetAnimation(HandsAnimationType.Attack);

            var fishSpawnContr = GameManager.LevelManager.FishSpawnController;

            var fish = fishSpawnContr.NearFish;

            // Random.Range with ints excludes 100, so only values 66 to 99 pass, giving 34 catches
            // in 100 tries.
            if (fish != null && _fishOnTheHookTime > 0f && fishSpawnContr.FishSpawnCount > 0 && Random.Range(0, 100) > 65)
            {
                fishSpawnContr.FishSpawnCount--;
                _fishOnTheHookTime = -1;

                // Unity runs the coroutine up to its first yield right away, so it reads NearFish
                // before the next lines clear it.
                StartCoroutine(ReleaseFish(fish));
                fishSpawnContr.NearFish.IsDead = true;
                fishSpawnContr.NearFish = null;
            }
        }

        private System.Collections.IEnumerator ReleaseFish(Controllers.World.Underwater.FishController fish)
        {
            var fishSpawnContr = GameManager.LevelManager.FishSpawnController;

             var fishTransf = fishSpawnContr.NearFish.transform;

            fishTransf.parent = _fishingRodEnd;
            fishTransf.localEulerAngles = new Vector3(-90, 0, 0);

            var timerTemp = 1f;
            while(timerTemp > 0)
            {
                fishTransf.position = PrevInWaterPos;
                timerTemp -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            fish.IsDead = true;
            fish.NeedToBeFree = true;

            fishTransf.parent = null;
            fishTransf.position = Vector3.zero;
            fishTransf.localEulerAngles = new Vector3(0, 0, 0);

            // A catch always gives one "raw_sea_bream" item, whatever fish was caught.
            GameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem(FactoryManager.ItemHolderFactory.GetItem("raw_sea_bream", 1));
        }

        private void PrepareLine()
        {
            var newLine = new GameObject();
            newLine.transform.position = Vector3.zero;
            newLine.AddComponent<LineRenderer>();
            _rope = newLine.GetComponent<LineRenderer>();

            _rope.material = new Material(Shader.Find("Particles/Additive"));
            var color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
            _rope.SetColors(color, color);
            _rope.SetWidth(0.025f, 0.025f);
        }

        private void LateUpdate()
        {
            if (_rope != null && _rope.enabled)
            {
                // On the first frame the line end starts 3 units below the tip instead of at the
                // origin.
                if (PrevInWaterPos == Vector3.zero)
                {
                    PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3f;
                }

                _rope.SetPosition(0, _fishingRodEnd.position);
                _rope.SetPosition(1, PrevInWaterPos);

                // Reset after drawing, so the rope shows the previous frame's end point; a water
                // hit below overrides it.
                PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3f;

                // While the timer is at or below zero, the raycast repeats every frame; a miss or
                // a non-water hit waits 2 seconds.
                if (_refreshTimer <= 0f)
                {
                    var ray = new Ray(_fishingRodEnd.position, Vector3.down);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 3f))
                    {
                        // Water counts only while the player is not underwater.
                        if (hit.collider.GetComponent<Controllers.World.WaterVolumeController>() != null && !Player.PlayerStatsController.IsUnderWater)
                        {
                            PrevInWaterPos = hit.point;

                            // Re-arms the 2-second window whenever a fish is near and the previous
                            // window has run out.
                            if (GameManager.LevelManager.FishSpawnController.NearFish != null && _fishOnTheHookTime <= 0f)
                            {
                                _fishOnTheHookTime = 2f;
                                HandsController.SetAnimation(HandsAnimationType.Custom);
                            }
                            if (_fishOnTheHookTime > 0f)
                            {
                                _fishOnTheHookTime -= Time.deltaTime;
                            }
                        }
                        else
                        {
                            _refreshTimer = 2f;
                        }
                    }
                    else
                    {
                        _refreshTimer = 2f;
                    }
                }
                else
                {
                    _refreshTimer -= Time.deltaTime;
                }
            }
        }

        protected override void OnControllerDisable()
        {
            base.OnControllerDisable();

            _rope.enabled = false;
        }

        /// <summary>
        /// The rope object is not parented to the controller, so it is destroyed here explicitly.
        /// </summary>
        private void OnDestroy()
        {
            if (_rope != null)
            {
                GameObject.Destroy(_rope.gameObject);
            }
        }
    }
}
