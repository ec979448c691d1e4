/*
 * Names the tent's undeformed and deformed animations on track 0 for playback through
 * BaseAnimatorController.
 */
namespace Assets.Scripts.Controllers.Animator.Tent
{
    using global::Spine.Unity;
    using UnityEngine;

    public class TentAnimatorController : BaseAnimatorController
    {
        [Header("Track Index 0")]
        [SpineAnimation]
        public string UndeformedAnimationName;

        [SpineAnimation]
        public string DeformedAnimationName;
    }
}
