using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Behaviours.Characters.Abilities.Action;
using Assets.Scripts.Controllers.Animator.Tent;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Tent
{
    /// <summary>
    /// Class that defines tent item behaviours.
    /// </summary>
    [RequireComponent(typeof(Collider2D))]
    public class TentItem : CollidableObject
    {
        /// <summary>
        /// TentAnimatorController instance of item.
        /// </summary>
        public TentAnimatorController TentAnimatorController;

        /// <summary>
        /// Hold minimum spatter amount in y direction.
        /// </summary>
        public float SpatterMinAmount = 5f;

        /// <summary>
        /// Hold maximum spatter amount in y direction.
        /// </summary>
        public float SpatterMaxAmount = 15f;

        /// <summary>
        /// The amount that added to absolute velocity in y direction value to get spatter amount.
        /// </summary>
        public float SpatterIncrement = 5f;

        /// <summary>
        /// Direction of spatter.
        /// </summary>
        [Tooltip("Is automatically normalized")]
        public Vector2 SpatterDirection = Vector2.up;

        /// <summary>
        /// Relative speed above which the tent plays its deform animation.
        /// </summary>
        private const float _minPlayAnimForce = 10f;

        #region -> CollidableObject
        /// <summary>
        /// Returns instance object type.
        /// </summary>
        /// <value>Object type.</value>
        public override ObjectTypes ObjectType => ObjectTypes.Tent;
        #endregion

        #region -> MonoBehaviours
        /// <summary>
        /// Starts the tent undeformed each time it is enabled, including after pooling.
        /// </summary>
        private void OnEnable()
        {
            // If there is an tent animator assigned in inspector, set its animation to default (undeformed) state
            if (TentAnimatorController)
            {
                TentAnimatorController.PlayAnimation(TentAnimatorController.UndeformedAnimationName, false, 0, false);
            }
        }
        #endregion

        #region -> CollidableObject
        /// <summary>
        /// Handles the tent collision operations.
        /// </summary>
        /// <param name="collision2D"></param>
        public override void OnCollisionEnter2D(Collision2D collision2D)
        {
            // Bounces only happen during gameplay, and only for objects whose collidable type is
            // Character.
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            var collidableObject = collision2D.transform.GetComponent<ICollidable>();

            if (collidableObject == null || collidableObject.ObjectType != ObjectTypes.Character)
            {
                return;
            }

            // If there is an tent animator assigned in inspector, set its animation to deformed then back to default (undeformed)
            if (TentAnimatorController != null)
            {
                // Soft landings bounce the character without playing the deform animation.
                if (collision2D.relativeVelocity.magnitude > _minPlayAnimForce)
                {
                    // Deform plays once, with undeformed queued to play after it.
                    TentAnimatorController.PlayAnimation(TentAnimatorController.DeformedAnimationName, false, 0, false);
                    TentAnimatorController.AddAnimation(TentAnimatorController.UndeformedAnimationName, false, 0, false);
                }
            }

            // Spatter force calculations
            var spatterForce = Mathf.Abs(collision2D.relativeVelocity.y);
            // Example: a landing speed of 7 plus the increment of 5 gives 12, which lies within
            // 5..15. A speed of 20 is capped at 15.
            spatterForce = Mathf.Clamp(spatterForce + SpatterIncrement, SpatterMinAmount, SpatterMaxAmount);

            // Spatter direction calculations
            var spatterDirection = SpatterDirection.normalized;

            // Assumes any Character collidable also has BaseCharacterBehaviour and JumpAbility
            // components.
            var characterBehaviour = collision2D.transform.GetComponent<BaseCharacterBehaviour>();

            // The vertical velocity is cleared first, so the bounce height does not depend on the
            // fall speed beyond the clamp.
            characterBehaviour.ResetVerticalVelocity();
            GarbebexAudioController.Instance.PlayTrampolineEffect();

            characterBehaviour.ApplyVerticalVelocity(spatterForce * spatterDirection.y);

            // Horizontal push is added to the current velocity only when the direction has a
            // meaningful x component.
            if (Mathf.Abs(spatterDirection.x) > 0.01f)
                characterBehaviour.ApplyHorizontalVelocity(
                    characterBehaviour.GetHorizontalVelocity() + spatterForce * spatterDirection.x);

            // Reset jump count.
            var jumpAbility = characterBehaviour.GetComponent<JumpAbility>();

            // A bounce restores two jumps.
            jumpAbility.SetRemainingJumpCount(2);
        }

        /// <summary>
        /// Handles the tent trigger enter operations.
        /// </summary>
        /// <param name="otherCollider2D">Other collider2D.</param>
        public override void OnTriggerEnter2D(Collider2D otherCollider2D)
        {
        }

        /// <summary>
        /// Handles the collidable raycast operations.
        /// </summary>
        public override void RaycastOperations()
        {
        }
        #endregion
    }
}
