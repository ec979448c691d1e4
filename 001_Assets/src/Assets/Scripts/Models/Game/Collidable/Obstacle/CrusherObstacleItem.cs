/*
 * Moves a crusher down and back repeatedly. After enable it eases toward a point Range grid cells
 * below its start. When its bottom probe touches ground or it gets close enough, it disables its
 * collider and eases back until Cooldown seconds have passed, then snaps home, re-enables the
 * collider and starts again.
 */
using GarbebexDll.Helpers.Enums;
using GarbebexDll.Obstacle;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle
{
    public class CrusherObstacleItem : ObstacleItem, IDamageObstacle, IRangeObstacle, ICooldownObstacle
    {
        public int Damage { get; set; }
        public int Range { get; set; }
        public int Cooldown { get; set; }

        public Transform TopTransform;
        public Transform BottomTransform;

        private BoxCollider2D _collider2D;
        private Vector2 _initialPos;
        private Vector2 _targetPos;
        private float _lastActivatedTime;
        private bool _isUsed;

        private readonly LayerMask _groundLayer = 1 << 11;
        private readonly float _crushSpeed = 4f;
        /// <summary>
        /// Compared with the square root of the distance, so the arrival threshold is 0.065² ≈
        /// 0.0042 units.
        /// </summary>
        private readonly float _distancePow = .065f;
        private readonly float _singleGridSize = 1.75f;
        private readonly float _radius = .1f;

        protected void Awake()
        {
            ObstacleId = (int)ObstacleTypes.Crusher;
            ObstacleType = ObstacleTypes.Crusher;
            Name = "Crusher";
            Description = "This is Crusher";

            Damage = 40;
            Range = 2;
            Cooldown = 2;

            _collider2D = transform.GetComponent<BoxCollider2D>();
        }

        private void OnEnable()
        {
            ResetVariables();
        }

        protected override void Update()
        {
            if (_isUsed)
            {
                // Cooldown counts from the moment of impact and covers the whole return; the snap
                // then removes whatever gap the easing left.
                if (Time.time - _lastActivatedTime >= Cooldown)
                {
                    transform.localPosition = _initialPos;
                    _collider2D.enabled = true;
                    _isUsed = false;
                    return;
                }

                // Steps use the frame's deltaTime, so the speed does not depend on frame rate.
                transform.localPosition = Vector2.Lerp(transform.localPosition, _initialPos, Time.deltaTime * _crushSpeed);
            }
            else
            {
                // Lerp only approaches its target, so the descent ends on contact with layer 11 or
                // once close enough.
                if (Physics2D.OverlapCircle(BottomTransform.position, _radius, _groundLayer) || Mathf.Sqrt(Vector2.Distance(transform.localPosition, _targetPos)) < _distancePow)
                {
                    _collider2D.enabled = false;
                    _lastActivatedTime = Time.time;
                    _isUsed = true;
                    return;
                }

                transform.localPosition = Vector2.Lerp(transform.localPosition, _targetPos, Time.deltaTime * _crushSpeed);
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(TopTransform.position, _radius);
            Gizmos.DrawWireSphere(BottomTransform.position, _radius);
        }

        private void ResetVariables()
        {
            _initialPos = transform.localPosition;
            // With Range 2 and 1.75 per cell, the target lies 3.5 units along the negative up
            // direction from the start.
            _targetPos = _initialPos + (-(Vector2)transform.up) * _singleGridSize * Range;
            _isUsed = false;
            _lastActivatedTime = Time.time;
        }
    }
}
