/*
 * Tint hook for boxes. It finds the BoxAnimatorController below it before running the base Start,
 * and sends each color to the box's base slot while also storing it as BaseColor.
 */
namespace Assets.Scripts.Controllers.Animator.Box
{
    using Assets.Scripts.Helpers.Visual.Tint;
    using UnityEngine;

    public class BoxTintObject : TintedObject
    {
        private BoxAnimatorController _boxAnimator;

        protected override void Start()
        {
            _boxAnimator = GetComponentInChildren<BoxAnimatorController>();
            base.Start();
        }

        public override void SetColor(Color col)
        {
            _boxAnimator.BaseColor = col;
            _boxAnimator.SetSlotColor(_boxAnimator.BaseSlotName, col);
        }
    }
}
