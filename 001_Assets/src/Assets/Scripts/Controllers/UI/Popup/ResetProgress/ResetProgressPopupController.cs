/*
 * Two-step confirmation popup for wiping user progress. The first click on the reset button plays
 * the trash animation and swaps in an extra warning. The second click hides the level pins, resets
 * progress through Garbebex and shows the pins again. It then closes the board, running this
 * popup's Hide after the exit animation. Each enable returns to the first step and subscribes to
 * the board's events, and opening the board starts the trash loop animation.
 */
using TMPro;
using UnityEngine;
using Assets.Scripts.Controllers.UI.Common.Board;
using I2.Loc;
using Spine.Unity;

namespace Assets.Scripts.Controllers.UI.Popup.ResetProgress
{
    public class ResetProgressPopupController : MonoBehaviour
    {
        #region Public Fields
        public TextMeshProUGUI TextWarning;
        public SkeletonGraphic TrashSkeletonGraphic;

        public BoardController BoardController;
        public Transform Container;
        #endregion

        #region Private Fields
        private Garbebex _garbebex;
        private bool _lastChance;
        private bool _isActive;
        private readonly string _trashAnimation = "cop_animation";
        private readonly string _trashLoopAnimation = "cop_animation_loop";
        #endregion

        #region Unity Methods
        void Awake()
        {
            _garbebex = Garbebex.Instance;
        }

        void OnEnable()
        {
            ResetVariables();
            RegisterEvents();
        }

        void OnDisable()
        {
            UnregisterEvents();
        }
        #endregion

        #region Methods

        private void ResetVariables()
        {
            _isActive = false;
            // This is cleared on every enable, so a reopened popup asks for both clicks again.
            _lastChance = false;

            TextWarning.text = ScriptLocalization.Game_Reset_Progress;

            Container.gameObject.SetActive(true);
        }

        public void Show()
        {
            if (_isActive)
            {
                return;
            }

            gameObject.SetActive(true);
            // The flag is set after SetActive because the OnEnable that enabling triggers clears
            // it.
            _isActive = true;

            BoardController.Show(true);
        }

        public void OnResetUserProgressButtonClicked()
        {
            if (!_lastChance)
            {
                _lastChance = true;
                TrashSkeletonGraphic.AnimationState.SetAnimation(0, _trashAnimation, true);
                TextWarning.text = ScriptLocalization.Game_Reset_Progress_ExtraCheck;
            }
            else
            {
                // Turning the pins off and back on around the reset makes their components pass
                // through OnDisable and OnEnable.
                _garbebex.MainMenuController.LevelPinsTransform.gameObject.SetActive(false);

                _garbebex.ResetUserProgress();

                _garbebex.MainMenuController.LevelPinsTransform.gameObject.SetActive(true);

                // Hide runs only once the exit animation completes, and BoardClosed is not raised
                // on this path.
                BoardController.Hide(Hide);
            }
        }

        public void Hide()
        {
            Container.gameObject.SetActive(false);
            gameObject.SetActive(false);
            _isActive = false;
        }
        #endregion

        #region Event registration methods
        private void RegisterEvents()
        {
            BoardController.BoardOpened += BoardController_BoardOpened;
            BoardController.BoardClosed += BoardController_BoardClosed;
        }

        private void UnregisterEvents()
        {
            BoardController.BoardOpened -= BoardController_BoardOpened;
            BoardController.BoardClosed -= BoardController_BoardClosed;
        }
        #endregion

        #region Event Handlers
        private void BoardController_BoardOpened()
        {
            // The loop starts when the board opens. The first reset click switches to the other
            // animation name, which also loops.
            TrashSkeletonGraphic.AnimationState.SetAnimation(0, _trashLoopAnimation, true);
        }

        private void BoardController_BoardClosed()
        {
            Hide();
        }
        #endregion
    }
}
