/*
 * Loops each listed Spine animation on its own track of the sibling SkeletonGraphic, with
 * Animations[i] on track i, whenever the object is enabled.
 */
using Spine.Unity;
using UnityEngine;

namespace Assets.Scripts.Helpers.Animation
{
    public class SpineGraphicPlayOnEnable : MonoBehaviour
    {
        [SpineAnimation]
        public string[] Animations;

        private SkeletonGraphic _skeleton;

        private SkeletonGraphic Skeleton
        {
            get { return _skeleton ?? (_skeleton = GetComponent<SkeletonGraphic>()); }
        }

        private void Start()
        {
            // Unity calls OnEnable before Start, so on the first enable the tracks are set a
            // second time here.
            OnEnable();
        }

        private void OnEnable()
        {
            for(var i=0; i<Animations.Length; i++)
                Skeleton.AnimationState.SetAnimation(i, Animations[i], true);

            // Advances every track by 0.1 seconds straight after setting them.
            Skeleton.AnimationState.Update(0.1f);
        }
    }
}
