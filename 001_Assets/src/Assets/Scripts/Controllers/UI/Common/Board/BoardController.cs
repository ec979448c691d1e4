/*
 * Drives an animated Spine board used as a popup frame. Show plays the entry animation and then
 * loops either the close-button animation or the plain loop animation. Hide plays the exit
 * animation before turning the object off. The _isActive flag blocks a second Show, and it is
 * cleared by Hide and on every enable. BoardOpened fires at the end of Show. BoardClosed fires
 * only through the close button, after the exit animation finishes and the object is already
 * inactive.
 */
using System;
using Assets.Scripts.Controllers.Audio;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Common.Board
{
    public class BoardController : MonoBehaviour
    {
        public event Action BoardOpened;
        public event Action BoardClosed;

        public Transform CloseButton;

        [SpineAnimation]
        public string EntryAnimation;

        [SpineAnimation]
        public string ExitAnimation;

        [SpineAnimation]
        public string LoopAnimation;

        [SpineAnimation]
        public string CloseButtonActive;

        private SkeletonGraphic _animator;

        private bool _isActive;

        private void Awake()
        {
            _animator = GetComponentInChildren<SkeletonGraphic>();
        }

        private void OnEnable()
        {
            ResetVariables();
        }

        private void ResetVariables()
        {
            _isActive = false;
        }

        public void SetCloseButtonVisibility(bool isVisible)
        {
            if (CloseButton != null)
            {
                CloseButton.gameObject.SetActive(isVisible);
            }

            // Show replaces this animation at once with the entry animation, so this call mostly
            // matters when the board is already open.
            _animator.AnimationState.SetAnimation(0, isVisible ? CloseButtonActive : LoopAnimation, false);
        }

        public void Show(bool isCloseButtonVisible = true)
        {
            if (_isActive)
            {
                return;
            }

            // Activated first, so a board that was never enabled has woken and found its animator.
            gameObject.SetActive(true);
            SetCloseButtonVisibility(isCloseButtonVisible);

            _isActive = true;
            _animator.AnimationState.SetAnimation(0, EntryAnimation, false);
            // This starts once the entry finishes, and it loops until the next SetAnimation on
            // track 0.
            _animator.AnimationState.AddAnimation(0, isCloseButtonVisible ? CloseButtonActive : LoopAnimation, true, 0f);

            GarbebexAudioController.Instance.PlayPauseMenuOpenEffect();

            FireBoardOpened();
        }

        public void Hide(Action actionToInvoke = null)
        {
            TrackEntry currentTrackEntry = _animator.AnimationState.SetAnimation(0, ExitAnimation, false);
            // With an action, deactivation waits for the Complete event of the exit animation.
            // Without one, the object turns off in this same call, before the exit animation can
            // play.
            if (actionToInvoke != null)
            {
                currentTrackEntry.Complete += trackEntry =>
                {
                    gameObject.SetActive(false);
                    _isActive = false;
                    actionToInvoke();
                };
            }
            else
            {
                gameObject.SetActive(false);
                _isActive = false;
            }
        }

        public void OnCloseButtonClicked()
        {
            GarbebexAudioController.Instance.PlayGeneralButtonClickEffect();

            Hide(FireBoardClosed);
        }

        private void FireBoardOpened()
        {
            if (BoardOpened != null)
            {
                BoardOpened();
            }
        }

        private void FireBoardClosed()
        {
            if (BoardClosed != null)
            {
                BoardClosed();
            }
        }
    }
}
