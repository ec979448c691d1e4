/*
 * Base class for Spine-animated props and enemies. It looks up its SkeletonAnimation and
 * MeshRenderer on first use and stops skeleton updates while the renderer is off screen. Playback,
 * timing, slot color, bone and sorting-order calls are passed on to Spine or SpineController.
 * Subclasses add inspector fields for animation and slot names, and those that override Start call
 * base.Start first so the visibility hookup still happens.
 */
namespace Assets.Scripts.Controllers.Animator
{
    using Assets.Scripts.Controllers.Spine;
    using Assets.Scripts.Helpers.Common;
    using global::Spine;
    using global::Spine.Unity;
    using UnityEngine;

    [RequireComponent(typeof(SkeletonAnimation), typeof(MeshRenderer))]
    public class BaseAnimatorController : MonoBehaviour
    {
        private SkeletonAnimation _skeletonAnimation;
        /// <summary>
        /// Fetched on first use instead of in Awake, so a subclass Awake such as
        /// RatAnimatorController's can use it. A destroyed component compares false and triggers a
        /// fresh lookup.
        /// </summary>
        protected SkeletonAnimation SkeletonAnimation { get { if (!_skeletonAnimation) { _skeletonAnimation = GetComponent<SkeletonAnimation>(); } return _skeletonAnimation; } }

        private MeshRenderer _meshRenderer;
        protected MeshRenderer MeshRenderer { get { if (!_meshRenderer) { _meshRenderer = GetComponent<MeshRenderer>(); } return _meshRenderer; } }

        /// <summary>
        /// The SkeletonAnimation is enabled only while the detector reports the renderer as
        /// visible. The current visibility is copied once, so an object that starts off screen
        /// starts disabled.
        /// </summary>
        protected virtual void Start()
        {
            RendererVisibilityDetector visibilityDetector = GetComponentInChildren<RendererVisibilityDetector>();
            if (!visibilityDetector)
            {
                // GetComponentInChildren also searches this object, so the detector goes on the
                // first Renderer found here or below.
                visibilityDetector = GetComponentInChildren<Renderer>().gameObject.AddComponent<RendererVisibilityDetector>();
            }

            if (SkeletonAnimation && visibilityDetector)
            {
                visibilityDetector.VisibilityChanged += (visible) =>
                {
                    SkeletonAnimation.enabled = visible;
                };

                SkeletonAnimation.enabled = visibilityDetector.IsVisible;
            }
        }

        public virtual void PlayAnimation(string animName, bool loop = false, int trackIndex = 0, bool overrideAnim = false)
        {
            SpineController.PlayAnimation(SkeletonAnimation, animName, loop, trackIndex, overrideAnim);
        }

        public virtual void AddAnimation(string animName, bool loop = false, int trackIndex = 0, bool overrideAnim = false)
        {
            SpineController.AddAnimation(SkeletonAnimation, animName, loop, trackIndex, overrideAnim);
        }

        /// <summary>
        /// Finds the slot by name on every call. A missing slot logs a warning and leaves the
        /// colors unchanged instead of throwing.
        /// </summary>
        public virtual void SetSlotColor(string slotName, Color32 newColor)
        {
            var slot = FindSlot(slotName);

            if (slot == null)
            {
                Debug.LogWarning("BaseAnimatorController.cs -> Can't find slot -> " + slotName);
                return;
            }

            slot.SetColor(newColor);
        }

        /// <summary>
        /// Takes a slot that was already found, which spares callers that color many slots a name
        /// lookup for each one.
        /// </summary>
        public virtual void SetSlotColor(Slot slot, Color32 newColor)
        {
            slot.SetColor(newColor);
        }

        /// <summary>
        /// Scales the playback speed of every track: 1 is normal speed and 0 freezes the animation.
        /// </summary>
        public void SetTimeScale(float timeScale = 1f)
        {
            SkeletonAnimation.timeScale = timeScale;
        }

        public float GetCurrentAnimationTime(int trackIndex = 0)
        {
            return SpineController.GetCurrentAnimationTime(SkeletonAnimation, trackIndex);
        }

        public int GetSortingOrder()
        {
            return MeshRenderer.sortingOrder;
        }

        public void SetSortingOrder(int sortingOrder)
        {
            MeshRenderer.sortingOrder = sortingOrder;
        }

        /// <summary>
        /// Returns null when the skeleton has no slot of that name; SetSlotColor relies on this.
        /// </summary>
        public Slot FindSlot(string slotName)
        {
            return SkeletonAnimation.skeleton.FindSlot(slotName);
        }

        public Bone FindBone(string boneName)
        {
            return SkeletonAnimation.skeleton.FindBone(boneName);
        }

        /// <summary>
        /// Bone rotation is local to the bone's parent. Parent and ancestors are not affected.
        /// </summary>
        public void RotateBone(Bone bone, float angle)
        {
            // The angle is in degrees. The bone's world transform is recomputed at once, so the
            // new pose can be read before the next skeleton update.
            bone.rotation = angle;
            bone.UpdateWorldTransform();
        }
    }
}
