/*
 * Checks the event chainer over time: queued events, whether added with Chain or built from holder
 * components, must do nothing until the chain plays and then take effect after their delays. An
 * entry marked simultaneous must not wait for the one before it. Each test advances with Frames or
 * Seconds and asserts on positions, active flags and the count of remaining events.
 */
using System.Collections.Generic;
using Assets.Scripts.Helpers.ChainableEventSystem;
using Assets.Scripts.Helpers.ChainableEventSystem.Holders;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ChainableEventTests : EngineTest
    {
        [Fact]
        public void EventChainerRunsEventsInOrderWithDelaysAndSimultaneousEntries()
        {
            var chainer = new GameObject("Chainer").AddComponent<EventChainer>();
            var door = new GameObject("Door");
            var lamp = new GameObject("Lamp");
            var box = new GameObject("Box").transform;
            var mover = new GameObject("Mover").transform;

            chainer.Chain(new GameObjectActivenessChainableEvent(door, false));
            chainer.Chain(new PositionSetChainableEvent(box, new Vector3(5f, 0f, 0f)), 0.5f);
            chainer.Chain(new GameObjectActivenessChainableEvent(lamp, false), 0f, true);
            chainer.Chain(new MovementChainableEvent(mover, new Vector3(2f, 0f, 0f), true, AnimationCurve.Linear(0f, 0f, 1f, 1f), 1f));
            // Five frames with no Play call must leave the door active, since chaining alone runs
            // nothing.
            Frames(5);
            Assert.True(door.activeSelf);

            chainer.Play();
            Frames(1);
            // One frame after Play the lamp is already off while the box, behind its 0.5 s delay,
            // is still at x 0. So the lamp entry, flagged true, does not wait for the delayed one.
            Assert.False(door.activeSelf);
            Assert.False(lamp.activeSelf);
            Assert.Equal(0f, box.position.x);

            Seconds(0.5f);
            Assert.Equal(5f, box.position.x);
            // The move to x 2 along a linear curve starts once the box entry has run and is
            // expected to take about 1 s. So it sits near 0 here, near 1 after another 0.5 s, and
            // at 2 after 0.6 s more, with nothing left queued.
            Assert.InRange(mover.position.x, 0f, 0.1f);

            Seconds(0.5f);
            Assert.InRange(mover.position.x, 0.8f, 1.2f);
            Assert.Equal(1, chainer.RemainingEvents);

            Seconds(0.6f);
            Assert.Equal(2f, mover.position.x, 3);
            Assert.Equal(0, chainer.RemainingEvents);
        }

        [Fact]
        public void EventHolderChainerBuildsTheChainFromItsHolders()
        {
            var root = new GameObject("Sequence");
            // The root stays inactive while the holders and entries are set. Even so, the
            // EventChainer must already exist, and switching the root on with AutoPlay set must
            // start the chain.
            root.SetActive(false);
            var target = new GameObject("Target").transform;
            var light = new GameObject("Light");
            var setPosition = root.AddComponent<PositionSetChainableEventHolder>();
            setPosition.Transform = target;
            setPosition.Position = new Vector3(0f, 3f, 0f);
            var lightOff = root.AddComponent<GameObjectActivenessChainableEventHolder>();
            lightOff.GameObject = light;
            lightOff.Boolean = false;
            var holderChainer = root.AddComponent<EventHolderChainer>();
            holderChainer.AutoPlay = true;
            holderChainer.ChainableEvents = new List<EventHolderChainer.Entry>
            {
                new EventHolderChainer.Entry { Holder = setPosition },
                new EventHolderChainer.Entry { Holder = lightOff, Delay = 1f }
            };
            Assert.NotNull(root.GetComponent<EventChainer>());

            root.SetActive(true);
            Frames(1);
            // One frame after activation, the undelayed position entry has run and the light,
            // behind 1 s, is still on.
            Assert.Equal(3f, target.position.y);
            Assert.True(light.activeSelf);

            Seconds(1f);
            Assert.False(light.activeSelf);

            // Chaining again replaces the queue with fresh events.
            target.position = Vector3.zero;
            light.SetActive(true);
            // Straight afterwards exactly 2 events must be queued. With no Play call, both must
            // have run 1.1 s later, the light's 1 s delay included.
            holderChainer.ChainEvents(true);
            Assert.Equal(2, root.GetComponent<EventChainer>().RemainingEvents);
            Seconds(1.1f);
            Assert.Equal(3f, target.position.y);
            Assert.False(light.activeSelf);
        }
    }
}
