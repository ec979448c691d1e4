/*
 * Starts a loop roll once per visit to loop-roll ground. The first frame the character stands on
 * such ground with any horizontal body velocity, it sets a latch, reports the Roll move status and
 * raises LoopRollStarted.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.Abilities.Action
{
    /// <summary>
    /// Rolls the character through a loop: moving onto loop-roll ground starts the roll.
    /// </summary>
    public class LoopRollAbility : BaseAbility
    {
        /// <summary>
        /// Keeps the roll from restarting every frame, and clears only after the character leaves
        /// loop-roll ground.
        /// </summary>
        private bool _onRolling;

        public event System.Action LoopRollStarted;

        protected override void Update()
        {
            var isOnLoopRollGround = _baseCharacterBehaviour.CollidableCharacter.IsOnLoopRollGround;
            // A character resting on the ground does not roll. Epsilon lets any nonzero speed in
            // either direction start one.
            if (isOnLoopRollGround && !_onRolling && Mathf.Abs(_baseCharacterBehaviour.GetHorizontalVelocityFromRigidbody()) > Mathf.Epsilon)
            {
                _onRolling = true;
                _baseCharacterBehaviour.FireMoveStatusChanged(MoveStatus.Roll);
                FireLoopRollStarted();
            }
            else if (!isOnLoopRollGround && _onRolling)
            {
                _onRolling = false;
            }
        }

        private void FireLoopRollStarted()
        {
            if (LoopRollStarted != null)
                LoopRollStarted();
        }
    }
}
