/*
 * Plays queued chainable events in order from Update while Play is on. Each frame it handles the
 * head entry plus any run of following entries marked Simultaneous. Each entry counts down its
 * delay, gets Begin once when the delay passes DelayEps, then gets Update and an IsOver check
 * every frame until it is removed. Stop pauses without losing progress; Clear also empties the
 * queue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem
{
    public class EventChainer : MonoBehaviour
    {
        /// <summary>
        /// Delay is counted down in place and doubles as the entry's state: above DelayEps it is
        /// waiting, at or below it has begun.
        /// </summary>
        public class Entry
        {
            public IChainableEvent ChainableEvent;
            public float Delay;
            public bool Simultaneous;
        }

        /// <summary>
        /// Negative, so even a zero delay begins only after a frame's deltaTime is subtracted: 0 -
        /// 0.016 = -0.016 crosses it on the first played frame.
        /// </summary>
        private const float DelayEps = -0.001f;

        private List<Entry> _chainableEvents;

        private bool _playing;
        
        public int RemainingEvents { get { return _chainableEvents.Count; } }

        void Awake()
        {
            _chainableEvents = new List<Entry>();
        }

        void Update()
        {
            if (_playing)
            {
                // Index 0 is always handled; the loop stops at the first later entry not marked
                // Simultaneous, so the flag on the head itself changes nothing.
                for (var i = 0; i < _chainableEvents.Count && (i == 0 || _chainableEvents[i].Simultaneous); i++)
                {
                    var entry = _chainableEvents[i];

                    if (entry.Delay > DelayEps)
                    {
                        entry.Delay -= Time.deltaTime;

                        // Begin runs in the frame the delay crosses the threshold and never again,
                        // because the branch above is skipped from then on.
                        if (entry.Delay < DelayEps)
                            entry.ChainableEvent.Begin();
                    }

                    if (entry.Delay <= DelayEps)
                    {
                        // Update and IsOver also run in that same frame, so an event that is over
                        // at once leaves the queue immediately.
                        entry.ChainableEvent.Update();

                        if (entry.ChainableEvent.IsOver)
                        {
                            // Stepping i back keeps the loop on the entry that slid into this
                            // slot; when the head finishes, the next entry becomes index 0 and
                            // starts its delay in the same frame even if it is not Simultaneous.
                            _chainableEvents.RemoveAt(i--);

                        }
                    }
                }
            }
        }

        public void Chain(IChainableEvent chainableEvent, float delay = 0.0f, bool simultaneous = false)
        {
            _chainableEvents.Add(new Entry
            {
                ChainableEvent = chainableEvent,
                Delay = delay,
                Simultaneous = simultaneous,
            });
        }

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }

        public void Clear()
        {
            Stop();
            _chainableEvents.Clear();
        }
    }
}
