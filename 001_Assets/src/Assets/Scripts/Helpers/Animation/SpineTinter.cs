/*
 * Applies Tint to the whole Spine skeleton once at Start; with RapidSet on it reapplies it every
 * frame, so edits to Tint show up live and any other colour set on the skeleton is overwritten.
 */
using Spine.Unity;
using UnityEngine;

namespace Assets.Scripts.Helpers.Animation
{
    [RequireComponent(typeof(SkeletonAnimation))]
    public class SpineTinter : MonoBehaviour
    {
        public Color Tint;

        public bool RapidSet;

        private SkeletonAnimation _skeletonAnimation;

        // Use this for initialization
        void Start()
        {
            _skeletonAnimation = GetComponent<SkeletonAnimation>();

            _skeletonAnimation.Skeleton.SetColor(Tint);
        }

        // Update is called once per frame
        void Update()
        {
            if(RapidSet)
                _skeletonAnimation.Skeleton.SetColor(Tint);
        }
    }
}
