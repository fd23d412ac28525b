/*
 * Moves and turns the player each frame from input stored by OnPlayerMove, OnRotation,
 * OnPlayerJump and SetRunMode. ManualUpdate first updates jump velocity and step sounds. Without a
 * car, it builds a move vector for land or water, applies rotation and moves the
 * CharacterController; with a car, it only keeps the sky camera aligned. Auto-aim at a nearby
 * animal overrides the view direction for both looking and moving. Rotation builds up in RotationX
 * and RotationY, and the one-frame Jump flag is cleared at the end of each update.
 */
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerMovementController : MonoBehaviour
    {
        public CharacterController CharacterController { get; private set; }

        /// <summary>
        /// Upper ends of the input-strength curves for turning and moving; FullRotationValue scales
        /// rotation input to degrees, and BackMoveCoefficient both slows backward steps and sets
        /// the input threshold for step sounds.
        /// </summary>
        private const float RotationSpeedMultiplier = 7f;
        private const float MoveSpeedMultiplier = 10f;
        private const float FullRotationValue = 60f;
        private const float BackMoveCoefficient = 0.1f;

        /// <summary>
        /// Clamp range in degrees for vertical look when not auto-aiming.
        /// </summary>
        private const int MinimumY = -50;
        private const int MaximumY = 50;
        private Transform _cachedTransform;

        private PlayerViewController _playerViewController;
        private GameObject _skyCamera;

        public Transform CameraPivot;

        public bool Locked { get; set; }
        public bool RotationLocked { get; set; }

        public bool RunMode { get; set; }
        public bool Jump { get; set; }
        public bool UnderWaterMode { get; set; }
        public bool InWaterMode { get; set; }

        public PlayerRespawnController RespawnController { get; private set; }

        [HideInInspector]
        public float RotationX;
        [HideInInspector]
        public float RotationY;

        private float _stepSoundTime;

        /// <summary>
        /// Yaw at initialisation; RotationX is applied as an offset from it.
        /// </summary>
        private float _originalRotation;

        private Vector3 _moveInputVector = new Vector3(0, 0, 0);
        private Vector3 _moveDirectionPlayer = new Vector3(0, 0, 0);

        /// <summary>
        /// Unit vector from the camera pivot to the auto-aim target, or zero without one;
        /// SetCurrentRotation sets it after movement has run, so movement uses the previous frame's
        /// value.
        /// </summary>
        private Vector3 _manualViewVector;

        /// <summary>
        /// Vertical velocity added to the move vector: set by a jump, reduced by gravity while
        /// airborne and zeroed on landing.
        /// </summary>
        private float _jumpVelocity = 0f;
        private Vector3 _playerPosChange;
        private Vector3 _playerPosPrev;

        public float Speed { get; set; }
        private Vector3 _rotationValue;
        public float SensivityMult { get; set; }

        public void Initialize(GameManager gameManager)
        {
            Speed = 4f;
            // With SensivityMult at 0, MoveCharacter produces no walking motion until it is
            // raised.
            SensivityMult = 0f;
            RespawnController = new PlayerRespawnController();
            RespawnController.Initialize(gameManager);
            CharacterController = GetComponent<CharacterController>();
            _playerViewController = GetComponent<PlayerViewController>();
            _cachedTransform = transform;
            _originalRotation = _cachedTransform.rotation.eulerAngles.y;
            ResetPrevPosition();
        }

        public void ManualUpdate(float deltaTime)
        {
            UpdateVelocityJump();
            if (!Locked)
            {
                PlayMoveSounds();
            }

            // While a car is driven, walking and looking are suspended and only the sky camera
            // follows.
            if (_playerViewController.WorldInteractionController.CarController == null)
            {
                if (InWaterMode)
                {
                    MoveCharacterInWater();
                }
                else
                {
                    MoveCharacter();
                }

                if (!Locked)
                {
                    if (!RotationLocked)
                    {
                        SetCurrentRotation();
                    }

                    ApplyMoveVector();
                }
            }
            else
            {
                RotateSkyCamera();
                
            }

            // Jump lasts one frame, so on the next grounded frame UpdateVelocityJump can treat the
            // leftover velocity as a landing.
            Jump = false;
        }

        private void UpdateVelocityJump()
        {
            if (CharacterController.isGrounded)
            {
                // On landing (grounded, not the jump frame, velocity nonzero), a downward speed
                // beyond gravity's y causes damage in proportion: with gravity -9.81 and velocity
                // -19.62 the damage is 2 × 30 = 60. Every landing then zeroes the velocity.
                if (!Jump && Mathf.Abs(_jumpVelocity) > 0)
                {
                    if (_jumpVelocity < UnityEngine.Physics.gravity.y)
                    {
                        _playerViewController.MakeDamage(_jumpVelocity / UnityEngine.Physics.gravity.y * 30f);
                    }
                    _jumpVelocity = 0;
                }
                ResetPrevPosition();
            }
            else
            if (!InWaterMode && !Locked)
            {
                // While airborne, gravity accumulates into the velocity each frame and the
                // position change since the last reset is summed.
                _jumpVelocity += UnityEngine.Physics.gravity.y * Time.smoothDeltaTime;
                _playerPosChange += _playerViewController.CachedTransform.position - _playerPosPrev;
                _playerPosPrev = _playerViewController.CachedTransform.position;                
            }
        }

        private void MoveCharacter()
        {
            // Run mode forces full forward input; SetRunMode clears it when running stops.
            if (RunMode)
            {
                _moveInputVector.z = 1f;
            }

            var multipliers = GetMultipliers(_moveInputVector);
            
            // Each axis is input times a speed curve: input 0.5 gives 0.5 × Lerp(1, 10, 0.5) =
            // 2.75 before the sensitivity factor; negative input keeps its sign because the curve
            // uses the absolute value.
            var moveSpeedHorizontal = _moveInputVector.x*Mathf.Lerp(1, MoveSpeedMultiplier, multipliers.x);
            var moveSpeedVertical = _moveInputVector.z*Mathf.Lerp(1, MoveSpeedMultiplier, multipliers.y);

            moveSpeedHorizontal *= SensivityMult;
            moveSpeedVertical *= SensivityMult;

            // Backward motion is cut to a tenth of its speed.
            if (moveSpeedVertical < 0)
            {
                moveSpeedVertical *= BackMoveCoefficient;
            }

            moveSpeedHorizontal = GameHelper.ConstrainToPlusMinusOne(moveSpeedHorizontal);
            moveSpeedVertical = GameHelper.ConstrainToPlusMinusOne(moveSpeedVertical);
            
            // Without an auto-aim target the input is turned into world space by the player's
            // facing; with one, only forward input moves along the aim vector, so sideways input
            // is ignored.
            if (!_playerViewController.WorldInteractionController.AutoAimMode || 
                _playerViewController.WorldInteractionController.NearAnimal == null)
            {
                _moveDirectionPlayer = _playerViewController.CachedTransform.TransformDirection(
                    new Vector3(moveSpeedHorizontal, 0, moveSpeedVertical));
            }
            else
            {
                _moveDirectionPlayer = _manualViewVector*moveSpeedVertical;
            }


            // The flat vector is doubled for running and scaled by Speed before gravity and jump
            // velocity are added, so those two are not scaled.
            _moveDirectionPlayer.y = 0;

            if (RunMode)
            {
                _moveDirectionPlayer = _moveDirectionPlayer * 2;
            }

            _moveDirectionPlayer = _moveDirectionPlayer * Speed;
            _moveDirectionPlayer += UnityEngine.Physics.gravity;
            _moveDirectionPlayer.y += _jumpVelocity;
        }

        private void MoveCharacterInWater()
        {
            // Only forward input swims; backward input becomes 0 and stops movement.
            var yCoef = _moveInputVector.z;
            if (yCoef < 0)
            {
                yCoef = 0;
            }
            if (!_playerViewController.WorldInteractionController.AutoAimMode ||
               _playerViewController.WorldInteractionController.NearAnimal == null)
            {
                _moveDirectionPlayer = CameraPivot.transform.forward.normalized;
            }
            else
            {
                _moveDirectionPlayer = _manualViewVector;
            }
            
            // At the surface, a view only slightly downward (y above -0.2) is flattened and the
            // vector renormalised so the player stays level; underwater the full 3D direction is
            // kept and jump velocity is zeroed.
            if (!UnderWaterMode)
            {
                if (_moveDirectionPlayer.y > -0.2f)
                {
                    _moveDirectionPlayer.y = 0;
                }
                _moveDirectionPlayer.Normalize();
            }
            else
            {
                _jumpVelocity = 0;
            }
            
            // Swimming runs at half of Speed, scaled by forward input.
            _moveDirectionPlayer = _moveDirectionPlayer*Speed * 0.5f * yCoef;
        }

        private void ApplyMoveVector()
        {
            // Velocity is scaled by smoothed frame time; the distance is added to the walked
            // rating, and the vector is cleared so each frame builds a fresh one.
            var realMoveVector = _moveDirectionPlayer*Time.smoothDeltaTime;
            CharacterController.Move(realMoveVector);
            _playerViewController.PlayerStatsController.Ratings.PlayerWalked += realMoveVector.magnitude;
            _moveDirectionPlayer = Vector3.zero;
        }

        private void SetCurrentRotation()
        {
            var multipliers = GetMultipliers(_rotationValue);
            // Rotation input is shaped like movement input, with (1 + SensivityMult) as a further
            // factor: input 0.2 at zero sensitivity adds 0.2 × 60 × Lerp(1, 7, 0.2) = 26.4
            // degrees.
            RotationX += _rotationValue.x*FullRotationValue*
                         Mathf.Lerp(1, RotationSpeedMultiplier, multipliers.x)*(1 + SensivityMult);

            RotationY += _rotationValue.z*FullRotationValue*
                         Mathf.Lerp(1, RotationSpeedMultiplier, multipliers.y)*(1 + SensivityMult);

            // Rotation input is used once per update, so it must be sent again each frame.
            _rotationValue = Vector3.zero;
            _manualViewVector = Vector3.zero;

            // With an auto-aim target, the camera pivot looks straight at the animal, raised by
            // its aim offset; the stored angles are then neither clamped nor applied.
            if (_playerViewController.WorldInteractionController.AutoAimMode &&
                _playerViewController.WorldInteractionController.NearAnimal != null)
            {
                var animalPosition = _playerViewController.WorldInteractionController.NearAnimal.CachedTransform.position;
                animalPosition.y += _playerViewController.WorldInteractionController.NearAnimal.AutoAimYOffset;
                _manualViewVector = animalPosition - CameraPivot.transform.position;
                _manualViewVector = Vector3.Normalize(_manualViewVector);
                CameraPivot.forward = _manualViewVector;
            }
            else
            {
                // Both rotations ease 80% of the way toward their target each frame instead of
                // snapping.
                RotationY = Mathf.Clamp(RotationY, MinimumY, MaximumY);

                //Rotate around globalY
                transform.rotation = Quaternion.Slerp(transform.rotation,
                    Quaternion.Euler(0, _originalRotation + RotationX, 0), 0.8f);

                //Negative rotate around localX
                CameraPivot.localRotation = Quaternion.Slerp(CameraPivot.localRotation,
                    Quaternion.Euler(CameraPivot.localRotation.x - RotationY,
                    0, 0), 0.8f);                
            }

            RotateSkyCamera();
        }

        private void PlayMoveSounds()
        {
            // Sounds play only while moving forward above the threshold. The timer counts down by
            // frame time; at zero it plays a random swim or ground-step clip and restarts at 3 /
            // Speed seconds, e.g. 0.75 s at Speed 4. Underwater no sound plays and the wait is
            // Speed seconds.
            if (_moveInputVector.z > BackMoveCoefficient && Speed > BackMoveCoefficient)
            {
                if (_stepSoundTime <= 0f)
                {
                    if (UnderWaterMode)
                    {
                        _stepSoundTime = Speed;
                    }
                    else
                    {
                        if (InWaterMode)
                        {
                            _playerViewController.GameManager.SoundManager.PlayGameFxForced("swim_" + Random.Range(1, 4));
                            _stepSoundTime = 3f / Speed;
                        }
                        else
                        {
                            if (CharacterController.isGrounded)
                            {
                                _playerViewController.GameManager.SoundManager.PlayGameFxForced("ground_step_" + Random.Range(0, 3));
                            }
                            _stepSoundTime = 3f / Speed;
                        }
                    }
                }
                else
                {
                    _stepSoundTime -= Time.deltaTime;
                }
            }
        }

        private void RotateSkyCamera()
        {
            // The sky camera is fetched lazily: the first call only stores it, and later calls
            // copy the pivot rotation.
            if (_skyCamera != null)
            {
                _skyCamera.transform.rotation = CameraPivot.transform.rotation;
            }
            else
            {
                _skyCamera = _playerViewController.GameManager.LevelManager.WorldController.SkyTimeChangeController.SkyboxCamera;
            }
        }        

        /// <summary>
        /// Returns the absolute x and z input, each capped at 1, for use as lerp factors in the
        /// speed curves.
        /// </summary>
        private Vector2 GetMultipliers(Vector3 fingerInputOriginal)
        {
            Vector2 res = new Vector2(Mathf.Abs(fingerInputOriginal.x), Mathf.Abs(fingerInputOriginal.z));
            if (res.x > 1)
            {
                res.x = 1;
            }
            if (res.y > 1)
            {
                res.y = 1;
            }
            return res;
        }

        /// <summary>
        /// Called at initialisation, on every grounded frame and after loading, so position-change
        /// tracking restarts from the current position.
        /// </summary>
        public void ResetPrevPosition()
        {
            _playerPosChange = Vector3.zero;
            _playerPosPrev = _playerViewController.CachedTransform.position;
        }

        public void OnPlayerJump(float jumpSpeed)
        {
            Jump = true;
            _jumpVelocity = jumpSpeed;
        }

        public void OnPlayerMove(Vector2 direction)
        {
            _moveInputVector.x = direction.x;
            _moveInputVector.z = direction.y;
        }

        public void SetRunMode(bool runModeState)
        {
            // Leaving run mode clears the forced forward input; otherwise the player would keep
            // walking forward.
            if (RunMode && !runModeState)
            {
                _moveInputVector.z = 0f;
            }
            RunMode = runModeState;
        }

        /// <summary>
        /// Stores one frame's rotation input; y of the input becomes pitch.
        /// </summary>
        public void OnRotation(Vector2 value)
        {
            _rotationValue.x = value.x;
            _rotationValue.z = value.y;
        }
    }
}
