/*
 * Names the vulture's stand, charge and attack animations on track 0 so they can be played through
 * the inherited BaseAnimatorController methods.
 */
namespace Assets.Scripts.Controllers.Animator.AI.Vulture
{
    using global::Spine.Unity;
    using UnityEngine;

    public class VultureAnimatorController : BaseAnimatorController
    {
        [Header("Track Index 0")]
        [SpineAnimation]
        public string StandAnimationName;

        [SpineAnimation]
        public string ChargeAnimationName;

        [SpineAnimation]
        public string AttackAnimationName;
    }
}
