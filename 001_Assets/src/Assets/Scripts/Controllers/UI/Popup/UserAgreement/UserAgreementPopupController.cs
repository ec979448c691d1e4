/*
 * Agreement popup whose board opens without a close button, so the okay button is the only handler
 * here that closes it. Show resets its state itself instead of relying on OnEnable, stores an
 * optional continuation and opens the board. OnOkayButtonClick turns the popup off and then runs
 * that continuation.
 */
using System;
using Assets.Scripts.Controllers.UI.Common.Board;
using I2.Loc;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Popup.UserAgreement
{
    public class UserAgreementPopupController : MonoBehaviour
    {
        #region Public Fields
        public BoardController BoardController;
        public Transform Container;
        #endregion

        #region Private Fields
        private Garbebex _garbebex;
        private bool _isActive;
        private Action _continueAction;
        #endregion

        #region Unity Methods
        void Awake()
        {
            _garbebex = Garbebex.Instance;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Brings back the Container that Hide turned off, so a later Show has its board again.
        /// </summary>
        private void ResetVariables()
        {
            _isActive = false;

            Container.gameObject.SetActive(true);
        }

        public void Show(Action continueAction = null)
        {
            if (_isActive)
            {
                return;
            }

            ResetVariables();
            gameObject.SetActive(true);
            _isActive = true;

            // The continuation is replaced on every Show, and it stays set after the okay click
            // until the next Show.
            _continueAction = continueAction;

            BoardController.Show(false);
        }

        public void Hide()
        {
            Container.gameObject.SetActive(false);
            gameObject.SetActive(false);
            _isActive = false;
        }

        public void OnOkayButtonClick()
        {
            // The popup is hidden before the continuation runs, so a Show called from inside the
            // continuation is not blocked by _isActive.
            Hide();
            if (_continueAction != null)
            {
                _continueAction();
            }
        }
        #endregion
    }
}
