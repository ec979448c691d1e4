using Assets.Scripts.Controllers.Game;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.Patrol.CollisionPatrol
{
    /// <summary>
    /// Base AI of obstacle that must be turned when reach some collider.
    /// </summary>
    public abstract class CollisionPatrolAI : BasePatrolAI
    {
        /// <summary>
        /// Initial horizontal rotation.
        /// </summary>
        public HorizontalRotation InitialHorizontalRotation;

        /// <summary>
        /// Current horizontl rotation.
        /// </summary>
        protected HorizontalRotation _currentHorizontalRotation;

        /// <summary>
        /// Current horizontal velocity value.
        /// </summary>
        protected float _currentHorizontalVelocity;

        /// <summary>
        /// Whether if the AI must check collision.
        /// </summary>
        protected bool _checkCollision;

        /// <summary>
        /// Returns transform, which used for check collision.
        /// </summary>
        /// <param name="horizontalRotation">Horizontal rotation.</param>
        /// <returns>Transform.</returns>
        protected abstract Transform GetCheckCollisionTransform(HorizontalRotation horizontalRotation);

        /// <summary>
        /// Return transform, which used for check stuck.
        /// </summary>
        /// <param name="horizontalRotation">Horizontal rotation.</param>
        /// <returns>Transform.</returns>
        protected abstract Transform GetCheckStuckTransform(HorizontalRotation horizontalRotation);

        #region -> PatrolAI
        /// <summary>
        /// Handles the AI movement.
        /// </summary>
        protected abstract void Move();

        /// <summary>
        /// Plays the appropriate animation.
        /// </summary>
        protected abstract void PlayAppropriateAnimation();
        #endregion

        /// <summary>
        /// Layers that the AI checks collision with.
        /// </summary>
        protected readonly LayerMask _collisionDetectLayers = 16784384;

        #region -> MonoBehaviours
        /// <summary>
        /// The patrol resets in Start rather than Awake, so the transform position and PatrolSpeed
        /// are already in place.
        /// </summary>
        protected virtual void Start()
        {
            ResetPatrolAI();
        }

        /// <summary>
        /// Only runs during gameplay. When collision checking is enabled, touching the collision
        /// layers in front of the AI turns it around.
        /// </summary>
        protected override void Update()
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            var checkCollisionTransform = GetCheckCollisionTransform(_currentHorizontalRotation);

            if (_checkCollision && Physics2D.OverlapCircle(
                checkCollisionTransform.position, _radius, _collisionDetectLayers)) Turn();
        }

        /// <summary>
        /// Movement runs on the physics step, and only during gameplay.
        /// </summary>
        protected virtual void FixedUpdate()
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            Move();
        }
        #endregion

        /// <summary>
        /// Resets the patrol AI.
        /// </summary>
        protected override void ResetPatrolAI()
        {
            base.ResetPatrolAI();

            _checkCollision = true;

            _currentHorizontalRotation = InitialHorizontalRotation;
            // The rotation enum value acts as a sign. Example: a value of -1 with speed 2 gives a
            // velocity of -2.
            _currentHorizontalVelocity = (int)_currentHorizontalRotation * PatrolSpeed;

            PlayAppropriateAnimation();
        }

        /// <summary>
        /// Handles the CollisionPatrolAI turning with inverted velocity value.
        /// </summary>
        protected virtual void Turn()
        {
            _checkCollision = true;

            // Negating the enum value flips the direction. This relies on the enum values being
            // opposite signs.
            _currentHorizontalRotation = (HorizontalRotation)((int)_currentHorizontalRotation * -1);
            _currentHorizontalVelocity = (int)_currentHorizontalRotation * PatrolSpeed;

            PlayAppropriateAnimation();
        }

        /// <summary>
        /// Check collision radius of AI.
        /// </summary>
        protected readonly float _radius = .05f;
    }
}
