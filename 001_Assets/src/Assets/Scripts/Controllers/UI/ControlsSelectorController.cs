/*
 * Lets the player choose button or analog controls from a board that pauses the game. Show hides
 * the game UI and touch controls, pauses, and opens the board without a close button. Both choice
 * handlers store the scheme and close through the board. After its exit animation, the board's
 * BoardClosed event restores the UI, unpauses the game and runs the caller's callback.
 */
using System;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.UI.Common.Board;
using Assets.Scripts.Models.User;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    [RequireComponent(typeof(BoardController))]
    public class ControlsSelectorController : MonoBehaviour
    {
        private GameController _gameController;
        private BoardController _board;
        private Action _onClose;

        private void Awake()
        {
            _gameController = Garbebex.Instance.GameController;
            _board = GetComponent<BoardController>();

            // This handler is subscribed once, in Awake, and stays attached for the lifetime of
            // the component.
            _board.BoardClosed += () =>
            {
                _gameController.SetUIGameObjectsStatus(true);
                _gameController.TransformMobileTouchControllers.gameObject.SetActive(true);
                GameController.IsGamePaused = false;

                if (_onClose != null)
                {
                    _onClose();
                }
            };
        }

        public void Show(Action onClose = null)
        {
            _gameController.SetUIGameObjectsStatus(false);
            _gameController.TransformMobileTouchControllers.gameObject.SetActive(false);
            GameController.IsGamePaused = true;
            
            // Each Show replaces the previous callback, and a null callback means nothing extra
            // runs on close.
            _onClose = onClose;

            _board.Show(false);
        }

        public void ButtonControlsClicked()
        {
            Garbebex.Instance.UserData.CurrentControlScheme = ControlScheme.Button;
            _board.OnCloseButtonClicked();
        }

        public void JoystickControlsClicked()
        {
            Garbebex.Instance.UserData.CurrentControlScheme = ControlScheme.Analog;
            _board.OnCloseButtonClicked();
        }
    }
}
