// Stand-in for the Spine animation runtime, plain: a skeleton with named slots and bones
// (colour, attachments, skin) from a placeholder data asset, and an AnimationState with a track
// entry per track that runs for the animation's duration and raises Complete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class SlotData
    {
        public SlotData(string name) { Name = name; }

        public string Name { get; }
        public string AttachmentName { get; set; }
    }

    public class BoneData
    {
        public BoneData(string name) { Name = name; }

        public string Name { get; }
    }

    public class SkeletonData
    {
        public List<SlotData> Slots { get; } = new List<SlotData>();
        public List<BoneData> Bones { get; } = new List<BoneData>();
        public Dictionary<string, float> AnimationDurations { get; } = new Dictionary<string, float>();
        public float DefaultAnimationDuration { get; set; } = 1f;

        public float DurationOf(string animationName)
        {
            return AnimationDurations.TryGetValue(animationName ?? "", out var duration) ? duration : DefaultAnimationDuration;
        }
    }

    public class Slot
    {
        public Slot(SlotData data) { Data = data; }

        public SlotData Data { get; }
        public float r { get; set; } = 1f;
        public float g { get; set; } = 1f;
        public float b { get; set; } = 1f;
        public float a { get; set; } = 1f;
        public string AttachmentName { get; set; }

        public void SetColor(Color color)
        {
            r = color.r;
            g = color.g;
            b = color.b;
            a = color.a;
        }

        public Color GetColor() { return new Color(r, g, b, a); }
    }

    public class Bone
    {
        public Bone(BoneData data) { Data = data; }

        public BoneData Data { get; }
        public float rotation { get; set; }
        public float WorldRotation { get; private set; }

        /// <summary>
        /// Here the world rotation is just the bone's own rotation. In Spine it is built from the
        /// parent bone's world transform and the bone's local translation, rotation, scale and
        /// shear, so parent bones have no effect in this stub.
        /// </summary>
        public void UpdateWorldTransform() { WorldRotation = rotation; }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
            slots = data.Slots.Select(s => new Slot(s)).ToList();
            Bones = data.Bones.Select(b => new Bone(b)).ToList();
        }

        public SkeletonData Data { get; }
        public List<Slot> slots { get; }
        public List<Slot> Slots { get { return slots; } }
        public List<Bone> Bones { get; }
        public string Skin { get; private set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;

        public Slot FindSlot(string slotName) { return slots.FirstOrDefault(s => s.Data.Name == slotName); }
        public Bone FindBone(string boneName) { return Bones.FirstOrDefault(b => b.Data.Name == boneName); }

        public void SetColor(Color color)
        {
            R = color.r;
            G = color.g;
            B = color.b;
            A = color.a;
        }

        public Color GetColor() { return new Color(R, G, B, A); }

        /// <summary>
        /// This only records the name. Spine looks the skin up in the skeleton data, throws when no
        /// skin has that name, and attaches the new skin's attachments.
        /// </summary>
        public void SetSkin(string skinName) { Skin = skinName; }

        public void SetAttachment(string slotName, string attachmentName)
        {
            var slot = FindSlot(slotName);
            if (slot == null)
                throw new ArgumentException("Slot not found: " + slotName);
            slot.AttachmentName = attachmentName;
        }

        /// <summary>
        /// Setup pose here means zero bone rotation and each slot's data attachment name. Spine
        /// also restores each bone's full setup transform and each slot's setup colour, so colours
        /// set through Slot.SetColor survive this call here but would not in Spine.
        /// </summary>
        public void SetToSetupPose()
        {
            SetBonesToSetupPose();
            foreach (var slot in slots)
                slot.AttachmentName = slot.Data.AttachmentName;
        }

        public void SetBonesToSetupPose()
        {
            foreach (var bone in Bones)
                bone.rotation = 0f;
        }
    }

    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }
        public float Duration { get; }
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
        internal float Delay;
        internal bool Completed;

        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public TrackEntry Next { get; internal set; }

        public float AnimationTime
        {
            get
            {
                var duration = Animation.Duration;
                if (duration <= 0f)
                    return 0f;
                return Loop ? TrackTime % duration : Math.Min(TrackTime, duration);
            }
        }

        public bool IsComplete { get { return TrackTime >= Animation.Duration; } }

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;

        internal void FireStart() { Start?.Invoke(this); }
        internal void FireComplete() { Complete?.Invoke(this); }
        internal void FireEnd() { End?.Invoke(this); }

        public override string ToString() { return Animation.Name; }
    }

    public class AnimationState
    {
        private readonly SkeletonData _data;
        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { _data = data; }

        public float TimeScale { get; set; } = 1f;

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        private TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            return new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName, _data.DurationOf(animationName)), Loop = loop };
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (_tracks.Count <= trackIndex)
                _tracks.Add(null);
            var previous = _tracks[trackIndex];
            _tracks[trackIndex] = entry;
            previous?.FireEnd();
            entry?.FireStart();
        }

        /// <summary>
        /// Replaces what plays on the track, and what waits after it.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>
        /// Plays after what the track holds has completed (and the delay, when positive).
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            // Negative delays are raised to zero here. In Spine a delay of zero or less counts
            // back from the previous entry's end, so the new entry can start early and mix with
            // the one before it.
            entry.Delay = Math.Max(delay, 0f);
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.Next != null)
                last = last.Next;
            last.Next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            for (var i = 0; i < _tracks.Count; i++)
                SetCurrent(i, null);
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < _tracks.Count)
                SetCurrent(trackIndex, null);
        }

        public void Update(float delta)
        {
            for (var i = 0; i < _tracks.Count; i++)
            {
                var entry = _tracks[i];
                if (entry == null)
                    continue;
                var before = entry.TrackTime;
                entry.TrackTime += delta * TimeScale * entry.TimeScale;
                var duration = entry.Animation.Duration;
                if (entry.Loop && duration > 0f)
                {
                    for (var loops = (int)(before / duration); loops < (int)(entry.TrackTime / duration); loops++)
                        entry.FireComplete();
                }
                else if (!entry.Completed && entry.TrackTime >= duration)
                {
                    entry.Completed = true;
                    entry.FireComplete();
                }
                var next = _tracks[i] == entry ? entry.Next : null;
                if (next != null && entry.TrackTime >= duration + next.Delay)
                {
                    var carry = entry.TrackTime - duration - next.Delay;
                    SetCurrent(i, next);
                    next.TrackTime = carry;
                }
            }
        }

        /// <summary>
        /// This is empty, so playing animations never changes bones, slots or attachments in this
        /// stub. In Spine, Apply poses the skeleton from the current track entries.
        /// </summary>
        public void Apply(Skeleton skeleton) { }
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : PropertyAttribute
    {
        /// <summary>
        /// These constructors drop their arguments, whereas Spine's attributes keep them for the
        /// inspector's drop-down lists of names.
        /// </summary>
        public SpineAnimation(string startsWith = "", string dataField = "") { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : PropertyAttribute
    {
        public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false, bool includeNone = true) { }
        public SpineSlot(bool containsBoundingBoxes, bool includeNone) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineBone : PropertyAttribute
    {
        public SpineBone(string startsWith = "", bool includeNone = true) { }
    }

    /// <summary>
    /// Placeholder skeleton data: the slot and bone names a skeleton has, and the animations'
    /// durations (others last DefaultAnimationDuration).
    /// </summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        public List<string> SlotNames = new List<string>();
        public List<string> BoneNames = new List<string>();
        public List<string> AnimationNames = new List<string>();
        public List<float> AnimationDurations = new List<float>();
        public float DefaultAnimationDuration = 1f;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            var data = new SkeletonData { DefaultAnimationDuration = DefaultAnimationDuration };
            data.Slots.AddRange(SlotNames.Select(n => new SlotData(n)));
            data.Bones.AddRange(BoneNames.Select(n => new BoneData(n)));
            for (var i = 0; i < AnimationNames.Count && i < AnimationDurations.Count; i++)
                data.AnimationDurations[AnimationNames[i]] = AnimationDurations[i];
            return data;
        }
    }

    public interface ISkeletonComponent
    {
        Skeleton Skeleton { get; }
    }

    /// <summary>
    /// What the Spine components share: the skeleton and state built from the data asset.
    /// </summary>
    public static class SkeletonBuilder
    {
        public static SkeletonData DataOf(SkeletonDataAsset asset)
        {
            return asset != null ? asset.GetSkeletonData(true) : new SkeletonData();
        }
    }

    public class SkeletonAnimation : MonoBehaviour, ISkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;
        public bool loop;
        [NonSerialized] private Skeleton _skeleton;
        [NonSerialized] private AnimationState _state;

        public Skeleton skeleton { get { Initialize(false); return _skeleton; } }
        public Skeleton Skeleton { get { return skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return _state; } }
        public AnimationState state { get { return AnimationState; } }

        public string AnimationName
        {
            get { var current = AnimationState.GetCurrent(0); return current != null ? current.Animation.Name : null; }
            set { AnimationState.SetAnimation(0, value, loop); }
        }

        public void Initialize(bool overwrite)
        {
            if (_skeleton != null && !overwrite)
                return;
            var data = SkeletonBuilder.DataOf(skeletonDataAsset);
            _skeleton = new Skeleton(data);
            _state = new AnimationState(data);
        }

        protected virtual void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
        }
    }

    /// <summary>
    /// A skeleton driven by a Unity Animator: its state is the animator's.
    /// </summary>
    public class SkeletonAnimator : MonoBehaviour, ISkeletonComponent
    {
        /// <summary>
        /// Nothing here reads an Animator. Spine's SkeletonAnimator applies the Animator's playing
        /// clips to the skeleton each frame, while this one only builds and hands out the skeleton.
        /// </summary>
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] private Skeleton _skeleton;

        public Skeleton skeleton { get { return _skeleton ?? (_skeleton = new Skeleton(SkeletonBuilder.DataOf(skeletonDataAsset))); } }
        public Skeleton Skeleton { get { return skeleton; } }
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic, ISkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;
        public bool unscaledTime;
        [NonSerialized] private Skeleton _skeleton;
        [NonSerialized] private AnimationState _state;

        private void Initialize()
        {
            if (_skeleton != null)
                return;
            var data = SkeletonBuilder.DataOf(skeletonDataAsset);
            _skeleton = new Skeleton(data);
            _state = new AnimationState(data);
        }

        public Skeleton Skeleton { get { Initialize(); return _skeleton; } }
        public AnimationState AnimationState { get { Initialize(); return _state; } }

        public virtual void Update() { Update(unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime); }

        public virtual void Update(float deltaTime) { AnimationState.Update(deltaTime * timeScale); }
    }
}
