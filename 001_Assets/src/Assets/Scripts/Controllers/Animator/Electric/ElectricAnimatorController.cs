/*
 * Names the electric effect's animation on track 0 for playback through the inherited
 * BaseAnimatorController methods.
 */
namespace Assets.Scripts.Controllers.Animator.Electric
{
    using global::Spine.Unity;
    using UnityEngine;

    [RequireComponent(typeof(SkeletonAnimation))]
    public class ElectricAnimatorController : BaseAnimatorController
    {
        [Header("Track Index 0")]
        [SpineAnimation]
        public string ElectricAnimationName;
    }
}
