/*
 * Owns one level's setup and respawn flow. PrepareLevel sets the skybox and camera offsets,
 * activates level parts and environment objects, resets checkpoints to the start, places the
 * character at the starting respawn point, zeroes the coin counter and applies tints. While
 * enabled, the level listens for character death. It then respawns the character at the latest
 * checkpoint behind a loading screen and restores environment objects. It also keeps the running
 * play duration and coin count that completion analytics report.
 */
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Level.CheckPoint;
using Assets.Scripts.Controllers.Level.EnvironmentObjects;
using Assets.Scripts.Controllers.Level.LevelPart;
using Assets.Scripts.Controllers.Level.Parallax;
using Assets.Scripts.Controllers.Loading;
using Assets.Scripts.Helpers.Constants;
using Assets.Scripts.Helpers.Visual.Tint;
using Assets.Scripts.Models.Level.CheckPoint;
using GarbebexDll.Helpers.Enums;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Fabric.Answers;
using UnityEngine.Events;

namespace Assets.Scripts.Controllers.Level
{
	public class LevelController : MonoBehaviour
	{
		[HideInInspector]
		public string LevelName;
		public int LevelId;

		public Sprite SpriteSkyBox;

		public LevelPartController LevelPartController;
		public CheckPointController CheckPointController;
		public EnvironmentObjectsController EnvironmentObjectsController;
		public LevelParallaxController LevelParallaxController;

		public Color[] Tints;

		[Header("Camera Info")]
		public float CameraHorizontalOffset;
		public float CameraVerticalOffset;

		[Tooltip("Lower Camera Bounds")]
		public CameraBounds CameraBounds;

		[Tooltip("Upper Camera Bounds")]
		public CameraBounds UpperCameraBounds;

		public UnityEvent OnLevelPrepared;
		public UnityEvent OnLevelComplete;

		private GameController _gameController;
		private LoadingController _loadingController;
		/// <summary>
		/// The count is shown in the UI over the level total and changes by signed deltas through
		/// SetCollectedCoinCount.
		/// </summary>
		private int _collectedCoinCount = 0;
		/// <summary>
		/// Duration accumulates scaled frame time on every update, and nothing here resets it.
		/// </summary>
		public float Duration { get; private set; }

		private void Awake()
		{
			_gameController = Garbebex.Instance.GameController;
			_loadingController = LoadingController.Instance;
			
			// The bool argument picks which bounds instance is the upper one.
			CameraBounds.Init(false, transform);
			UpperCameraBounds.Init(true, transform);

			// Only level id 4 with a child AudioSource starts this effect, and OnDisable stops it
			// for that id.
			if (LevelId == 4 && GetComponentInChildren<AudioSource>() != null)
			{
				GarbebexAudioController.Instance.ElectricAudioSource = GetComponentInChildren<AudioSource>();
				GarbebexAudioController.Instance.PlayElectricEffect();
			}
		}

		private void OnEnable()
		{
			// Subscribing on each enable and unsubscribing on each disable keeps a disabled level
			// from handling deaths raised on the static event.
			RegisterEvents();
			// Replaces any Inspector value with the object named LevelParallax on every enable, so
			// that object must exist.
			LevelParallaxController = GameObject.Find("LevelParallax").GetComponent<LevelParallaxController>();
		}

		private void OnDisable()
		{
			if (LevelId == 4)
			{
				GarbebexAudioController.Instance.StopElectricEffect();
			}
			UnregisterEvents();
		}

		private void Update()
		{
			Duration += Time.deltaTime;
		}

