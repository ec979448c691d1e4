/*
 * Vulture obstacle that guards its spawn point: it picks a visible character within Range, dives
 * to where that character stood, attacks once and flies home. Update steps through the _onChasing,
 * _onWaiting, _onAttacking and _onFallBack flags after RaycastOperations has chosen the target.
 * Move, run from FixedUpdate, reads the same flags to head for the target or for home, and ends
 * the fall-back on arrival.
 */
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Controllers.Animator.AI.Vulture;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Models.Game.Collidable.Obstacle.Patrol.PathPatrol;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Vulture
{
    /// <summary>
    /// Class that defines vulture obstacle behaviours.
    /// </summary>
    public class VultureObstacleItem : PathPatrolAI
    {
        /// <summary>
        /// Animator controller element of vulture obstacle.
        /// </summary>
        public VultureAnimatorController VultureAnimatorController;

        /// <summary>
        /// Size of the box tested around DetectTransform while chasing; any collider on the
        /// collision layers inside it ends the chase.
        /// </summary>
        private readonly Vector2 _overlapCollisionBoxSize = new Vector2(1f, 0.3f);

        #region -> MonoBehaviours
        protected override void Awake()
        {
            base.Awake();

            ObstacleId = (int)ObstacleTypes.Vulture;
            ObstacleType = ObstacleTypes.Vulture;
            Name = "Vulture";
            Description = "This is Vulture";

            Range = 12;
            Cooldown = 2;
        }

        /// <summary>
        /// Re-records the home point and clears the target and all state flags each time the
        /// vulture is enabled.
        /// </summary>
        private void OnEnable() => ResetPatrolAI();

        protected override void Update()
        {
            base.Update();

            if (!_onChasing)
            {
                // _lastFallBackTime is set when the vulture gets home, so with Cooldown 2
                // (seconds, from Awake) a vulture that landed at 10 s cannot chase again before 12
                // s.
                var gap = Time.time - _lastFallBackTime;

                var isCooldown = gap >= Cooldown;
                var canChase = isCooldown && _currentTargetCharacterBehaviour && !_onFallBack;

                if (!canChase) return;

                // Chasing opens with a wait: Move skips its step for _waitTime (0.5 s) before the
                // vulture heads for the target.
                _lastWaitTime = Time.time;
                _onWaiting = true;
                _onChasing = true;

                StartChase();
            }
            else if (_onWaiting)
            {
                var gap = Time.time - _lastWaitTime;

                var isCooldown = gap >= _waitTime;

                if (!isCooldown) return;

                _onWaiting = false;
            }
            else if (!_onAttacking)
            {
                var canAttack = CheckAttackRequirements();

                if (!canAttack) return;

                _lastAttackTime = Time.time;
                _onAttacking = true;

                // The attack lasts one Update at most: on the next frame the last branch, if the
                // collision check has not already done so, turns it into a fall-back.
                Attack();
            }
            else
            {
                // Chase, wait and attack end together; _onFallBack blocks a new chase until Move
                // sees the vulture back home.
                _onWaiting = false;
                _onChasing = false;
                _onAttacking = false;
                _onFallBack = true;

                StopChase();
            }
        }

        private void OnDrawGizmos()
        {
            // Detection sphere
            Gizmos.DrawWireSphere(DetectTransform.position, Range);

            // Collision box
            Gizmos.DrawWireCube(DetectTransform.position, _overlapCollisionBoxSize);
        }
        #endregion

        #region -> BaseObstacleAI
        /// <summary>
        /// Call raycast operations of path patrol AI.
        /// </summary>
        public override void RaycastOperations()
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            // Targets are searched only while idle; during a chase the chosen target is kept, and
            // on the way home none is looked for.
            if (!_onChasing && !_onFallBack)
            {
                // A target out of range or out of sight is dropped.
                _currentTargetCharacterBehaviour = null;

                var detectedCollider2Ds = Physics2D.OverlapCircleAll(DetectTransform.position, Range, _detectLayers);

                foreach (var detectedCollider2D in detectedCollider2Ds)
                {
                    var colliderDirection = detectedCollider2D.transform.position - DetectTransform.position;

                    // A ray toward each overlapped collider tests line of sight: the ray may first
                    // hit some other collider, and only a hit carrying BaseCharacterBehaviour
                    // becomes the target.
                    _raycastHit2D = Physics2D.Raycast(
                        DetectTransform.position, colliderDirection, Range, _detectLayers);

                    if (_raycastHit2D)
                    {
                        var detectedCharacterBehaviour =
                            _raycastHit2D.transform.GetComponent<BaseCharacterBehaviour>();

                        if (detectedCharacterBehaviour)
                        {
                            _currentTargetCharacterBehaviour = detectedCharacterBehaviour;

                            break;
                        }
                    }
                }
            }

            // While chasing, touching anything on the collision layers aborts the chase into a
            // fall-back, the same reset as after an attack.
            if (!_onChasing) return;

            var overlapBoxCollider2D = Physics2D.OverlapBox(
                DetectTransform.position, _overlapCollisionBoxSize, 0, _collisionLayers);

            if (!overlapBoxCollider2D) return;

            _onWaiting = false;
            _onChasing = false;
            _onAttacking = false;
            _onFallBack = true;

            StopChase();
        }
        #endregion

        #region -> PatrolAI
        /// <summary>
        /// Handles the vulture obstacle movement.
        /// </summary>
        protected override void Move()
        {
            if (_onAttacking)
            {
                return;
            }

            Vector2 targetPos;

            if (_onChasing)
            {
                targetPos = _targetPos;
            }
            else
            {
                targetPos = _initialPos;
                var distance = Vector2.Distance(transform.position, _initialPos);

                // Coming within _returnTargetOffset (0.2) of home ends the fall-back, starts the
                // chase cooldown and undoes the 1.2 speed boost from StartChase.
                if (_onFallBack && distance < _returnTargetOffset)
                {
                    _lastFallBackTime = Time.time;
                    _onFallBack = false;
                    PatrolSpeed = _initialSpeed;
                }
            }

            if (_onWaiting) return;

            // PatrolSpeed is a distance per physics step, not per second: with PatrolSpeed 0.1 a
            // chasing vulture moves 0.12 units each FixedUpdate.
            transform.position = Vector2.MoveTowards(transform.position, targetPos, PatrolSpeed);
        }

        /// <summary>
        /// Plays appropriate animation.
        /// </summary>
        protected override void PlayAppropriateAnimation()
        {
            VultureAnimatorController.PlayAnimation(VultureAnimatorController.StandAnimationName, true, 0, false);
        }

        /// <summary>
        /// Start to chase.
        /// </summary>
        private void StartChase()
        {
            PatrolSpeed *= _attackSpeedMultiplier;

            // The target's position is read once here, so the vulture dives at where the character
            // was when the chase began, not where it goes afterwards.
            _targetPos = GetClosestAttackPos();
        }

        /// <summary>
        /// Stop to chase.
        /// </summary>
        private void StopChase()
        {
            _currentTargetCharacterBehaviour = null;

            _targetPos = _initialPos;
        }

        /// <summary>
        /// Checks the vulture obstacle attack requirements.
        /// </summary>
        /// <returns>Can attack.</returns>
        private bool CheckAttackRequirements()
        {
            // With _startAttackOffset 0.2, a vulture 0.15 units from the chase point attacks once
            // Cooldown seconds have passed since its last attack.
            var distance = Vector2.Distance(transform.position, _targetPos);
            var gap = Time.time - _lastAttackTime;

            var isInPos = distance < _startAttackOffset;
            var isCooldown = gap >= Cooldown;

            return isInPos && isCooldown;
        }

        /// <summary>
        /// Attack.
        /// </summary>
        protected override void Attack()
        {
            VultureAnimatorController.PlayAnimation(VultureAnimatorController.AttackAnimationName, false, 0, false);
        }
        #endregion
    }
}
