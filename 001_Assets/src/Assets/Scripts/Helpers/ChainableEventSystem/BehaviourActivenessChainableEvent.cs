/*
 * Chainable event that sets a Behaviour's enabled flag to the given value when begun; IsOver stays
 * true from the base class, so the chainer removes it in the frame it begins.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem
{
    public class BehaviourActivenessChainableEvent : ChainableEvent
    {
        private readonly Behaviour _behaviour;
        private readonly bool _active;

        public BehaviourActivenessChainableEvent(Behaviour behaviour, bool active)
        {
            _behaviour = behaviour;
            _active = active;
        }

        public override void Begin()
        {
            base.Begin();

            _behaviour.enabled = _active;
        }
    }
}
