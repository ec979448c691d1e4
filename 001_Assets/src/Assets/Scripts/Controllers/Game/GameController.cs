/*
 * Drives a level's lifetime through static state and events. LoadLevel loads the level's scene
 * additively on the coroutine host, spawns the character on the first load, prepares the level and
 * enters GameCycle. Setting CurrentGameState to AfterGame unloads that scene and deactivates the
 * character, and both restart and finish do this before moving on. KillCharacter raises
 * CharacterDeathStarted at once and CharacterDeathCompleted a second later, but the second only if
 * the game is still in its cycle.
 */
using System;
using System.Collections;
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Behaviours.Characters.GarbebexParticleBehaviour;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Camera;
using Assets.Scripts.Controllers.Common;
using Assets.Scripts.Controllers.Level;
using Assets.Scripts.Controllers.Loading;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Tutorial.SkillTutorial;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Runs the game part: loads a level's scene, puts the character in it, kills and revives
	/// the character, pauses, restarts and finishes the level, and unloads it again.
	/// </summary>
	public class GameController : MonoBehaviour
	{
		/// <summary>
		/// Seconds between the death's start event and its completion event.
		/// </summary>
		private const float CharacterDeathDuration = 1f;
		/// <summary>
		/// Seconds the character celebrates before level select opens.
		/// </summary>
		private const float LevelFinishDuration = 2f;

		#region Public Fields
		public CharacterCameraController CharacterCameraController;
		public ParticleSpawnController ParticleSpawnController;
		public SkillTutorialController SkillTutorialController;
		public AnalogTypeSwitcher Joystick;
		public Button ButtonPause;
		public Button ButtonLookAround;
		public Transform TransformMobileTouchControllers;
		public TextMeshProUGUI CoinAmountText;
		public GameObject[] UIGameObjects;
		public SpriteRenderer SkyBoxSpriteRenderer;
		#endregion

		#region Private Fields
		/// <summary>
		/// Static, yet reset by Awake, so a new controller starts outside the game and unpaused.
		/// </summary>
		private static GameStates _currentGameState = GameStates.BeforeGame;
		private static bool _isGamePaused;
		private Garbebex _garbebex;
		/// <summary>
		/// Name of the loaded scene, kept so UnloadLevel can unload it. It is "Level" plus the id,
		/// so level 3 is Level3.
		/// </summary>
		private string _currentLevelSceneName;
		/// <summary>
		/// Guards against a second death while one is still running.
		/// </summary>
		private bool _isCharacterDying;
		#endregion

		#region Events
		public static event Action<int> LevelLoaded;
		public static event Action<int> LevelUnloaded;
		public static event Action<LevelController> LevelChanged;
		public static event Action<BaseCharacterBehaviour, CharacterDeath> CharacterDeathStarted;
		public static event Action<BaseCharacterBehaviour, CharacterDeath> CharacterDeathCompleted;
		#endregion

		#region Properties
		/// <summary>
		/// Setting AfterGame leaves the level: its scene is unloaded and LevelUnloaded raised.
		/// </summary>
		public static GameStates CurrentGameState
		{
			get { return _currentGameState; }
			set
			{
				_currentGameState = value;
				if (value == GameStates.AfterGame)
				{
					// Only AfterGame triggers the unload; other states are simply stored.
					Garbebex.Instance.GameController.UnloadLevel();
				}
			}
		}

		/// <summary>
		/// A paused game stands still: time stops.
		/// </summary>
		public static bool IsGamePaused
		{
			get { return _isGamePaused; }
			set
			{
				_isGamePaused = value;
				// Pausing works through the time scale, so physics, scaled timers and
				// WaitForSeconds delays stop too.
				Time.timeScale = value ? 0f : 1f;
			}
		}

		public BaseCharacterBehaviour CurrentCharacterBehaviour { get; private set; }
		public LevelController CurrentLevelController { get; private set; }
		public bool IsGameRestarted { get; private set; }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			_garbebex = Garbebex.Instance;
			_currentGameState = GameStates.BeforeGame;
			_isGamePaused = false;
		}
		#endregion

		#region Level
		public void LoadLevel(int levelId)
		{
			// The loading runs on the shared host, so it does not depend on this object being
			// active.
			CoroutineController.StartChildCoroutine(LoadLevelOperation(levelId));
		}

		private IEnumerator LoadLevelOperation(int levelId)
		{
			_currentLevelSceneName = "Level" + levelId;
			var asyncOperation = SceneManager.LoadSceneAsync(_currentLevelSceneName, LoadSceneMode.Additive);
			// Polls each frame until the additive load has finished.
			yield return new WaitUntil(() => asyncOperation.isDone);

			// The level's objects wake once it is the current level, since they register with it.
			var levelRoot = SceneManager.GetSceneByName(_currentLevelSceneName).GetRootGameObjects()[0];
			CurrentLevelController = levelRoot.GetComponentInChildren<LevelController>(true);
			CurrentLevelController.LevelName = _currentLevelSceneName;
			// The character is created once, and later loads reuse the same instance.
			if (!CurrentCharacterBehaviour)
			{
				CurrentCharacterBehaviour = Instantiate(_garbebex.CharactersDictionary[_garbebex.UserData.CurrentCharacterType], transform, false);
				GarbebexAudioController.Instance.CharacterAudioListener = CurrentCharacterBehaviour.GetComponent<AudioListener>();
			}
			levelRoot.SetActive(true);
			FireLevelChanged(CurrentLevelController);
			_garbebex.WindowController.OpenWindow(MainWindows.Game);
			SetUIGameObjectsStatus(true);
			TransformMobileTouchControllers.gameObject.SetActive(true);

			// Level preparation runs only after the root is active and the level has been
			// announced.
			CurrentLevelController.PrepareLevel();
			CurrentCharacterBehaviour.ResetVelocity();
			CurrentCharacterBehaviour.SetCharacterAbilitiesStatus(true);
			_garbebex.UserData.LastPlayedLevelId = levelId;

			// Assigned to the field, not the property, so the setter's AfterGame handling is
			// bypassed.
			_currentGameState = GameStates.GameCycle;
			FireLevelLoaded(levelId);
			// Cleared only after LevelLoaded, so its listeners can still tell a restart from a
			// fresh load.
			IsGameRestarted = false;
			LoadingController.Instance.HideLoading();
		}

		private void UnloadLevel()
		{
			// With no level loaded, setting AfterGame again or before any level does nothing more.
			if (!CurrentLevelController)
			{
				return;
			}

			// The id is read before the controller is cleared, so LevelUnloaded can carry it.
			var levelId = CurrentLevelController.LevelId;
			// The unload is started but not awaited, so the events below fire while it is still
			// running.
			SceneManager.UnloadSceneAsync(_currentLevelSceneName);
			CurrentLevelController = null;
			FireLevelChanged(null);
			if (CurrentCharacterBehaviour)
			{
				CurrentCharacterBehaviour.gameObject.SetActive(false);
			}
			SetUIGameObjectsStatus(false);
			TransformMobileTouchControllers.gameObject.SetActive(false);
			FireLevelUnloaded(levelId);
		}

		public void SetUIGameObjectsStatus(bool status)
		{
			foreach (var uiGameObject in UIGameObjects)
			{
				uiGameObject.SetActive(status);
			}
		}

		public void SetSkyBox(Sprite sprite)
		{
			SkyBoxSpriteRenderer.sprite = sprite;
		}

		public void PauseGame()
		{
			// Pausing applies only during the game cycle and only when not already paused.
			if (CurrentGameState != GameStates.GameCycle || IsGamePaused)
			{
				return;
			}

			IsGamePaused = true;
			_garbebex.CommonUIController.PauseController.Show();
		}

		public void ResumeGame()
		{
			IsGamePaused = false;
		}

		/// <summary>
		/// Loads the same level again; IsGameRestarted tells the listeners of the unload so.
		/// </summary>
		public void RestartGame()
		{
			// Read before AfterGame clears CurrentLevelController.
			var levelId = CurrentLevelController.LevelId;
			IsGameRestarted = true;
			LoadingController.Instance.ShowLoading(LoadingController.LoadingType.OpenLevel, false);
			// The unload runs right here inside the setter, and the reload starts just after it on
			// the coroutine host.
			CurrentGameState = GameStates.AfterGame;
			LoadLevel(levelId);
		}

		/// <summary>
		/// The level is done: its best coins and the progress are saved, the character
		/// celebrates, then the player goes back to level select, or sees the game's end after
		/// the last level.
		/// </summary>
		public void FinishGame()
		{
			var levelId = CurrentLevelController.LevelId;
			_garbebex.UserData.SetLevelCoinAmount(levelId, CurrentLevelController.GetCollectedCoinAmount());
			_garbebex.UserData.MaxAchievedLevelId = levelId;

			// Switching abilities off also clears IsAttemptingMove, and with the velocity zeroed,
			// FindStatus can reach Happy.
			CurrentCharacterBehaviour.SetCharacterAbilitiesStatus(false);
			CurrentCharacterBehaviour.ResetVelocity();
			CurrentCharacterBehaviour.Celebrate();
			GarbebexAudioController.Instance.PlayLevelFinishCelebrateEffect();

			// Uses the captured levelId, since CurrentLevelController is gone once AfterGame
			// unloads the level.
			CoroutineController.DoAfterGivenTime(LevelFinishDuration, () =>
			{
				LoadingController.Instance.ShowLoading(LoadingController.LoadingType.OpenLevel);
				CurrentGameState = GameStates.AfterGame;
				_garbebex.WindowController.OpenWindow(MainWindows.LevelSelect, () =>
				{
					// An id at or above the total level count marks the last level. For example,
					// with a total of 20, finishing level 20 opens the end popup.
					if (levelId >= Helpers.Constants.GarbebexConstants.TotalLevelCount)
					{
						_garbebex.CommonUIController.PopupController.GameFinishPopupController.Show();
					}
				});
				LoadingController.Instance.HideLoading();
			});
		}
		#endregion

		#region Character
		public void KillCharacter(CharacterDeath characterDeath)
		{
			// Deaths outside the cycle, or while one is already in progress, are ignored.
			if (CurrentGameState != GameStates.GameCycle || _isCharacterDying)
			{
				return;
			}

			_isCharacterDying = true;
			// Captured so the completion reaches the same character even if the current one
			// changes in the meantime.
			var characterBehaviour = CurrentCharacterBehaviour;
			GarbebexAudioController.Instance.PlayCharacterDeathEffect(characterDeath);
			FireCharacterDeathStarted(characterBehaviour, characterDeath);

			CoroutineController.DoAfterGivenTime(CharacterDeathDuration, () =>
			{
				_isCharacterDying = false;
				// If the level was left during the death, the completion is not raised. Unloading
				// deactivated the character, so its OnDisable has already cleared its death flag.
				if (CurrentGameState == GameStates.GameCycle)
				{
					FireCharacterDeathCompleted(characterBehaviour, characterDeath);
				}
			});
		}
		#endregion

		#region Fire Events
		/// <summary>
		/// The Fire methods check for subscribers, since invoking an event with none would throw.
		/// </summary>
		private void FireLevelLoaded(int levelId)
		{
			if (LevelLoaded != null)
				LevelLoaded(levelId);
		}

		private void FireLevelUnloaded(int levelId)
		{
			if (LevelUnloaded != null)
				LevelUnloaded(levelId);
		}

		private void FireLevelChanged(LevelController levelController)
		{
			if (LevelChanged != null)
				LevelChanged(levelController);
		}

		private void FireCharacterDeathStarted(BaseCharacterBehaviour characterBehaviour, CharacterDeath characterDeath)
		{
			if (CharacterDeathStarted != null)
				CharacterDeathStarted(characterBehaviour, characterDeath);
		}

		private void FireCharacterDeathCompleted(BaseCharacterBehaviour characterBehaviour, CharacterDeath characterDeath)
		{
			if (CharacterDeathCompleted != null)
				CharacterDeathCompleted(characterBehaviour, characterDeath);
		}
		#endregion
	}
}
