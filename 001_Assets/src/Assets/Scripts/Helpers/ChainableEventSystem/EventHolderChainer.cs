/*
 * Fills the sibling EventChainer from Inspector-configured holders, asking each holder for a fresh
 * event and passing its delay and Simultaneous flag through in list order. ChainEvents clears the
 * chainer first, so calling it again restarts the sequence instead of appending; with AutoPlay
 * set, Start does this and plays.
 */
using System.Collections.Generic;
using Assets.Scripts.Helpers.ChainableEventSystem.Holders;
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem
{
    [RequireComponent(typeof(EventChainer))]
    public class EventHolderChainer : MonoBehaviour
    {
        [System.Serializable]
        public class Entry
        {
            public ChainableEventHolder Holder;

            public float Delay;

            public bool Simultaneous;
        }

        public List<Entry> ChainableEvents;

        public bool AutoPlay;

        private void Start()
        {
            if (AutoPlay)
                ChainEvents(true);
        }

        public void ChainEvents(bool play=false)
        {
            var eventChainer = GetComponent<EventChainer>();

            eventChainer.Clear();

            foreach (var entry in ChainableEvents)
            {
                eventChainer.Chain(entry.Holder.GetChainableEvent(), entry.Delay, entry.Simultaneous);
            }

            if (play)
                eventChainer.Play();
        }
    }
}
