/*
 * Turns the collision-patrolling AI into a crab. It drives the rigidbody horizontally at the
 * patrol velocity, plays walking sound and direction animations, and picks the leading and
 * trailing side probes for the base checks. It clamps its tilt to 45 degrees each frame before the
 * base update runs.
 */
using Assets.Scripts.Controllers.Animator.AI.Crab;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Models.Game.Collidable.Obstacle.Patrol.CollisionPatrol;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Crab
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class CrabObstacleItem : CollisionPatrolAI
    {
        public CrabAnimatorController CrabAnimatorController;
        public Transform RightTransform;
        public Transform LeftTransform;

        private Rigidbody2D _rigidbody2D;
        private AudioSource _crabAudioSource;

        private readonly float _maxAngle = 45f;

        protected override void Awake()
        {
            // base.Awake runs first, and then the obstacle identity is overwritten with the crab
            // values.
            base.Awake();
            ObstacleId = (int)ObstacleTypes.Crab;
            ObstacleType = ObstacleTypes.Crab;
            Name = "Crab";
            Description = "This is Crab";

            _crabAudioSource = GetComponent<AudioSource>();
            _rigidbody2D = GetComponent<Rigidbody2D>();
        }

        protected override void Update()
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            var zRotation = transform.localEulerAngles.z;
            // Euler z is reported in 0 to 360, so it is mapped to -180 to 180 first: 300 becomes
            // -60, exceeds 45 and is set to -45.
            zRotation = zRotation > 180 ? zRotation - 360 : zRotation;
            if (Mathf.Abs(zRotation) > _maxAngle)
            {
                transform.localRotation = Quaternion.Euler(0, 0, Mathf.Sign(zRotation) * _maxAngle);
            }
            base.Update();
        }

        void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(RightTransform.position, _radius);
            Gizmos.DrawWireSphere(LeftTransform.position, _radius);
        }

        /// <summary>
        /// Uses the facing direction rather than the parameter: facing right checks the right
        /// probe, and the stuck check below uses the opposite, trailing probe.
        /// </summary>
        protected override Transform GetCheckCollisionTransform(HorizontalRotation horizontalRotation)
        {
            return _currentHorizontalRotation == HorizontalRotation.Right ? RightTransform : LeftTransform;
        }

        protected override Transform GetCheckStuckTransform(HorizontalRotation horizontalRotation)
        {
            return _currentHorizontalRotation == HorizontalRotation.Right ? LeftTransform : RightTransform;
        }

        protected override void Move()
        {
            // Keeps the current vertical velocity so gravity still works while walking.
            var yVelocity = _rigidbody2D.velocity.y;
            _rigidbody2D.velocity = new Vector2(_currentHorizontalVelocity, yVelocity);

            GarbebexAudioController.Instance.PlayCrabEffect(_crabAudioSource);
        }

        protected override void PlayAppropriateAnimation()
        {
            switch (_currentHorizontalRotation)
            {
                case HorizontalRotation.Left:
                    CrabAnimatorController.PlayAnimation(CrabAnimatorController.WalkLeftAnimationName, true);
                    break;
                case HorizontalRotation.Right:
                    CrabAnimatorController.PlayAnimation(CrabAnimatorController.WalkRightAnimationName, true);
                    break;
            }
        }
    }
}
