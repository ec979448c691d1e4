/*
 * Inspector component that creates a new event snapping Transform to the world-space Position each
 * time the chain is built.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem.Holders
{
    public class PositionSetChainableEventHolder : ChainableEventHolder
    {
        public Transform Transform;
        public Vector3 Position;

        public override IChainableEvent GetChainableEvent()
        {
            return new PositionSetChainableEvent(Transform, Position);
        }
    }
}
