/*
 * Popup that tells the player how many more coins the current episode needs. Each enable refills
 * the texts, clears the open flag and subscribes to the board's BoardClosed event, and each
 * disable unsubscribes. Show turns the object on and opens the board with its close button.
 * Closing the board runs Hide, which turns the container and the object off.
 */
using Assets.Scripts.Controllers.UI.Common.Board;
using Assets.Scripts.Helpers.Constants;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Popup.CoinPopup
{
    public class RequireCoinPopupController : MonoBehaviour
    {
        #region Public Fields
        public TextMeshProUGUI TextRequireCoinText;
        public TextMeshProUGUI TextRequireCoinAmountText;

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

            // The coins needed are the episode's total minus what the user holds. For example, a
            // total of 100 with 35 collected shows 65, while the amount text shows 100.
            var requireCoinAmount = GarbebexConstants.TotalCoinAmountToPassEpisodeDict[_garbebex.MainMenuController.CurrentEpisodeType] - _garbebex.UserData.GetEpisodeCoinAmount(_garbebex.MainMenuController.CurrentEpisodeType);

            TextRequireCoinText.text = string.Format(I2.Loc.ScriptLocalization.Game_CoinAmount_Requirement, requireCoinAmount);
            TextRequireCoinAmountText.text = GarbebexConstants.TotalCoinAmountToPassEpisodeDict[_garbebex.MainMenuController.CurrentEpisodeType].ToString();
        }

        public void Show()
        {
            if (_isActive)
            {
                return;
            }

            gameObject.SetActive(true);
            // The flag is set after SetActive because enabling runs ResetVariables, which clears
            // it.
            _isActive = true;

            BoardController.Show(true);
        }

        public void Hide()
        {
            // ResetVariables turns the container back on at the next enable.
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
