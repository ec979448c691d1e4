/*
 * Inspector component that creates a new movement event from its fields each time the chain is
 * built; Target is read as local to Transform when IsRelative is set.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem.Holders
{
    public class MovementChainableEventHolder : ChainableEventHolder
    {
        public Transform Transform;

        public Vector3 Target;

        public bool IsRelative;

        public AnimationCurve CurveMultiplier;

        public float Duration;

        public override IChainableEvent GetChainableEvent()
        {

            return new MovementChainableEvent(Transform, Target, IsRelative, CurveMultiplier, Duration);
        }
    }
}
