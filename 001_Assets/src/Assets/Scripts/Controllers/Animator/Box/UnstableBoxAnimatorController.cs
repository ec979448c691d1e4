/*
 * Box variant whose Start, after the BoxAnimatorController setup, colors the piece and dust slots.
 * It then gives every slot whose name starts with DestroySlotsStartString the box's BaseColor.
 */
namespace Assets.Scripts.Controllers.Animator.Box
{
    using System.Collections.Generic;
    using System.Linq;
    using global::Spine;
    using global::Spine.Unity;
    using UnityEngine;

    public class UnstableBoxAnimatorController : BoxAnimatorController
    {
        [Header("Track Index 0")]
        [SpineAnimation]
        public string DestroyAnimationName;

        [SpineSlot]
        public string PieceSlotName;
        [SpineSlot]
        public string DustSlotName;

        public Color32 PieceColor;
        public Color32 DustColor;

        public string DestroySlotsStartString = "tahta/tahta";

        private List<Slot> _woodSlots = new List<Slot>();


        protected override void Start()
        {
            base.Start();

            SetSlotColor(PieceSlotName, PieceColor);
            SetSlotColor(DustSlotName, DustColor);

            // A prefix match: with the default prefix, a slot named "tahta/tahta2" matches and one
            // named "tahta" does not.
            _woodSlots = SkeletonAnimation.skeleton.slots.FindAll(s => s.Data.Name.StartsWith(DestroySlotsStartString)).ToList();

            // These slots take BaseColor only here. BoxTintObject.SetColor later repaints only the
            // base slot, so these keep the color they had at Start.
            foreach (var slot in _woodSlots)
            {
                SetSlotColor(slot, BaseColor);
            }
        }
    }
}
