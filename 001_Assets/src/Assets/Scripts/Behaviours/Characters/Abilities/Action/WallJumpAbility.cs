/*
 * Launches the character off a wall when Jump is pressed while touching a wall in the air, at most
 * once per wall contact. The launch speed depends on whether the held input points the way the
 * character currently faces. The character then turns to its previous facing and is pushed that
 * way. The jump also lowers MoveAbility's air braking and friction through an AirDebuff, which
 * MoveAbility clears on landing. Related abilities stay disabled until the wall is left and a
 * physics step has passed.
 */
using System;
using System.Linq;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Common;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.Abilities.Action
{
    public class WallJumpAbility : BaseAbility
    {
        /// <summary>
        /// This blocks a second jump while the character stays on the wall, and is cleared after
        /// the next physics step once the wall is left.
        /// </summary>
        private bool _onWallJumped;

        private float _lastWallJumpedTime;

        private const float _wallJumpTowardsHorizontalVelocity = 9f;
        private const float _wallJumpTowardsVerticalVelocity = 8f;

        private const float _wallJumpAwayHorizontalVelocity = 7f;
        private const float _wallJumpAwayVerticalVelocity = 8f;

        /// <summary>
        /// These replace MoveAbility's air values of 2 and 0.12. AirAcc is left unset, so its
        /// normal value is kept.
        /// </summary>
        private const float AirFrcDebuff = 0.03f;
        private const float AirDecDebuff = 0.35f;

        public delegate void WallJumpedEvent();

        public event WallJumpedEvent WallJumpEvent;

        protected override void Update()
        {
            if (_baseCharacterBehaviour.CollidableCharacter.IsOnWall && !_baseCharacterBehaviour.CollidableCharacter.IsOnGround)
            {
                if (_playerInput.GetButtonDown("Jump") && !_onWallJumped)
                {
                    _lastWallJumpedTime = Time.time;

                    _onWallJumped = true;

                    StartWallJump();

                    SetRelatedPhysics(false);
                }
            }
            else if (_onWallJumped)
            {
                CoroutineController.DoAfterFixedUpdate(() =>
                {
                    _onWallJumped = false;

                    SetRelatedPhysics(true);
                });
            }
        }

        private void StartWallJump()
        {
            GarbebexAudioController.Instance.PlayWallJumpAudio();

            float horizontalVelocity, verticalVelocity;

            var horizontalAxisRaw = _playerInput.GetAxisRaw("Move");

            // Input that points the way the character faces gives a horizontal speed of 9, and any
            // other input, including none, gives 7. The vertical speed is 8 in both cases.
            if (_baseCharacterBehaviour.CurrentHorizontalRotation == HorizontalRotation.Left)
            {
                if (horizontalAxisRaw < 0f)
                {
                    horizontalVelocity = _wallJumpTowardsHorizontalVelocity;
                    verticalVelocity = _wallJumpTowardsVerticalVelocity;
                }
                else
                {
                    horizontalVelocity = _wallJumpAwayHorizontalVelocity;
                    verticalVelocity = _wallJumpAwayVerticalVelocity;
                }
            }
            else
            {
                if (horizontalAxisRaw > 0f)
                {
                    horizontalVelocity = _wallJumpTowardsHorizontalVelocity;
                    verticalVelocity = _wallJumpTowardsVerticalVelocity;
                }
                else
                {
                    horizontalVelocity = _wallJumpAwayHorizontalVelocity;
                    verticalVelocity = _wallJumpAwayVerticalVelocity;
                }
            }

            // The push goes the way of the restored facing. Example: a speed of 7 toward a facing
            // stored as -1 gives -7.
            _baseCharacterBehaviour.CurrentHorizontalRotation = _baseCharacterBehaviour.PreviousHorizontalRotation;
            _baseCharacterBehaviour.ApplyHorizontalVelocity(
                (int) _baseCharacterBehaviour.CurrentHorizontalRotation * horizontalVelocity);
            _baseCharacterBehaviour.ApplyVerticalVelocity(verticalVelocity);

            //Apply moveability losing
            var moveAbility = RelatedAbilities.OfType<MoveAbility>().FirstOrDefault();
            // Unity's object test skips a missing MoveAbility, and an existing debuff is kept
            // rather than replaced.
            if(moveAbility && moveAbility.AirDebuff == null)
                moveAbility.AirDebuff = new MovementBuff {AirDec = AirDecDebuff, AirFrc = AirFrcDebuff};

            FireWallJumpEvent();
        }

        private void FireWallJumpEvent()
        {
            if (WallJumpEvent != null)
                WallJumpEvent();
        }
    }
}