		public void PrepareLevel()
		{
			SetSkyBox();
			SetCameraOffset();

			LevelPartController.gameObject.SetActive(true);
			// Environment objects must be active before the checkpoint reset, because it
			// broadcasts registration and BroadcastMessage skips inactive children.
			EnvironmentObjectsController.gameObject.SetActive(true);

			// This leaves checkpoint 1 as the current one, which the next lines use as the spawn
			// point.
			CheckPointController.ResetCheckPointItems();

			var currentCheckpoint = CheckPointController.GetAprropriateCheckpointItem();
			PlaceCharacterToAppropriatePosition(currentCheckpoint.RespawnPoint.transform.position, currentCheckpoint.CharacterHorizontalRotation, true);

			_collectedCoinCount = 0;
			SetCoinAmountText(_collectedCoinCount);

			// An empty tint list falls back to white, so SetTint always gets at least one colour.
			if (Tints.Length == 0)
			{
				Tints = new[] {Color.white};
			}

			TintManager.Instance.SetTint(Tints);

			OnLevelPrepared.Invoke();
		}

		private void PlaceCharacterToAppropriatePosition(Vector2 position, HorizontalRotation horizontalRotation, bool characterStatus)
		{
			_gameController.CurrentCharacterBehaviour.CurrentHorizontalRotation = horizontalRotation;

			// The camera object stays inactive while the character and camera are moved, then it
			// is snapped with MoveCameraSharp and reactivated.
			_gameController.CharacterCameraController.gameObject.SetActive(false);
			
			_gameController.CurrentCharacterBehaviour.transform.position = position;
			_gameController.CharacterCameraController.transform.position = position;

			_gameController.CharacterCameraController.MoveCameraSharp(position);
			_gameController.CharacterCameraController.gameObject.SetActive(true);

			// characterStatus decides whether the character ends up active, and both callers pass
			// true.
			_gameController.CurrentCharacterBehaviour.gameObject.SetActive(characterStatus);
		}

		private void SetCameraOffset()
		{
			_gameController.CharacterCameraController.HorizontalOffset = CameraHorizontalOffset;
			_gameController.CharacterCameraController.VerticalOffset = CameraVerticalOffset;
		}

		private void SetSkyBox()
		{
			_gameController.SetSkyBox(SpriteSkyBox);
		}

		private void RegisterEvents()
		{
			GameController.CharacterDeathCompleted += CharacterDeathCompleted;
		}

		private void UnregisterEvents()
		{
			GameController.CharacterDeathCompleted -= CharacterDeathCompleted;
		}

		private void CharacterDeathCompleted(BaseCharacterBehaviour baseCharacterBehaviour, CharacterDeath characterDeath)
		{
			// The respawn flow covers the screen and moves the character to the latest
			// checkpoint's respawn point. It reports the failure with that checkpoint id and
			// restores environment objects. It then fades out over one second and re-enables
			// abilities when done.
			_loadingController.ShowLoading(LoadingController.LoadingType.Common, false);

			// The parallax multiplier is raised to 100 here and set back to 1 before the method
			// returns.
			LevelParallaxController.SetParallaxSpeedMultiplier(100f);
			var currentCheckpoint = CheckPointController.GetAprropriateCheckpointItem();
			PlaceCharacterToAppropriatePosition(currentCheckpoint.RespawnPoint.transform.position, currentCheckpoint.CharacterHorizontalRotation, true);

			var parameters = new Dictionary<string, object>
			{
				{"checkpoint", currentCheckpoint.CheckpointId}
			};

			AnalyticsEvent.LevelFail(LevelId, parameters);
			Answers.LogLevelEnd(LevelId.ToString(), null, false, parameters);

			EnvironmentObjectsController.ResetAllItems();

			LevelParallaxController.SetParallaxSpeedMultiplier(1f);
			_loadingController.HideLoading(1f, () => _gameController.CurrentCharacterBehaviour.SetCharacterAbilitiesStatus(true));
		}

		public int GetCollectedCoinAmount()
		{
			return _collectedCoinCount;
		}

		public void SetCollectedCoinCount(int changeAmount)
		{
			// changeAmount is a delta, so negative values lower the count.
			_collectedCoinCount += changeAmount;
			SetCoinAmountText(_collectedCoinCount);
		}

		private void SetCoinAmountText(int coinAmount)
		{
			// Formats with thousands separators against the level's full coin amount, such as
			// 1,234/150.
			_gameController.CoinAmountText.text = $"{coinAmount:n0}/{GarbebexConstants.LevelTotalCoinAmount}";
		}
	}
}
