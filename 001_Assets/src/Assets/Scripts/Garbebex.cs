using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Input;
using Assets.Scripts.Controllers.Level.CheckPoint;
using Assets.Scripts.Controllers.MainMenu;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.Window;
using Assets.Scripts.Models.User;
using GarbebexDll.Helpers.Enums;
using GarbebexDll.Hero;
using GarbebexDll.Stat;
using UnityEngine;

namespace Assets.Scripts
{
	/// <summary>
	/// The root of the main scene: holds the user's data, the heroes and characters, and the
	/// scene's controllers, and opens the main menu.
	/// </summary>
	public class Garbebex : MonoBehaviour
	{
		[Serializable]
		public class CharacterPrefabsDictionary : SerializableDictionary<CharacterTypes, BaseCharacterBehaviour>
		{
		}

		/// <summary>
		/// A hero's final stats, as set in the scene.
		/// </summary>
		[Serializable]
		public class HeroStats
		{
			public CharacterTypes CharacterType;
			public float MovementSpeed;
			public float JumpHeight;
			public int JumpCount;
		}

		public static Garbebex Instance;

		#region Public Fields
		public GameController GameController;
		public WindowController WindowController;
		public CommonUIController CommonUIController;
		public MainMenuController MainMenuController;
		public MainMenuParallaxController MainMenuParallaxController;
		public Camera ParallaxCamera;
		public InputController InputController;
		public CharacterPrefabsDictionary CharactersDictionary;
		public List<HeroStats> Heroes;
		#endregion

		#region Properties
		public UserData UserData { get; private set; }
		public Dictionary<CharacterTypes, Hero> HeroesDictionary { get; private set; }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			Instance = this;
			UserData = new UserData();
			HeroesDictionary = Heroes.ToDictionary(heroStats => heroStats.CharacterType, heroStats => new Hero
			{
				Character = new GarbebexDll.Character.Character {CharacterType = heroStats.CharacterType},
				FinalCharacterStats = new Stat
				{
					MovementSpeed = heroStats.MovementSpeed,
					JumpHeight = heroStats.JumpHeight,
					JumpCount = heroStats.JumpCount
				}
			});
		}

		private void Start()
		{
			WindowController.OpenWindow(MainWindows.MainMenu);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Clears all saved progress: levels, coins and the checkpoint reached.
		/// </summary>
		public void ResetUserProgress()
		{
			UserData.DeleteUserData();
			CheckPointController.DeleteCheckPointData();
		}
		#endregion
	}
}
