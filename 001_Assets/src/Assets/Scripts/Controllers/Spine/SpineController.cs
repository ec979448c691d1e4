/*
 * Static helpers for Spine skeletons. They start or queue animations on a track, read or scale the
 * entry that is playing, and switch skins or slot attachments. The play and queue helpers skip the
 * call when the requested name already equals the skeleton's AnimationName, unless overrideAnim
 * forces it. Each skin or attachment change is followed by a setup-pose reset, so the new parts
 * show in place.
 */
using Assets.Scripts.Models.Spine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

namespace Assets.Scripts.Controllers.Spine
{
    public static class SpineController
    {
        public static void PlayAnimation(SkeletonAnimation skeletonAnimation, string animName, bool loop = false, int trackIndex = 0, bool overrideAnim = false)
        {
            // A repeat call with the same name leaves the running entry alone instead of
            // restarting it. Pass overrideAnim to force a restart.
            if (!overrideAnim && !string.IsNullOrEmpty(skeletonAnimation.AnimationName) && skeletonAnimation.AnimationName.Equals(animName))
            {
                return;
            }

			skeletonAnimation.AnimationState.SetAnimation(trackIndex, animName, loop);
        }

        public static void AddAnimation(SkeletonAnimation skeletonAnimation, string animName, bool loop = false, int trackIndex = 0, bool overrideAnim = false)
        {
            if (!overrideAnim && !string.IsNullOrEmpty(skeletonAnimation.AnimationName) && skeletonAnimation.AnimationName.Equals(animName))
            {
                return;
            }

            skeletonAnimation.AnimationState.AddAnimation(trackIndex, animName, loop, 0f);
        }

        public static float GetCurrentAnimationTime(SkeletonAnimation skeletonAnimation, int trackIndex = 0)
        {
            // GetCurrent gives null when nothing is on the track, so this method and SetTimeScale
            // need an animation already playing on trackIndex.
            return skeletonAnimation.AnimationState.GetCurrent(trackIndex).AnimationTime;
        }

        public static void SetTimeScale(SkeletonAnimation skeletonAnimation, float timeScale = 1f, int trackIndex = 0)
        {
            skeletonAnimation.AnimationState.GetCurrent(trackIndex).TimeScale = timeScale;
        }

        public static void SetSkin(Skeleton spineSkeleton, string skinName)
        {
            spineSkeleton.SetSkin(skinName);
            // This resets both bones and slots, so the slots take the attachments of the new skin.
            spineSkeleton.SetToSetupPose();
        }

        public static void SetAttachment(Skeleton spineSkeleton, SpineItem attachmentItem)
        {
            spineSkeleton.SetAttachment(attachmentItem.SlotName, attachmentItem.AttachmentName);
            // Only the bones return to their setup pose, so the slot keeps the attachment just
            // set.
            spineSkeleton.SetBonesToSetupPose();
        }

        /// <summary>
        /// The bones' setup pose is applied once after all slots are set rather than after each one;
        /// the slots keep the attachments just set.
        /// </summary>
        public static void SetAttachments(Skeleton spineSkeleton, List<SpineItem> attachmentItems)
        {
            foreach (var attachmentItem in attachmentItems)
                spineSkeleton.SetAttachment(attachmentItem.SlotName, attachmentItem.AttachmentName);
            spineSkeleton.SetBonesToSetupPose();
        }
    }
}
