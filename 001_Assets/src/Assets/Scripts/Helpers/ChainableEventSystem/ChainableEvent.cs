/*
 * Default chainable event: Begin and Update do nothing and IsOver is always true, so a subclass
 * that overrides only Begin completes in the frame it begins.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem
{
    public abstract class ChainableEvent : IChainableEvent
    {
        public virtual bool IsOver
        {
            get
            {
                return true;
            }
        }
        
        public virtual void Begin()
        {}

        public virtual void Update()
        {}
    }
}
