/*
 * Inspector component that, each time the chain is built, creates a new event enabling or
 * disabling Behaviour per Active, using the field values of that moment.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem.Holders
{
    public class BehaviourActivenessChainableEventHolder : ChainableEventHolder
    {
        public Behaviour Behaviour;
        public bool Active;

        public override IChainableEvent GetChainableEvent()
        {
            return new BehaviourActivenessChainableEvent(Behaviour, Active);
        }
    }
}
