/*
 * Moves a transform from where it is when begun to a target over the duration, shaping progress
 * with an animation curve. The motion runs inside the IsOver getter: each read adds a frame's
 * deltaTime and repositions the transform, and EventChainer reads it once per frame after Begin.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem
{
    public class MovementChainableEvent : ChainableEvent
    {
        /// <summary>
        /// The move ends once less than 0.001 seconds remain.
        /// </summary>
        private const float DelayEps = 0.001f;

        private readonly AnimationCurve _curveMultiplier;
        private readonly float _duration;
        private readonly bool _isRelative;

        private Vector3 _startPos;
        private Vector3 _targetPos;

        private float _elapsedTime;

        protected Transform Transform { get; set; }

        public MovementChainableEvent(Transform transform, Vector3 targetPos, bool isRelative, AnimationCurve curveMultiplier, float duration)
        {
            Transform = transform;
            _targetPos = targetPos;
            _isRelative = isRelative;
            _curveMultiplier = curveMultiplier;
            _duration = duration;
        }

        public override bool IsOver
        {
            get
            {
                // Time advances on every read, so reading IsOver anywhere else speeds the move up.
                _elapsedTime += Time.deltaTime;

                // Vector3.Lerp clamps the curve value to 0..1, so the transform stops at the
                // target only if the curve reaches 1 at the final fraction.
                var t = _curveMultiplier.Evaluate(_elapsedTime / _duration);

                Transform.position = Vector3.Lerp(_startPos, _targetPos, t);

                // Example: duration 2 with 0.5-second frames finishes on the fourth read, when 2 -
                // 2.0 = 0 falls below 0.001.
                return _duration - _elapsedTime < DelayEps;
            }
        }

        public override void Begin()
        {
            base.Begin();

            _startPos = Transform.position;
            // A relative target is converted from local to world space with the transform as it is
            // at Begin and overwrites the stored target, so beginning the same instance again
            // would convert it a second time.
            _targetPos = _isRelative ? Transform.TransformPoint(_targetPos) : _targetPos;
        }
    }
}
