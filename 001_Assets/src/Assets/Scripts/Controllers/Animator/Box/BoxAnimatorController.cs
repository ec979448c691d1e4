/*
 * Spine animator for boxes that paints the base slot with BaseColor after the base Start has set
 * up visibility handling. BaseColor stays public so BoxTintObject can change it later.
 */
namespace Assets.Scripts.Controllers.Animator.Box
{
    using Assets.Scripts.Helpers.Visual.Tint;
    using global::Spine.Unity;
    using UnityEngine;

    [RequireComponent(typeof(SkeletonAnimation))]
    public class BoxAnimatorController : BaseAnimatorController
    {
        [Header("Track Index 0")]
        [SpineAnimation]
        public string IdleAnimationName;

        [SpineSlot]
        public string BaseSlotName;

        public Color32 BaseColor;


        protected override void Start()
        {
            base.Start();

            SetSlotColor(BaseSlotName, BaseColor);
        }
    }
}
