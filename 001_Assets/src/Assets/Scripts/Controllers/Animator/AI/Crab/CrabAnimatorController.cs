/*
 * Names the crab's right and left walk animations on track 0; playback goes through the inherited
 * BaseAnimatorController methods.
 */
namespace Assets.Scripts.Controllers.Animator.AI.Crab
{
    using global::Spine.Unity;
    using UnityEngine;

    public class CrabAnimatorController : BaseAnimatorController
    {
        [Header("Track Index 0")]
        [SpineAnimation]
        public string WalkRightAnimationName;

        [SpineAnimation]
        public string WalkLeftAnimationName;
    }
}
