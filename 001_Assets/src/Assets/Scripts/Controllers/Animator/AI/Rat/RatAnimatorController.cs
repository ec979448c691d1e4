/*
 * A rat animator that can pick one of several skeleton bodies and names its idle and walk
 * animations on track 0.
 */
namespace Assets.Scripts.Controllers.Animator.AI.Rat
{
    using global::Spine.Unity;
    using UnityEngine;

    public class RatAnimatorController : BaseAnimatorController
    {

        public SkeletonDataAsset[] Bodies;

        [Header("Track Index 0")]
        [SpineAnimation]
        public string IdleAnimationName;

        [SpineAnimation]
        public string WalkAnimationName;

        /// <summary>
        /// Swaps in a random skeleton from Bodies and rebuilds it before the first frame; an empty
        /// array keeps the skeleton set in the inspector. Integer Random.Range excludes the
        /// maximum, so with three bodies the index is 0, 1 or 2.
        /// </summary>
        void Awake()
        {
            if (Bodies.Length == 0)
            {
                return;
            }

            SkeletonAnimation.skeletonDataAsset = Bodies[Random.Range(0, Bodies.Length)];
            SkeletonAnimation.Initialize(true);
        }
    }
}
