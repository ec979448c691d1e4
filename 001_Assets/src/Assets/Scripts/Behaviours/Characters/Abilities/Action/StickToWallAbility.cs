/*
 * Runs a wall state machine for an airborne character touching a wall. First the character sticks:
 * horizontal velocity is zeroed and the first related ability is disabled. Once it falls faster
 * than 2, it slides, with gravity off, the second related ability disabled and a capped fall
 * speed. While sliding, holding the move axis away from the wall for over 0.1 s pushes the
 * character off after the next physics step. Leaving the wall or touching ground clears both
 * flags, restores gravity and re-enables related abilities, and WallStickStarted fires on each new
 * stick.
 */
using System;
using Assets.Scripts.Controllers.Common;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.Abilities.Action
{
    public class StickToWallAbility : BaseAbility
    {
        /// <summary>
        /// At most one of these two flags is true, and both false means the character is not being
        /// held on a wall.
        /// </summary>
        private bool _onSticked;
        private bool _onSliding;

        //Constants
        private const float _slideDec = 0.15f;
        private const float _slideMaxVelocityAmount = 2f;
        private const float _stickVelocityMultiplier = 0.15f;
        private const float _dropVelocityMultiplier = 1.0f;
        private const float _stickMinVelocity = -2f;
        private const float _dropPressTime = 0.1f;
        private const float _slideMaxSpeed = 4f; //Maximum speed of Garbebex while sliding

        /// <summary>
        /// For the push-off, x is signed by the held input direction, and y is applied upward
        /// unchanged.
        /// </summary>
        public Vector2 SlideCancelledVector = new Vector2(8, 2);

        public event System.Action WallStickStarted;

        protected override void Update()
        {
            if (_baseCharacterBehaviour.CollidableCharacter.IsOnWall && !_baseCharacterBehaviour.CollidableCharacter.IsOnGround)
            {
                if (!_onSticked && !_onSliding)
                {
                    _onSticked = true;
                    this.StartStick();
                    // RelatedAbilities must hold at least two entries, ordered as this code
                    // expects.
                    RelatedAbilities[0].enabled = false; //DoubleJump
                }
                else if (this._onSticked)
                {
                    // Sticking lasts until the vertical velocity drops below -2. Example: -2.5
                    // switches to sliding, while -1.5 stays stuck.
                    if (_baseCharacterBehaviour.GetVerticalVelocity() < _stickMinVelocity)
                    {
                        _onSticked = false;
                        _onSliding = true;
                        this.StartSliding();
                        RelatedAbilities[1].enabled = false; //Move
                    }
                }
                else if (_onSliding)
                {
                    var isDroppingFromWall = false;
                    var horizontalAxisRaw = _playerInput.GetAxisRaw("Move");
                    var movementAxisActiveTime = _playerInput.GetAxisTimeActive("Move");

                    // When facing left, pressing right pushes away from the wall. The axis must be
                    // held for over 0.1 s, so a tap does not drop the character.
                    if (_baseCharacterBehaviour.CurrentHorizontalRotation == HorizontalRotation.Left)
                    {
                        if (horizontalAxisRaw > 0.0f && movementAxisActiveTime > _dropPressTime)
                            isDroppingFromWall = true;
                    }
                    else
                    {
                        if (horizontalAxisRaw < 0.0f && movementAxisActiveTime > _dropPressTime)
                            isDroppingFromWall = true;
                    }

                    if (isDroppingFromWall)
                    {
                        // This runs after the next physics step and rechecks the wall, so nothing
                        // happens if the wall was left meanwhile. The facing is restored to its
                        // previous value before the push.
                        CoroutineController.DoAfterFixedUpdate(() =>
                        {
                            if (_baseCharacterBehaviour.CollidableCharacter.IsOnWall)
                            {
                                _baseCharacterBehaviour.CurrentHorizontalRotation =
                                    _baseCharacterBehaviour.PreviousHorizontalRotation;

                                _baseCharacterBehaviour.ApplyHorizontalVelocity(
                                    Mathf.Sign(horizontalAxisRaw) * SlideCancelledVector.x);

                                _baseCharacterBehaviour.ApplyVerticalVelocity(SlideCancelledVector.y);
                            }
                        });
                    }
                    else OnSliding();
                }
            }
            else if(_onSticked || _onSliding)
            {
                this._onSticked = false;
                this._onSliding = false;
                // Gravity and related abilities come back, and SetRelatedPhysics keeps abilities
                // that are switched off in AbilityStates disabled.
                this.StopStick();
                this.SetRelatedPhysics(true);
            }
        }

        private void StartStick()
        {
            _baseCharacterBehaviour.ApplyHorizontalVelocity(0.0f);
            _baseCharacterBehaviour.IsSliding = false;
            _baseCharacterBehaviour.IsSticking = true;
            FireWallStickStarted();
        }

        private void StartSliding()
        {
            _baseCharacterBehaviour.SetGravity(0f);

            var verticalVelocity = _baseCharacterBehaviour.GetVerticalVelocity();
            // From here gravity is off, so OnSliding alone sets the fall speed. Example: -3
            // becomes -0.45.
            _baseCharacterBehaviour.ApplyVerticalVelocity(verticalVelocity * _stickVelocityMultiplier);
            _baseCharacterBehaviour.IsSticking = false;
            _baseCharacterBehaviour.IsSliding = true;
        }

        private void OnSliding()
        {
            var verticalVelocity = _baseCharacterBehaviour.GetVerticalVelocity();
            // This adds 0.15 in the direction of the vertical facing. Speeds under 2 in magnitude
            // are then snapped to -2, and all speeds are capped at 4. Example: -0.6 becomes -2,
            // and -5 becomes -4.
            verticalVelocity += (int) _baseCharacterBehaviour.CurrentVerticalRotation * _stickVelocityMultiplier;

            if (Mathf.Abs(verticalVelocity) < _slideMaxVelocityAmount)
            {
                verticalVelocity = _stickMinVelocity;
            }

            _baseCharacterBehaviour.CurrentVerticalRotation = VerticalRotation.Down;

            var calculatedVelocity = Mathf.Sign(verticalVelocity) * Mathf.Min(Mathf.Abs(verticalVelocity), _slideMaxSpeed);
            _baseCharacterBehaviour.ApplyVerticalVelocity(calculatedVelocity);
        }

        private void StopStick()
        {
            // This restores the gravity that StartSliding set to zero.
            _baseCharacterBehaviour.ResetGravity();
            _baseCharacterBehaviour.IsSticking = false;
            _baseCharacterBehaviour.IsSliding = false;
        }

        private void FireWallStickStarted()
        {
            if (WallStickStarted != null)
                WallStickStarted();
        }
    }
}
