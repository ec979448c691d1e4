using Assets.Scripts.Controllers.Audio;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.Abilities.Action
{
    /// <summary>
    /// Jumps to the character's jump height; in the air it jumps again while jumps remain and
    /// double jump is unlocked.
    /// </summary>
    public class JumpAbility : BaseAbility
    {
        private int _remainingJumpCount;
        private bool _wasOnGround;

        public bool CanDoubleJump { get; set; } = true;

        public event System.Action JumpStartedEvent;

        protected override void Update()
        {
            var collidableCharacter = _baseCharacterBehaviour.CollidableCharacter;
            var isOnGround = collidableCharacter.IsOnGround && _baseCharacterBehaviour.GetVerticalVelocity() <= .01f;
            if (isOnGround)
            {
                _remainingJumpCount = _baseCharacterBehaviour.CurrentJumpCount;
            }
            else if (_wasOnGround && _remainingJumpCount == _baseCharacterBehaviour.CurrentJumpCount &&
                     _baseCharacterBehaviour.GetVerticalVelocity() <= 0f)
            {
                // Walking off an edge uses up the jump from the ground; a bounce up keeps it.
                _remainingJumpCount--;
            }
            _wasOnGround = isOnGround;

            // On a wall the wall jump takes the button.
            if (!_baseCharacterBehaviour.CanMove || !_playerInput.GetButtonDown("Jump") ||
                collidableCharacter.IsOnWall && !collidableCharacter.IsOnGround)
            {
                return;
            }

            if (isOnGround)
            {
                Jump();
                GarbebexAudioController.Instance.PlayFirstJumpAudio();
            }
            else if (CanDoubleJump && _remainingJumpCount > 0)
            {
                Jump();
                GarbebexAudioController.Instance.PlayDoubleJumpAudio();
                FireJumpStartedEvent();
            }
        }

        private void Jump()
        {
            _remainingJumpCount--;
            _wasOnGround = false;
            var gravity = Mathf.Abs(Physics2D.gravity.y * GetComponent<Rigidbody2D>().gravityScale);
            _baseCharacterBehaviour.ApplyVerticalVelocity(Mathf.Sqrt(2f * gravity * _baseCharacterBehaviour.CurrentJumpHeight));
        }

        public void SetRemainingJumpCount(int remainingJumpCount)
        {
            _remainingJumpCount = remainingJumpCount;
        }

        private void FireJumpStartedEvent()
        {
            if (JumpStartedEvent != null)
                JumpStartedEvent();
        }
    }
}
