/*
 * Builds level 3 in code through the statically imported SceneBuilder helpers. Build makes the
 * level root, floor, checkpoints, Halloween audio data and a voice trigger, then calls
 * BuildGhostArea and BuildChain before adding the loop, the spiral and the decorative objects.
 * Each object is a child GameObject created with its components, whose fields are then set
 * directly. BuildGhostArea attaches its event holders to the area and lists them in the area's
 * EventHolderChainer, using Show and Spin to make the activeness holders for the ghost light.
 */
using System.Collections.Generic;
using Assets.Scripts.Behaviours.Halloween;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Level.CheckPoint;
using Assets.Scripts.Helpers.Animation;
using Assets.Scripts.Helpers.ChainableEventSystem;
using Assets.Scripts.Helpers.ChainableEventSystem.Holders;
using Assets.Scripts.Helpers.Common;
using Assets.Scripts.Helpers.Patrol;
using Assets.Scripts.Models.Game.LineItem;
using Assets.Scripts.Models.Halloween;
using Assets.Scripts.Models.Level.CheckPoint;
using Assets.Scripts.Models.Level.Ghost;
using Spine.Unity;
using UnityEngine;
using static Example.SceneBuilder;

namespace Example
{
    /// <summary>
    /// The third level, a Halloween night: its music and effects, a ghost area, a chain to cut
    /// with the mouse, a voice trigger (where the ghost's sound is long over, since both play on
    /// one source), a loop and a spiral of line colliders, and the visual
    /// helpers (a shaking sign, a lantern that follows the player, a tinted skeleton, a bat that
    /// flaps now and then as it patrols).
    /// </summary>
    public static class ShowcaseLevel
    {
        /// <summary>
        /// These public x positions are ghost area 10, chain 18, voice trigger 22, loop and spiral
        /// 26 and last checkpoint 34, so moving right the features come in that order.
        /// </summary>
        public const float VoiceTriggerX = 22f;
        public const float GhostAreaX = 10f;
        public const float ChainX = 18f;
        public const float LoopX = 26f;
        public const float FinalX = 34f;

