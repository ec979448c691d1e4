/*
 * Tints the skeleton of a SkeletonAnimator. Start collects the slots named in Slots plus every
 * slot whose name contains any SlotsContaining entry. SetColor then colors just those slots, or
 * the whole skeleton when none were found.
 */
namespace Assets.Scripts.Controllers.Animator
{
    using System.Linq;
    using Assets.Scripts.Helpers.Visual.Tint;
    using global::Spine;
    using global::Spine.Unity;
    using UnityEngine;

    public class SpineTintObject : TintedObject
    {
        public SkeletonAnimator Skeleton;

        [SpineSlot(false, true)]
        public string[] Slots;
        public string[] SlotsContaining;

        Slot[] _slots;

        protected override void Start()
        {
            // Names that match no slot give null and are dropped, and Union and Distinct keep a
            // slot matched both ways from appearing twice. For example, a SlotsContaining entry
            // "arm" picks both "arm_l" and "arm_r".
            _slots = Slots.Select(x => Skeleton.Skeleton.FindSlot(x))
                .Union(SlotsContaining.SelectMany(x => Skeleton.Skeleton.Data.Slots.Where(y => y.Name.Contains(x)).Select(y => Skeleton.Skeleton.FindSlot(y.Name))))
                .Where(x => x != null).Distinct().ToArray();

            base.Start();
        }

        private void Reset()
        {
            Skeleton = GetComponentInChildren<SkeletonAnimator>();
        }

        public override void SetColor(Color col)
        {
            // An empty selection, including one where no name matched, falls back to tinting the
            // whole skeleton.
            if (_slots.Length == 0)
            {
                Skeleton.Skeleton.SetColor(col);
            }
            else
            {
                foreach (var slot in _slots)
                {
                    slot.SetColor(col);
                }
            }
        }
    }
}
