/*
 * Tracks a level's checkpoints and the furthest one reached. Items register themselves.
 * ResetCheckPointItems reactivates them all and falls back to checkpoint 1. SetCheckPoint only
 * moves forward: it persists the id, broadcasts environment registration, and either ends the
 * level at the final checkpoint or applies that checkpoint's ability locks to the character.
 * RegisterCheckPointItem must run before any reset or checkpoint change, since the list is created
 * there.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Models.Level.CheckPoint;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Analytics;
using Fabric.Answers;

namespace Assets.Scripts.Controllers.Level.CheckPoint
{
	public class CheckPointController : MonoBehaviour
	{
		private GameController _gameController;

		private CheckPointItem _latestCheckpointItem;

		private List<CheckPointItem> _checkPointItems;
		
		private void Awake()
		{
			_gameController = Garbebex.Instance.GameController;
		}

		public void RegisterCheckPointItem(CheckPointItem checkPointItem)
		{
			// The list is created on first registration, and duplicate items are ignored.
			if (_checkPointItems == null)
			{
				_checkPointItems = new List<CheckPointItem>();
			}

			if (_checkPointItems.Contains(checkPointItem))
			{
				return;
			}

			_checkPointItems.Add(checkPointItem);
		}

		public void ResetCheckPointItems()
		{
			foreach (var checkPoint in _checkPointItems)
			{
				checkPoint.SetStatus(true);
			}

			_latestCheckpointItem = null;
			// No sound plays here, because only ids above 1 trigger the pass effect.
			SetCheckPoint(1);
		}

		public static void DeleteCheckPointData()
		{
			if (ObscuredPrefs.HasKey("LatestCheckpoint"))
			{
				ObscuredPrefs.DeleteKey("LatestCheckpoint");
			}
		}
		
		public CheckPointItem GetAprropriateCheckpointItem()
		{
			return _latestCheckpointItem;
		}

		public CheckPointItem NextCheckpoint()
		{
			// The id plus one is used as a list index. With latest id 2, this returns the item at
			// index 3, or null when the list has three or fewer items.
			var nextCheckpoint = _latestCheckpointItem.CheckpointId + 1;
			return nextCheckpoint < _checkPointItems.Count ? _checkPointItems[nextCheckpoint] : null;
		}

		public  void SetCheckPoint(int checkpointId)
		{
			// Only forward moves count. With latest id 3, a call with 2 or 3 does nothing, while 4
			// proceeds.
			if (_latestCheckpointItem && checkpointId <= _latestCheckpointItem.CheckpointId)
				return;

			if (checkpointId > 1)
				GarbebexAudioController.Instance.PlayCheckpointPassEffect();
			
			// Find returns null when no registered item has this id, and the IsFinalCheckpoint
			// check below then throws.
			_latestCheckpointItem = _checkPointItems.Find(cp => cp.CheckpointId == checkpointId);
			ObscuredPrefs.SetInt("LatestCheckpoint", checkpointId);

			// Broadcasts to environment objects so they register with EnvironmentObjectsController
			// at this checkpoint. Its stored entries are what ResetAllItems later restores.
			_gameController.CurrentLevelController.EnvironmentObjectsController.RegisterAllItems();

			if (_latestCheckpointItem.IsFinalCheckpoint)
			{
				var onCompleteEvent = Garbebex.Instance.GameController.CurrentLevelController.OnLevelComplete;
				var levelId = Garbebex.Instance.GameController.CurrentLevelController.LevelId;

				var parameters = new Dictionary<string, object>
				{
					{"coin_amount", _gameController.CurrentLevelController.GetCollectedCoinAmount()},
					{"duration", _gameController.CurrentLevelController.Duration},
				};

				AnalyticsEvent.LevelComplete(levelId, parameters);
				Answers.LogLevelEnd(levelId.ToString(), null, true, parameters);

				// GetPersistentEventCount counts only listeners assigned in the Inspector, not
				// ones added at runtime. A level with only runtime listeners therefore falls
				// through to FinishGame.
				if (onCompleteEvent.GetPersistentEventCount() > 0)
				{
					onCompleteEvent.Invoke();
				}
				else
				{
					_gameController.FinishGame();
				}
			}
			else
			{
				// Set locks on character based on checkpoint
				ApplyCheckPointLocksToCharacter(_gameController.CurrentCharacterBehaviour);
			}
		}

		public bool IsCheckPointValid(int checkpointId)
		{
			if (_latestCheckpointItem && checkpointId <= _latestCheckpointItem.CheckpointId)
				return false;

			// Mirrors the guard in SetCheckPoint and also rejects the starting checkpoint. With no
			// latest item, 1 gives false and 2 gives true.
			return checkpointId > 1;
		}

		public void ApplyCheckPointLocksToCharacter(Behaviours.Characters.BaseCharacterBehaviour characterBehaviour)
		{
			if (characterBehaviour == null)
			{
				return;
			}

			foreach (var abilityState in characterBehaviour.AbilityStates)
			{
				// Each ability's key selects one bit of the lock flags, and a set bit locks that
				// ability. With flags 4 (binary 100), the ability whose key is 2 gets State false
				// and the rest get true. A latest checkpoint must exist.
				abilityState.Value.State = ((_latestCheckpointItem.AbilityLockFlags & (1 << (byte)abilityState.Key)) == 0);
			}
		}
	}
}
