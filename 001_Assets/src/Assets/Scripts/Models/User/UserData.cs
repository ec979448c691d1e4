/*
 * Keeps the player's progress and settings in ObscuredPrefs. The constructor loads each value
 * through its property setters, which write it back, and every later set is saved at once. Coin
 * counts are stored under one key per level id and copied into LevelCoinAmounts, but the level and
 * episode coin reads go to the prefs, not the dictionary. DeleteUserData deletes the progress keys
 * and then runs the same loading path again.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using GarbebexDll.Helpers.Enums;

using Assets.Scripts.Helpers.Constants;

using System;
using System.Collections.Generic;

namespace Assets.Scripts.Models.User {
	public class UserData {
		public UserData() {
			Initialize();
		}

        private const string ControlsPrefName = "ControlSetting";

		private int _maxAchievedLevelId;
		private int _lastPlayedLevelId;
		private CharacterTypes _currentCharacterType;
		private ControlScheme _currentControlScheme;
		private bool _isCoinCheckDisable;

		public Dictionary<int, int> LevelCoinAmounts;

		public event Action<ControlScheme> ControlsChanged;

		/// <summary>
		/// Only moves upward: a value at or below the current one is dropped without being written.
		/// </summary>
		public int MaxAchievedLevelId {
			get {
				return _maxAchievedLevelId;
			}
			set {
				if (_maxAchievedLevelId >= value)
					return;

				_maxAchievedLevelId = value;
				ObscuredPrefs.SetInt("MaxAchievedLevelId", _maxAchievedLevelId);
			}
		}

		public int LastPlayedLevelId {
			get {
				return _lastPlayedLevelId;
			}
			set {
				_lastPlayedLevelId = value;
				ObscuredPrefs.SetInt("LastPlayedLevelId", _lastPlayedLevelId);
			}
		}

		public CharacterTypes CurrentCharacterType {
			get {
				return _currentCharacterType;
			}
			set {
				_currentCharacterType = value;
				ObscuredPrefs.SetInt("CurrentCharacterType", (int)_currentCharacterType);
			}
		}

		public ControlScheme CurrentControlScheme {
			get{
				return _currentControlScheme;
			}
			set{
				// Equal values return early, so neither the pref write nor ControlsChanged
				// happens. On load, a stored scheme equal to the field's default enum value
				// therefore raises nothing.
				if(CurrentControlScheme == value)
					return;

				_currentControlScheme = value;
				ObscuredPrefs.SetString(ControlsPrefName, CurrentControlScheme.ToString());
                if (ControlsChanged != null)
				    ControlsChanged(CurrentControlScheme);
			}
		}

		public bool IsCoinCheckDisable {
			set{ _isCoinCheckDisable = value; }
			get{ return _isCoinCheckDisable; }
		}

		private void Initialize() {
			MaxAchievedLevelId = ObscuredPrefs.GetInt("MaxAchievedLevelId", 0);
			LastPlayedLevelId = ObscuredPrefs.GetInt("LastPlayedLevelId", 0);
			CurrentCharacterType = (CharacterTypes)ObscuredPrefs.GetInt("CurrentCharacterType", (int)CharacterTypes.Garbebex);
			LevelCoinAmounts = DeserializeLevelCoinAmountDictionary();
            // Enum.Parse throws if the stored string names no ControlScheme member.
            CurrentControlScheme = (ControlScheme)Enum.Parse(typeof(ControlScheme), ObscuredPrefs.GetString(ControlsPrefName, ControlScheme.Analog.ToString()));
		}

		private Dictionary<int, int> DeserializeLevelCoinAmountDictionary() {
			var dictionary = new Dictionary<int, int>();
			for(int levelId = 1; levelId <= GarbebexConstants.TotalLevelCount; levelId++) {
				dictionary.Add(levelId, GetLevelCoinAmount(levelId));
			}
			return dictionary;
		}

		/// <summary>
		/// Keeps the best result per level by comparing against the stored pref, not the
		/// dictionary. With 5 stored, passing 3 leaves 5, and the pref is rewritten with 5 anyway.
		/// </summary>
		public void SetLevelCoinAmount(int levelId, int coinAmount) {
			if(!LevelCoinAmounts.ContainsKey(levelId)) {
				LevelCoinAmounts.Add(levelId, 0);
			}
			if(GetLevelCoinAmount(levelId) < coinAmount) {
				LevelCoinAmounts[levelId] = coinAmount;
			}
			ObscuredPrefs.SetInt("LevelCoinAmount_" + levelId, LevelCoinAmounts[levelId]);
		}

		public int GetEpisodeCoinAmount(EpisodeTypes episodeType) {
			var totalCoinAmount = 0;
			var index = (int)episodeType;
			if (index <= GarbebexConstants.EpisodeCount) {
				// Episode index 2 sums levels 8, 7, 6 and 5, index 3 levels 12 to 9; above 3 it returns 0.
				var lastLevelId = index * GarbebexConstants.LevelCountInEachEpisode;
				for(int i = lastLevelId; i > lastLevelId - GarbebexConstants.LevelCountInEachEpisode; i--) {
					totalCoinAmount += GetLevelCoinAmount(i);
				}
			}

			return totalCoinAmount;
		}

		public int GetLevelCoinAmount(int levelId) {
			return ObscuredPrefs.GetInt("LevelCoinAmount_" + levelId, 0);
		}

		public void ClearLevelCoinAmount(int levelId) {
			ObscuredPrefs.DeleteKey("LevelCoinAmount_" + levelId);
		}

		/// <summary>
		/// Integer division of the highest level by the episode size: a quotient of 0 or 1 gives 1,
		/// 2 gives 2, 3 gives 3, and anything larger falls through to 1.
		/// </summary>
		public int GetMaxAchievedEpisodeId() {
			if (MaxAchievedLevelId / GarbebexConstants.LevelCountInEachEpisode < 1)
				return 1;
			if (MaxAchievedLevelId / GarbebexConstants.LevelCountInEachEpisode > 1 && MaxAchievedLevelId / GarbebexConstants.LevelCountInEachEpisode <= 2)
				return 2;
			if (MaxAchievedLevelId / GarbebexConstants.LevelCountInEachEpisode > 2 && MaxAchievedLevelId / GarbebexConstants.LevelCountInEachEpisode <= 3)
				return 3;
			
			return 1;
		}

		public bool IsCollectedCoinAmountEnoughToPassNextLevel(EpisodeTypes episodeType) {
			// Episode3 also needs MaxAchievedLevelId to reach TotalLevelCount. The dictionary
			// indexer throws for an episode with no threshold entry.
			return IsCoinCheckDisable || (GetEpisodeCoinAmount(episodeType) >= GarbebexConstants.TotalCoinAmountToPassEpisodeDict[episodeType]
				&& !(episodeType == EpisodeTypes.Episode3 && MaxAchievedLevelId < GarbebexConstants.TotalLevelCount));
		}

		public void DeleteUserData() {
			ObscuredPrefs.DeleteKey("MaxAchievedLevelId");
			ObscuredPrefs.DeleteKey("LastPlayedLevelId");
			// Set to -1 so the upward-only setter in Initialize accepts the reloaded 0. The
			// character type and control scheme keys are not deleted, so they reload unchanged.
			_maxAchievedLevelId = -1;
			for(int levelId = 1; levelId <= GarbebexConstants.TotalLevelCount; levelId++) {
				ClearLevelCoinAmount(levelId);
			}
			Initialize();
		}
	}
}
