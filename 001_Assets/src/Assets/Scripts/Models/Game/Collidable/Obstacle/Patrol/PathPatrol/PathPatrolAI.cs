using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Controllers.Game;
using GarbebexDll.Obstacle;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.Patrol.PathPatrol
{
    /// <summary>
    /// Base AI of obstacle that must chase target.
    /// </summary>
    public abstract class PathPatrolAI : BasePatrolAI, IRangeObstacle, ICooldownObstacle
    {
        /// <summary>
        /// Transform instance of detect range gameobject.
        /// </summary>
        public Transform DetectTransform;

        /// <summary>
        /// Current target character behaviour instance.
        /// </summary>
        protected BaseCharacterBehaviour _currentTargetCharacterBehaviour;

        /// <summary>
        /// Target position of AI.
        /// </summary>
        protected Vector2 _targetPos;

        /// <summary>
        /// Raycast hit2d instance.
        /// </summary>
        protected RaycastHit2D _raycastHit2D;

        /// <summary>
        /// Current horizontal velocity.
        /// </summary>
        protected float _currentHorizontalVelocity;

        /// <summary>
        /// Initial speed of AI.
        /// </summary>
        protected float _initialSpeed;

        /// <summary>
        /// Last idle time.
        /// </summary>
        protected float _lastWaitTime;

        /// <summary>
        /// Last fall back time.
        /// </summary>
        protected float _lastFallBackTime;

        /// <summary>
        /// Last attack time.
        /// </summary>
        protected float _lastAttackTime;

        /// <summary>
        /// Whether if the AI is on chasing.
        /// </summary>
        protected bool _onChasing;

        /// <summary>
        ///  Whether if the AI is on waiting to attack.
        /// </summary>
        protected bool _onWaiting;

        /// <summary>
        /// Whether if the AI is on falling back to initial position.
        /// </summary>
        protected bool _onFallBack;

        /// <summary>
        /// Whether if the AI is on attacking.
        /// </summary>
        protected bool _onAttacking;

        /// <summary>
        /// Fix wait time seconds.
        /// </summary>
        protected const float _waitTime = .5f;

        /// <summary>
        /// Attack speed multiplier value.
        /// </summary>
        protected const float _attackSpeedMultiplier = 1.2f;

        /// <summary>
        /// Offset value for start to attack.
        /// </summary>
        protected const float _startAttackOffset = .2f;

        /// <summary>
        /// Offset value for return  target.
        /// </summary>
        protected const float _returnTargetOffset = .2f;

        #region -> PatrolAI
        /// <summary>
        /// Handles the AI movement.
        /// </summary>
        protected abstract void Move();

        /// <summary>
        /// Plays the appropriate animation.
        /// </summary>
        protected abstract void PlayAppropriateAnimation();

        /// <summary>
        /// Handles the AI attack.
        /// </summary>
        protected abstract void Attack();
        #endregion

        /// <summary>
        /// Detect layers of AI.
        /// </summary>
        protected readonly LayerMask _detectLayers = 1079808;

        /// <summary>
        /// Collision layers of AI.
        /// </summary>
        protected readonly LayerMask _collisionLayers = 1079296;

        #region -> RangeObstacle
        /// <summary>
        /// Range value.
        /// </summary>
        /// <value>Range.</value>
        public int Range { get; set; }
        #endregion

        #region -> CooldownObstacle
        /// <summary>
        /// Cooldown value of AI.
        /// </summary>
        /// <value>Cooldown.</value>
        public int Cooldown { get; set; }
        #endregion

        #region -> MonoBehaviours
        /// <summary>
        /// Resets in Start so that PatrolSpeed is already set when it is stored as the initial
        /// speed.
        /// </summary>
        protected virtual void Start()
        {
            ResetPatrolAI();
        }

        /// <summary>
        /// Detection only runs during gameplay. Subclasses add their own state logic after calling
        /// this.
        /// </summary>
        protected override void Update()
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            RaycastOperations();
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

        private void OnDrawGizmos()
        {
        }
        #endregion

        #region -> PatrolAI
        /// <summary>
        /// Resets the patrol AI. AI will return initial state.
        /// </summary>
        protected override void ResetPatrolAI()
        {
            base.ResetPatrolAI();

            _currentTargetCharacterBehaviour = null;

            _onChasing = false;
            _onWaiting = false;
            _onFallBack = false;
            _onAttacking = false;

            // Saves the inspector speed. Chasing multiplies PatrolSpeed, and it is restored from
            // this value after the fall back.
            _initialSpeed = PatrolSpeed;

            PlayAppropriateAnimation();
        }

        /// <summary>
        /// Handles the PathPatrolAI turning with inverted velocity value.
        /// </summary>
        protected virtual void Turn()
        {
            PlayAppropriateAnimation();
        }
        #endregion

        /// <summary>
        /// Returns instance rotation, which looks at specific transform.
        /// </summary>
        /// <param name="targetTransform">Target transform.</param>
        /// <returns>Instance rotation.</returns>
        protected Quaternion GetRotation(Transform targetTransform)
        {
            // Returns a z-axis rotation that points the AI's x axis toward the target. When the
            // target is at the same position, direction stays zero and the angle is 0.
            var direction = (Vector2)targetTransform.position - (Vector2)transform.position;

            direction.Normalize();

            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            return Quaternion.Euler(0f, 0f, angle);
        }

        /// <summary>
        /// Returns closest attack position.
        /// </summary>
        /// <returns>Closest attack position.</returns>
        protected Vector2 GetClosestAttackPos()
        {
            var currentPos = (Vector2)transform.position;

            // Without a target, the AI's current position is returned, so the chase does not move
            // it.
            return !_currentTargetCharacterBehaviour
                ? currentPos
                : (Vector2)_currentTargetCharacterBehaviour.transform.position;
        }
    }
}
