/*
 * Chainable event that sets a transform's world position when begun and, keeping the inherited
 * IsOver of true, completes in that same frame.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem
{
    public class PositionSetChainableEvent : ChainableEvent
    {
        private readonly Transform _transform;
        private readonly Vector3 _position;


        public PositionSetChainableEvent(Transform transform, Vector3 position)
        {
            _transform = transform;
            _position = position;
        }

        public override void Begin()
        {
            base.Begin();
            _transform.position = _position;
        }
    }
}
