/*
 * Popup with a localized title and description. Each enable clears the open flag, turns the
 * container back on and subscribes to BoardClosed, and each disable unsubscribes. Show opens the
 * board with its close button, and closing the board runs Hide, which turns the container and the
 * object off.
 */
using TMPro;
using UnityEngine;
using Assets.Scripts.Controllers.UI.Common.Board;
using I2.Loc;

namespace Assets.Scripts.Controllers.UI.Popup.GameFinish
{
    public class GameFinishPopupController : MonoBehaviour
    {
        #region Public Fields
        public TextMeshProUGUI TextFinishGameTitle;
        public TextMeshProUGUI TextFinishGameDesc;

        public BoardController BoardController;
        public Transform Container;
        #endregion

        #region Private Fields
        private Garbebex _garbebex;
        private bool _isActive;
        #endregion

        #region Unity Methods
        void Awake()
        {
            _garbebex = Garbebex.Instance;

            // The localized texts are read once here, not on each enable.
            TextFinishGameTitle.text = ScriptLocalization.Game_Congratulations;
            TextFinishGameDesc.text = ScriptLocalization.Game_Finish_Desc;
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

            Container.gameObject.SetActive(true);
        }

        public void Show()
        {
            if (_isActive)
            {
                return;
            }

            // Enabling first runs OnEnable, which resets _isActive, so the flag is set only
            // afterwards.
            gameObject.SetActive(true);
            _isActive = true;

            BoardController.Show(true);
        }

        public void Hide()
        {
            // Turning the object off runs OnDisable, which drops the BoardClosed handler until the
            // popup is enabled again.
            Container.gameObject.SetActive(false);
            gameObject.SetActive(false);
            _isActive = false;
        }

        private void RegisterEvents()
        {
            BoardController.BoardClosed += BoardController_BoardClosed;
        }

        private void UnregisterEvents()
        {
            BoardController.BoardClosed -= BoardController_BoardClosed;
        }
        #endregion

        #region Event Handlers
        private void BoardController_BoardClosed()
        {
            Hide();
        }
        #endregion
    }
}
