/*
 * Base for Inspector components that each build one chainable event on request; EventHolderChainer
 * calls GetChainableEvent while filling its chainer.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem.Holders
{
    public abstract class ChainableEventHolder : MonoBehaviour
    {
        public abstract IChainableEvent GetChainableEvent();

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor; the TrueForAll
        /// check keeps a holder from being listed twice on the same chainer.
        /// </summary>
        private void Reset()
        {
            var eventHolderChainer = GetComponent<EventHolderChainer>();

            if (eventHolderChainer && eventHolderChainer.ChainableEvents.TrueForAll(x => x.Holder != this))
                eventHolderChainer.ChainableEvents.Add(new EventHolderChainer.Entry
                {
                    Holder = this,
                });
        }
    }
}