        public static void Build()
        {
            var level = Level.LevelRoot(3, new Color(.6f, .6f, .9f));
            var root = level.gameObject;
            Level.NoPartsOrEnvironment(level);

            Level.Ground(root, "Floor", "Ground", new Vector2(15f, -1f), new Vector2(50f, 1f));

            // Checkpoint 1 sits at x 0 and checkpoint 2 at FinalX, and only the last gets true as
            // its final argument. The CheckPointController created with this child is the one
            // assigned to level.CheckPointController.
            var checkPoints = Child(root, "CheckPoints", typeof(CheckPointController));
            Level.CheckPoint(checkPoints, 1, 0f, false);
            Level.CheckPoint(checkPoints, 2, FinalX, true);
            level.CheckPointController = checkPoints.GetComponent<CheckPointController>();

            var halloween = Child(root, "HalloweenAudio", typeof(HalloweenSoundEffectController)).GetComponent<HalloweenSoundEffectController>();
            // The audio data is created in memory with CreateInstance rather than loaded from an
            // asset, so the clip lists below exist only for this run.
            halloween.Data = ScriptableObject.CreateInstance<HalloweenLevelAudioData>();
            // There are two random effects: the first keeps whatever default Volume
            // HalloweenEffectData has, and the second is set to half.
            halloween.Data.Effects = new[] {new HalloweenEffectData {Clip = EffectAudioClipTypes.RandomHalloweenEffect1}, new HalloweenEffectData {Clip = EffectAudioClipTypes.RandomHalloweenEffect2, Volume = .5f}};
            halloween.Data.Music = new[] {new HalloweenMusicData {Clip = MusicAudioClipTypes.Halloween1}};

            var voice = Child(root, "TrainStationVoice", typeof(BoxCollider2D), typeof(VoiceTriggerController));
            // The trigger is .5 wide and 3 tall, centred at y 1, so it spans y -0.5 to 2.5 across
            // the path at x 22.
            voice.transform.position = new Vector3(VoiceTriggerX, 1f, 0f);
            voice.GetComponent<BoxCollider2D>().size = new Vector2(.5f, 3f);
            voice.GetComponent<BoxCollider2D>().isTrigger = true;
            voice.GetComponent<VoiceTriggerController>().VoiceTriggerType = VoiceTriggerType.TrainStation;

            BuildGhostArea(root);
            BuildChain(root);

            var loop = Child(root, "Loop", typeof(LineRenderer), typeof(EdgeCollider2D), typeof(ColliderLineItem), typeof(DrawCircleCollider));
            loop.transform.position = new Vector3(LoopX, 3f, 0f);
            // Only the loop is put on the Ground layer; the spiral below keeps the layer Child
            // gives it.
            loop.layer = LayerMask.NameToLayer("Ground");
            var loopLine = loop.GetComponent<ColliderLineItem>();
            // ColliderLineItem is handed the renderer and edge collider on its own object;
            // DrawCircleCollider then gets a range of 2 and 24 points.
            loopLine.LineRenderer = loop.GetComponent<LineRenderer>();
            loopLine.LineEdgeCollider = loop.GetComponent<EdgeCollider2D>();
            loop.GetComponent<DrawCircleCollider>().DrawRange = 2f;
            loop.GetComponent<DrawCircleCollider>().DrawNumPoints = 24;
            var spiral = Child(root, "Spiral", typeof(LineRenderer), typeof(EdgeCollider2D), typeof(ColliderLineItem), typeof(DrawSpiralCollider));
            // The spiral sits 6 above the loop's centre at the same x and gets half as many
            // points, 12.
            spiral.transform.position = new Vector3(LoopX, 9f, 0f);
            var spiralLine = spiral.GetComponent<ColliderLineItem>();
            spiralLine.LineRenderer = spiral.GetComponent<LineRenderer>();
            spiralLine.LineEdgeCollider = spiral.GetComponent<EdgeCollider2D>();
            spiral.GetComponent<DrawSpiralCollider>().DrawRange = 2f;
            spiral.GetComponent<DrawSpiralCollider>().DrawNumPoints = 12;

            var sign = Child(root, "ShakingSign", typeof(SpriteRenderer), typeof(ScaleShake)).GetComponent<ScaleShake>();
            sign.transform.position = new Vector3(2f, 2f, 0f);
            sign.xShake = true;
            sign.yShake = true;
            sign.amount = .1f;
            sign.speed = 10;

            var lantern = Child(root, "Lantern", typeof(SpriteRenderer), typeof(ObjectFollowerWithTag)).GetComponent<ObjectFollowerWithTag>();
            // Only the Player tag ties the lantern to its target; nothing else here links it to
            // the player.
            lantern.TargetTag = "Player";

            var pumpkin = Child(root, "Pumpkin", typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(SpineTinter)).GetComponent<SpineTinter>();
            pumpkin.GetComponent<SkeletonAnimation>().skeletonDataAsset = Skeleton("Pumpkin", 1f);
            // Tint (1, .5, 0) is full red, half green and no blue, which gives orange.
            pumpkin.Tint = new Color(1f, .5f, 0f);
            pumpkin.RapidSet = true;

            var bat = Child(root, "Bat", typeof(SpriteRenderer), typeof(Animation), typeof(RandomAnimationActivator)).GetComponent<RandomAnimationActivator>();
            bat.GetComponent<Animation>().clip = new AnimationClip {name = "Flap", length = .5f};
            // The activator's duration matches the .5 s Flap clip, and its random wait is bounded
            // by 1 and 2.
            bat.AnimationDuration = .5f;
            bat.RandomMinWaitValue = 1f;
            bat.RandomMaxWaitValue = 2f;
            bat.transform.position = new Vector3(6f, 4f, 0f);
            // PositionalPatroller is added after Child returns, on the bat's own object, with an
            // offset of 3 along x from the bat's start at (6, 4) and a 4 s period.
            bat.gameObject.AddComponent<PositionalPatroller>().TargetOffset = new Vector2(3f, 0f);
            bat.GetComponent<PositionalPatroller>().Period = 4f;
        }

