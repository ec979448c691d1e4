/*
 * Drives the in-game pause panel. Show plays a Spine entry animation followed by a looping one,
 * and Hide plays an exit animation whose completion runs the chosen follow-up action. The _shown
 * flag gates every button so only the first click after opening acts. Show sets that flag before
 * activation, so OnEnable leaves a freshly shown panel alone. Volume handling comes from
 * SettingsControllerBase.
 */
using System;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Loading;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.Game.Settings
{
	public class PauseController : SettingsControllerBase
	{
		[SpineAnimation]
		public string EntryAnimation;

		[SpineAnimation]
		public string ExitAnimation;

		[SpineAnimation]
		public string LoopAnimation;

		private Garbebex _garbebex;
		private LoadingController _loadingController;
		private SkeletonGraphic _animator;
		private bool _shown;

		protected override void Awake()
		{
			base.Awake();
			_garbebex = Garbebex.Instance;
			_loadingController = LoadingController.Instance;

			_animator = GetComponentInChildren<SkeletonGraphic>();
			// The panel starts inactive, and Show is the call that brings it up.
			gameObject.SetActive(false);
		}

		private void OnEnable()
		{
			// Show sets _shown before activating, so this path only runs when the object is
			// enabled some other way.
			if (_shown)
			{
				return;
			}
			Hide();

			if (_animator != null)
			{
				// Advances the skeleton far past the exit animation so it sits in that animation's
				// final pose instead of starting it.
				_animator.Update(1000f);
			}
		}

		private void OnDisable()
		{
		}

		private void ResetVariables()
		{
		}

		public override void Show()
		{
			base.Show();
			// This must precede SetActive; otherwise OnEnable would play the exit animation and
			// deactivate the panel again.
			_shown = true;
			gameObject.SetActive(true);
			if (_animator)
			{
				_animator.AnimationState.SetAnimation(0, EntryAnimation, false);
				// A zero delay queues the loop to follow on once the entry animation ends.
				_animator.AnimationState.AddAnimation(0, LoopAnimation, true, 0f);
			}

			GarbebexAudioController.Instance.PlayPauseMenuOpenEffect();
		}

		public void Hide(Action callback = null)
		{
			if (_animator)
			{
				var entry = _animator.AnimationState.SetAnimation(0, ExitAnimation, false);
				// Without a callback the object is deactivated at once, so the exit animation is
				// not seen. With one, deactivation waits for the animation to complete and happens
				// after the callback. Without a SkeletonGraphic neither happens, and only _shown
				// is cleared.
				if (callback != null)
				{
					entry.Complete += trackEntry =>
					                  {
						                  callback();
						                  gameObject.SetActive(false);
					                  };
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
			_shown = false;
		}

		private void RegisterEvents()
		{
		}

		private void UnregisterEvents()
		{
		}

		public void OnMainMenuButtonClicked()
		{
			if (!_shown)
				return;

			// _shown is cleared before the exit animation starts, so repeated clicks while it
			// plays are ignored.
			_shown = false;
			GarbebexAudioController.Instance.PlayGeneralButtonClickEffect();
			GameController.IsGamePaused = false;
			
			Hide(() =>
			     {
				     _loadingController.ShowLoading(LoadingController.LoadingType.OpenLevel);
				     // The handler is attached before the state change so it is in place if that
				     // change raises LevelUnloaded.
				     GameController.LevelUnloaded += ReturnToMainMenu_LevelUnloaded;
				     GameController.CurrentGameState = GameStates.AfterGame;
			     });
		}

		private void ReturnToMainMenu_LevelUnloaded(int levelId)
		{
			// The handler detaches itself so a later level unload doesn't reopen the main menu.
			// The loading screen is hidden only once the window has opened.
			GameController.LevelUnloaded -= ReturnToMainMenu_LevelUnloaded;
			_garbebex.WindowController.OpenWindow(MainWindows.MainMenu, () => _loadingController.HideLoading());
		}

		public void OnContinueButtonClicked()
		{
			if (!_shown)
				return;
			GarbebexAudioController.Instance.PlayGeneralButtonClickEffect();
			_shown = false;
			_garbebex.CommonUIController.PauseController.Hide(() => _garbebex.GameController.ResumeGame());
		}

		public void OnRestartButtonClicked()
		{
			if (!_shown)
				return;
			GarbebexAudioController.Instance.PlayGeneralButtonClickEffect();
			_shown = false;
			_garbebex.CommonUIController.PauseController.Hide(() =>
			                                             {
				                                             // This runs only after the exit animation completes,
				                                             // and the game is resumed before it is restarted.
				                                             _garbebex.GameController.ResumeGame();
				                                             _garbebex.GameController.RestartGame();
			                                             });
		}
		
		/// <summary>
		/// These are public entry points for UI events; they reapply the current slider values
		/// through the base handlers.
		/// </summary>
		public void SetEffectsVolume()
		{
			EffectVolumeValueChanged();
		}
			
		public void  SetMusicVolume()
		{
			MusicVolumeValueChanged();
		}
	}
}
