using System.Collections;
using Assets.Scripts.Controllers.Animator.AI.Rat;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Common;
using Assets.Scripts.Models.Game.Collidable.Obstacle.Patrol.CollisionPatrol;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Rat
{
    /// <summary>
    /// Movement is velocity based, so Awake reads the Rigidbody2D that this attribute guarantees.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class RatObstacleItem : CollisionPatrolAI
    {
        /// <summary>
        /// Animator controller element of rat obstacle.
        /// </summary>
        public RatAnimatorController RatAnimatorController;

        /// <summary>
        /// Transform element that will check collision.
        /// </summary>
        public Transform FrontTransform;

        /// <summary>
        /// Transform element that will check stuck.
        /// </summary>
        public Transform BackTransform;

        /// <summary>
        /// Percentage value for calculate chance to wait.
        /// </summary>
        [Range(0, 100)]
        public int WaitChancePercentage = 15;

        /// <summary>
        /// Minimum time value between waits.
        /// </summary>
        public float MinWaitTime = 1f;

        /// <summary>
        /// Maximum time value between waits.
        /// </summary>
        public float MaxWaitTime = 2f;

        /// <summary>
        /// Check value for calculate chance to wait.
        /// </summary>
        public float WaitCheckFrequency = 4f;

        private Rigidbody2D _rigidbody2D;
        private Coroutine _waitCoroutine;
        private AudioSource _mouseAudioSource;
        private bool _isWaiting;

        /// <summary>
        /// Converts the 0–100 inspector percentage into a 0–1 probability. For example, 15 becomes
        /// 0.15.
        /// </summary>
        private const float _chancePercentageMultiplier = 0.01f;

        #region -> MonoBehaviours
        /// <summary>
        /// Sets the rat identity and caches its components. _isWaiting starts false so the rat
        /// begins by walking.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            ObstacleId = (int)ObstacleTypes.Rat;
            ObstacleType = ObstacleTypes.Rat;
            Name = "Rat";
            Description = "This is Rat";

            // The AudioSource is not required by an attribute and may be null if none is attached.
            _mouseAudioSource = GetComponent<AudioSource>();
            _rigidbody2D = GetComponent<Rigidbody2D>();
            _isWaiting = false;
        }

        /// <summary>
        /// The wait loop runs on the shared coroutine controller. Its handle is kept so OnDisable
        /// can stop it.
        /// </summary>
        private void OnEnable() => _waitCoroutine = CoroutineController.StartChildCoroutine(WaitLoop());

        private void OnDisable()
        {
            // A pause cut short by the stop ends here, so the rat walks again once enabled.
            _isWaiting = false;

            // Clearing the handle prevents a stop on a stale handle if the rat is disabled twice.
            if (_waitCoroutine != null)
            {
                CoroutineController.StopChildCoroutine(_waitCoroutine);

                _waitCoroutine = null;
            }
        }

        private void OnDrawGizmos()
        {
            // Front sphere
            Gizmos.DrawWireSphere(FrontTransform.position, _radius);

            // Back sphere
            Gizmos.DrawWireSphere(BackTransform.position, _radius);
        }
        #endregion

        #region -> PatrolAI
        /// <summary>
        /// Returns transform which  used for check collision.
        /// </summary>
        /// <returns>Transform.</returns>
        /// <param name="horizontalRotation">Input.</param>
        protected override Transform GetCheckCollisionTransform(HorizontalRotation horizontalRotation) => FrontTransform;

        /// <summary>
        /// Returns transform which used for check stuck.
        /// </summary>
        /// <returns>Transform.</returns>
        /// <param name="horizontalRotation">Input.</param>
        protected override Transform GetCheckStuckTransform(HorizontalRotation horizontalRotation) => BackTransform;

        /// <summary>
        /// Handles the rat obstacle movement.
        /// </summary>
        protected override void Move()
        {
            // While waiting, all velocity is zeroed, including vertical velocity, so the rat does
            // not fall during a pause.
            if (_isWaiting)
            {
                _rigidbody2D.velocity = Vector2.zero;

                return;
            }

            // Vertical velocity is preserved so gravity still applies while walking.
            var y = _rigidbody2D.velocity.y;

            _rigidbody2D.velocity = new Vector2(_currentHorizontalVelocity, y);

            // The effect is requested on every physics step while the rat moves.
            GarbebexAudioController.Instance.PlayMouseEffect(_mouseAudioSource);
        }

        /// <summary>
        /// Handles the rat obstacle turn.
        /// </summary>
        protected override void Turn()
        {
            // Collision checks are disabled and horizontal speed is zeroed before base.Turn. The
            // base call then re-enables checks and sets the reversed velocity.
            _checkCollision = false;

            _currentHorizontalVelocity = 0f;

            base.Turn();
        }

        /// <summary>
        /// Plays appropriate animation.
        /// </summary>
        protected override void PlayAppropriateAnimation()
        {
            var childTransform = RatAnimatorController.transform;

            // Faces the animator child by yawing it 180 degrees when the rat is not facing right.
            childTransform.localRotation = Quaternion.Euler(
                0f, _currentHorizontalRotation == HorizontalRotation.Right ? 0 : 180, 0f);

            RatAnimatorController.PlayAnimation(RatAnimatorController.WalkAnimationName, true, 0, false);
        }
        #endregion

        /// <summary>
        /// Every WaitCheckFrequency seconds, the rat has a WaitChancePercentage chance to pause.
        /// The pause lasts between MinWaitTime and MaxWaitTime, then walking resumes. The loop runs
        /// until the coroutine is stopped.
        /// </summary>
        private IEnumerator WaitLoop()
        {
            while (true)
            {
                yield return new WaitForSeconds(WaitCheckFrequency);

                // With the default 15, Random.value below 0.15 triggers a wait, so roughly one
                // check in seven.
                var isChance = Random.value < WaitChancePercentage * _chancePercentageMultiplier;

                if (isChance)
                {
                    _isWaiting = true;

                    RatAnimatorController.PlayAnimation(RatAnimatorController.IdleAnimationName, true, 0, false);

                    // The float overload of Random.Range, so the duration can fall anywhere in the
                    // range.
                    var waitDuration = Random.Range(MinWaitTime, MaxWaitTime);

                    yield return new WaitForSeconds(waitDuration);

                    RatAnimatorController.PlayAnimation(RatAnimatorController.WalkAnimationName, true, 0, false);

                    _isWaiting = false;
                }
            }
        }
    }
}