        /// <summary>
        /// The ghost rides the area: its chained moves lift the area's floor with the ghost on it
        /// to a fixed height and back to the start, while a spinning light shows.
        /// </summary>
        private static void BuildGhostArea(GameObject root)
        {
            // The 8 by 4 trigger box around (10, 1) covers x 6 to 14 and y -1 to 3.
            var area = Child(root, "GhostArea", typeof(BoxCollider2D), typeof(GhostArea));
            area.transform.position = new Vector3(GhostAreaX, 1f, 0f);
            area.GetComponent<BoxCollider2D>().size = new Vector2(8f, 4f);
            area.GetComponent<BoxCollider2D>().isTrigger = true;
            // As a child, the lift moves with the area. It is on the Ground layer, and its .2
            // thick box at local y -1.6 spans -1.7 to -1.5, just above the area's bottom edge at
            // -2.
            var lift = Child(area, "Lift", typeof(BoxCollider2D));
            lift.layer = LayerMask.NameToLayer("Ground");
            lift.transform.localPosition = new Vector3(0f, -1.6f, 0f);
            lift.GetComponent<BoxCollider2D>().size = new Vector2(8f, .2f);
            // The light starts hidden with its RotationalPatroller off. Only the Show and Spin
            // holders in the chain below switch them on and off again.
            var light = Child(area, "GhostLight", typeof(SpriteRenderer), typeof(RotationalPatroller));
            light.transform.localPosition = new Vector3(0f, 2f, 0f);
            light.GetComponent<RotationalPatroller>().Period = 2f;
            light.GetComponent<RotationalPatroller>().enabled = false;
            light.SetActive(false);

            // No EventHolderChainer is added here, so one must already be on the area at this
            // point. Otherwise GetComponent gives null and setting ChainableEvents below throws.
            var chainer = area.GetComponent<EventHolderChainer>();
            var up = area.AddComponent<MovementChainableEventHolder>();
            up.Transform = area.transform;
            // Target and Position are both read before anything moves: (10, 2, 0) for the top of
            // the ride and (10, 1, 0) for its start, so the ride ends where it began.
            up.Target = area.transform.position + Vector3.up;
            // A linear 0-to-1 curve over 1 s makes the rise even.
            up.CurveMultiplier = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            up.Duration = 1f;
            var back = area.AddComponent<PositionSetChainableEventHolder>();
            back.Transform = area.transform;
            back.Position = area.transform.position;
            // List order sets the sequence. The light is shown before its spin starts, and on the
            // return the spin stops before the light is hidden. Each of the last three entries has
            // a .5 delay.
            chainer.ChainableEvents = new List<EventHolderChainer.Entry>
            {
                new EventHolderChainer.Entry {Holder = up},
                new EventHolderChainer.Entry {Holder = Show(area, light, true), Simultaneous = true},
                new EventHolderChainer.Entry {Holder = Spin(area, light, true), Simultaneous = true},
                new EventHolderChainer.Entry {Holder = back, Delay = .5f},
                new EventHolderChainer.Entry {Holder = Spin(area, light, false), Delay = .5f, Simultaneous = true},
                new EventHolderChainer.Entry {Holder = Show(area, light, false), Delay = .5f, Simultaneous = true}
            };
            // The ghost sign is another child, 3 above the area's centre, so it rides up and down
            // with the area.
            var ghostSign = Child(area, "GhostSign", typeof(SpriteRenderer), typeof(GhostBehaviour));
            ghostSign.transform.localPosition = new Vector3(0f, 3f, 0f);
        }

        /// <summary>
        /// Each call adds a new holder component to owner, so the two Show calls leave two separate
        /// holders on the area, one per flag value.
        /// </summary>
        private static ChainableEventHolder Show(GameObject owner, GameObject target, bool active)
        {
            var holder = owner.AddComponent<GameObjectActivenessChainableEventHolder>();
            holder.GameObject = target;
            holder.Boolean = active;
            return holder;
        }

        private static ChainableEventHolder Spin(GameObject owner, GameObject target, bool active)
        {
            var holder = owner.AddComponent<BehaviourActivenessChainableEventHolder>();
            // The behaviour is looked up on target when the holder is made, so target must already
            // carry a RotationalPatroller or Behaviour is null.
            holder.Behaviour = target.GetComponent<RotationalPatroller>();
            holder.Active = active;
            return holder;
        }

        private static void BuildChain(GameObject root)
        {
            var chain = Child(root, "Chain", typeof(Chain)).GetComponent<Chain>();
            // The anchor is kinematic, so neither gravity nor the links move it; the first link
            // hangs from it.
            var anchor = Child(chain, "Anchor", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
            anchor.transform.position = new Vector3(ChainX, 6f, 0f);
            anchor.bodyType = RigidbodyType2D.Kinematic;
            var above = anchor;
            // Three links go down from the anchor: Link0 at y 5.5, Link1 at 4.5 and Link2 at 3.5.
            // Each is 1 tall, so they meet end to end.
            for (var i = 0; i < 3; i++)
            {
                var link = Child(chain, "Link" + i, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(HingeJoint2D));
                link.transform.position = new Vector3(ChainX, 5.5f - i, 0f);
                link.GetComponent<BoxCollider2D>().size = new Vector2(.3f, 1f);
                link.GetComponent<BoxCollider2D>().isTrigger = true;
                link.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                var joint = link.GetComponent<HingeJoint2D>();
                // Each link hinges to the body above it, which is the anchor for Link0. The
                // variable above then moves to this link before the next pass.
                joint.connectedBody = above;
                // The Chain keeps its own list of links, and the .3 width matches the collider.
                chain.Links.Add(new LinkInfo {obj = link, rb2D = link.GetComponent<Rigidbody2D>(), hingleJoint_1 = joint, width = .3f});
                above = link.GetComponent<Rigidbody2D>();
            }
            chain.RigidBodySettings.grav = 0f;
            // Two positions give the cut line a single segment between its two ends.
            Child(root, "CutMouse", typeof(LineRenderer), typeof(CutMouse)).GetComponent<LineRenderer>().positionCount = 2;
        }
    }
}
