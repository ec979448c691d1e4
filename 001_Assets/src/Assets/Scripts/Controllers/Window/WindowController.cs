/*
 * Manages the menu's main windows and a row of parallax screens. OpenWindow and CloseWindow turn
 * window objects on and off by their MainWindows key and raise opening, opened, closing and closed
 * events around each change. The parallax methods move a 1-based CurrentWindowId, then tween the
 * UI camera and parallax camera to the matching slide position. Changing the id raises
 * WindowChanged, and landing on an episode screen also raises the static ParallaxWindowChanged
 * with its episode. Moving forward into a later episode is blocked with a coin popup until enough
 * coins from the previous episode are collected.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Common;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Models.Window;
using GarbebexDll.Helpers.Enums;

namespace Assets.Scripts.Controllers.Window
{
	public class WindowController : MonoBehaviour
	{

        public Image ImageBackgroundMask;
        public List<GarbebexWindow> GarbebexWindows;
        public List<RectTransform> ParallaxWindowsList;

        private Garbebex _garbebex;
        private int _currentWindowId;
        /// <summary>
        /// Tracks the parallax screen now in view; ids map to list index id - 1.
        /// </summary>
        private RectTransform currentParalaxWindow;

		#region Variables
		public MainWindows PreviousWindow { get; set; }
		public MainWindows CurrentWindow { get; set; }

        #endregion
        #region Events
        public event Action<MainWindows> WindowOpening;
        public event Action<MainWindows> WindowOpened;
        public event Action<MainWindows> WindowClosing;
        public event Action<MainWindows> WindowClosed;
        public event Action<ParallaxWindows> WindowChanged;
        public static event Action<EpisodeTypes> ParallaxWindowChanged; 
        #endregion

        /// <summary>
        /// WindowChanged fires only when the value really changes, so setting the same id twice
        /// raises one event.
        /// </summary>
        public int CurrentWindowId
        {
            get { return _currentWindowId; }
            set
            {
                if (_currentWindowId == value)
                {
                    return;
                }
                _currentWindowId = value;
                if (WindowChanged != null)
                {
                    WindowChanged((ParallaxWindows)value);
                }
            }
        }

        #region Unity Methods

        private void Awake()
        {
            _garbebex = Garbebex.Instance;
        }

        // Use this for initialization
        private void Start ()
        {
            // Starts on the second list entry, index 1, which matches the MainMenu id set next
            // under the id - 1 mapping.
            currentParalaxWindow = _garbebex.WindowController.ParallaxWindowsList[1];
            CurrentWindowId = (byte) ParallaxWindows.MainMenu;
        }
		#endregion
		#region Custom Methods
		private GarbebexWindow GetWindow(MainWindows window)
		{
			// Returns the first window whose key matches; when none does, Find gives null and
			// callers log and bail out.
			return GarbebexWindows.Find(mw => mw.Window == window);
		}

		private void ArrangeUIObjects(MainWindows openingWindow)
		{
		}

		public void OpenWindow(MainWindows window, Action actionToInvoke = null)
        {

			//Check if it is about to open the same window
			PreviousWindow = CurrentWindow;
				
			// PreviousWindow is already updated above, even if this lookup fails and the method
			// returns.
			GarbebexWindow garbebexWindow = GetWindow(window);
			// Unity's null check also catches destroyed windows, not just missing ones.
			if (!garbebexWindow)
            {
                Debug.LogWarning("WindowController.cs >> GarbebexWindow is null for > " + window);
				return;
			}
            // Order: opening event, activate, record current, close the previous window if it
            // differs, run the callback, then the opened event.
            FireWindowOpening(window);
            garbebexWindow.gameObject.SetActive (true);
			CurrentWindow = window;
			if(PreviousWindow != CurrentWindow)
				CloseWindow(PreviousWindow);
            
            if (actionToInvoke != null)
            {
                actionToInvoke();
            }

            FireWindowOpened(window);
        }

        public void OpenWindowWithParallax(MainWindows window, WindowParallaxDirections windowParallaxDirection, Action actionToInvoke = null)
        {
            // This overload shows the background mask, activates the window and records it, but
            // does not close the previous window, run the callback or raise an opened event.
            PreviousWindow = CurrentWindow;
            GarbebexWindow garbebexWindow = GetWindow(window);
            if (!garbebexWindow)
            {
                Debug.LogWarning("WindowController.cs >> GarbebexWindow is null for > " + window);
                return;
            }

            ShowBackgroundMask();
            FireWindowOpening(window);
            garbebexWindow.gameObject.SetActive(true);
            CurrentWindow = window;
        }

        public void OpenWindowWithParallax(ParallaxWindows parallaxWindow, WindowParallaxDirections windowParallaxDirection, Action actionToInvoke = null)
        {
            CurrentWindowId = (byte) parallaxWindow;
            // Both lists are 1-based by id: screen id n uses ParallaxWindowsList[n - 1] and slide
            // position n - 1.
            var parallaxWindowTransform = _garbebex.WindowController.ParallaxWindowsList[(byte) parallaxWindow - 1];
            var parallaxSlidePosition = _garbebex.MainMenuParallaxController.ParallaxSlidePositions[CurrentWindowId - 1];
            // The UI camera and the parallax camera tween to the same x over one second, so they
            // stay in step.
            LeanTween.moveLocalX(_garbebex.CommonUIController.UICamera.gameObject, parallaxSlidePosition, 1f);
            LeanTween.moveLocalX(_garbebex.ParallaxCamera.gameObject, parallaxSlidePosition, 1f);
            currentParalaxWindow = parallaxWindowTransform;
        }

        public void OpenWindowWithParallax(WindowParallaxDirections windowParallaxDirection, Action actionToInvoke = null)
        {
            if (windowParallaxDirection == WindowParallaxDirections.Right)
            {
                // Right moves to a lower id, left to a higher one; ids start at 1.
                if (CurrentWindowId - 1 < 1)
                {
                    return;
                }

                CurrentWindowId--;
            }
            else
            {
                if (CurrentWindowId + 1 > ParallaxWindowsList.Count)
                {
                    return;
                }

                // Episode screens sit at id = episode + 2, as
                // OpenSpecificEpisodeWindowWithParallax shows, so id - 2 here is the episode of
                // the screen being left.
                var prevEpisodeType = (EpisodeTypes)(CurrentWindowId - 2);
                // Only moves that land beyond the first episode screen are gated on collected
                // coins; failing the check shows the coin popup and leaves the id unchanged.
                if (CurrentWindowId + 1 > (int) ParallaxWindows.Episode1 && !_garbebex.UserData.IsCollectedCoinAmountEnoughToPassNextLevel(prevEpisodeType))
                {
                    _garbebex.CommonUIController.PopupController.RequireCoinPopupController.Show();
                    return;
                }
                CurrentWindowId++;
            }
            // Returns early if the new zero-based index is negative or greater than the slide
            // position count, after the id has already changed.
            if (CurrentWindowId - 1 < 0 || CurrentWindowId - 1 > _garbebex.MainMenuParallaxController.ParallaxSlidePositions.Count)
            {
                return;
            }

            FireParallaxWindowChanged(CurrentWindowId);

            // The gold indicator appears half a second after arriving on the first episode screen
            // and hides on any screen before it; on later screens it is left as it is.
            if (CurrentWindowId == (int) ParallaxWindows.Episode1)
            {
                CoroutineController.DoAfterGivenTime(.5f, _garbebex.MainMenuController.EpisodeGoldIndicator.Show);
            }
            else if(CurrentWindowId < (int) ParallaxWindows.Episode1)
            {
                _garbebex.MainMenuController.EpisodeGoldIndicator.Hide();
            }

            var parallaxSlidePosition = _garbebex.MainMenuParallaxController.ParallaxSlidePositions[CurrentWindowId - 1];
            LeanTween.moveLocalX(_garbebex.CommonUIController.UICamera.gameObject, parallaxSlidePosition, 1f);
            LeanTween.moveLocalX(_garbebex.ParallaxCamera.gameObject, parallaxSlidePosition, 1f);

            var parallaxWindowTransform = _garbebex.WindowController.ParallaxWindowsList[CurrentWindowId - 1];
            currentParalaxWindow = parallaxWindowTransform;
        }

        public void OpenSpecificEpisodeWindowWithParallax(EpisodeTypes episodeType, Action actionToInvoke = null)
        {
            // Jumps straight to an episode's screen with no coin check; this runs the same bounds,
            // event, indicator and camera steps as the directional overload.
            CurrentWindowId = (int)episodeType + 2;

            if (CurrentWindowId - 1 < 0 || CurrentWindowId - 1 > _garbebex.MainMenuParallaxController.ParallaxSlidePositions.Count)
            {
                return;
            }

            FireParallaxWindowChanged(CurrentWindowId);

            if (CurrentWindowId == (int) ParallaxWindows.Episode1)
            {
                CoroutineController.DoAfterGivenTime(.5f, _garbebex.MainMenuController.EpisodeGoldIndicator.Show);
            }
            else if (CurrentWindowId < (int) ParallaxWindows.Episode1)
            {
                _garbebex.MainMenuController.EpisodeGoldIndicator.Hide();
            }

            var parallaxSlidePosition = _garbebex.MainMenuParallaxController.ParallaxSlidePositions[CurrentWindowId - 1];
            LeanTween.moveLocalX(_garbebex.CommonUIController.UICamera.gameObject, parallaxSlidePosition, 1f);
            LeanTween.moveLocalX(_garbebex.ParallaxCamera.gameObject, parallaxSlidePosition, 1f);

            var parallaxWindowTransform = _garbebex.WindowController.ParallaxWindowsList[CurrentWindowId - 1];
            currentParalaxWindow = parallaxWindowTransform;
        }

		public void CloseWindow(MainWindows window, Action actionToInvoke = null)
		{

			GarbebexWindow garbebexWindow = GetWindow(window);
			if (!garbebexWindow)
			{
				Debug.LogWarning("WindowController.cs >> GarbebexWindow is null for > " + window);
				return;
			}

		    FireWindowClosing(window);

			// Closing always hides the background mask, whichever window is closed.
			garbebexWindow.gameObject.SetActive (false);

            HideBackgroundMask();

            if (actionToInvoke != null)
            {
                actionToInvoke();
            }

            FireWindowClosed(window);
		}	

        private void ShowBackgroundMask()
        {
            ImageBackgroundMask.gameObject.SetActive(true);
        }

        private void HideBackgroundMask()
        {
            ImageBackgroundMask.gameObject.SetActive(false);
        }

		/// <summary>
		/// Only changes the CurrentWindow value; no window is opened or closed here.
		/// </summary>
		public void BackButtonClicked()
		{
			if(CurrentWindow == MainWindows.Settings || CurrentWindow == MainWindows.LevelSelect)
				CurrentWindow = MainWindows.MainMenu;
			else if(CurrentWindow == MainWindows.Game)
				CurrentWindow = MainWindows.LevelSelect;
		}

        private void FireWindowOpening(MainWindows window)
        {
            if (WindowOpening != null)
            {
                WindowOpening(window);
            }
        }

        private void FireWindowOpened(MainWindows window)
        {
            if (WindowOpened != null)
            {
                WindowOpened(window);
            }
        }

        private void FireWindowClosing(MainWindows window)
        {
            if (WindowClosing != null)
            {
                WindowClosing(window);
            }
        }

        private void FireWindowClosed(MainWindows window)
        {
            if (WindowClosed != null)
            {
                WindowClosed(window);
            }
        }

        private void FireParallaxWindowChanged(int currentWindowId)
        {
            // Screens before the first episode raise no episode event.
            if (currentWindowId < (int) ParallaxWindows.Episode1)
            {
                return;
            }
            EpisodeTypes episodeTypes = EpisodeTypes.Episode1;
            switch (currentWindowId)
            {
                case (int)ParallaxWindows.Episode1:
                    episodeTypes = EpisodeTypes.Episode1;
                    break;
                case (int) ParallaxWindows.Episode2:
                    episodeTypes = EpisodeTypes.Episode2;
                    break;
                case (int) ParallaxWindows.Episode3:
                    episodeTypes = EpisodeTypes.Episode3;
                    break;
                case (int) ParallaxWindows.Episode4:
                    // The fourth episode screen maps to FinalEpisode; an id with no matching case
                    // keeps the Episode1 default.
                    episodeTypes = EpisodeTypes.FinalEpisode;
                    break;
            }

            if (ParallaxWindowChanged != null)
            {
                ParallaxWindowChanged(episodeTypes);
            }
        }
        #endregion
	}
}
