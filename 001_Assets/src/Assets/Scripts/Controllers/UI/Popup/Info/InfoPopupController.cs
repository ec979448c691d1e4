/*
 * Popup whose buttons each hand a fixed web address to Application.OpenURL. The handlers are
 * grouped into game, company and agreement sets. Each enable clears the open flag, turns the
 * container on and subscribes to BoardClosed, and each disable unsubscribes. Show opens the board
 * with its close button, and closing the board runs Hide.
 */
using TMPro;
using UnityEngine;
using Assets.Scripts.Controllers.UI.Common.Board;

namespace Assets.Scripts.Controllers.UI.Popup.Info
{
    public class InfoPopupController : MonoBehaviour
    {
        #region Public Fields
        public TextMeshProUGUI TextGameInfo;
        public TextMeshProUGUI TextCompanyInfo;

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

            // Enabling runs OnEnable first, which clears _isActive, so the flag is set after it.
            gameObject.SetActive(true);
            _isActive = true;

            BoardController.Show(true);
        }

        public void Hide()
        {
            // Turning the object off runs OnDisable, which unsubscribes from BoardClosed. The next
            // enable turns the container back on.
            Container.gameObject.SetActive(false);
            gameObject.SetActive(false);
            _isActive = false;
        }
        #endregion

        #region Social Methods
        /// <summary>
        /// Each handler takes no arguments and only passes its fixed address to
        /// Application.OpenURL, which asks the platform to open it outside the game.
        /// </summary>
        public void Game_OnFacebookButtonPressed()
        {
            Application.OpenURL("https://www.facebook.com/examplegame");
        }
        public void Game_OnInstagramButtonPressed()
        {
            Application.OpenURL("https://www.instagram.com/examplegame");
        }
        public void Game_OnTwitterButtonPressed()
        {
            Application.OpenURL("https://www.twitter.com/examplegame");
        }

        public void Game_OnWebsiteButtonPressed()
        {
            Application.OpenURL("https://www.game.example");
        }
        #endregion


        #region Social Methods
        /// <summary>
        /// These follow the same pattern as the game handlers, with their own set of addresses.
        /// </summary>
        public void Company_OnFacebookButtonPressed()
        {
            Application.OpenURL("https://www.facebook.com/examplestudio");
        }
        public void Company_OnInstagramButtonPressed()
        {
            Application.OpenURL("https://www.instagram.com/examplestudio");
        }
        public void Company_OnTwitterButtonPressed()
        {
            Application.OpenURL("https://www.twitter.com/examplestudio");
        }
        public void Company_OnYoutubeButtonPressed()
        {
            Application.OpenURL("https://www.youtube.com/examplestudio");
        }
        public void Company_OnWebsiteButtonPressed()
        {
            Application.OpenURL("https://www.studio.example");
        }
        #endregion

        #region Agreement Methods
        public void OnPrivacyPolicyButtonPressed()
        {
            Application.OpenURL("http://studio.example/privacy-policy");
        }
        public void OnTermsOfServiceButtonPressed()
        {
            Application.OpenURL("http://studio.example/user-agreement");
        }
        #endregion

        #region Event registration Methods

        private void RegisterEvents()
        {
            // The handler is added on every enable and removed on every disable, so it is attached
            // at most once while the popup is active.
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
