using System.Collections.Generic;
using Assets.Scripts.Controllers.Loading;
using Assets.Scripts.Models.LevelSelect.LevelPin;
using UnityEngine;

namespace Assets.Scripts.Controllers.LevelSelect
{
	/// <summary>
	/// The level select window: knows its pins and starts the level a pin asks for.
	/// </summary>
	public class LevelSelectController : MonoBehaviour
	{
		private readonly List<LevelPinItem> _levelPinItems = new List<LevelPinItem>();

		public void RegisterLevelPinItem(LevelPinItem levelPinItem)
		{
			if (!_levelPinItems.Contains(levelPinItem))
			{
				_levelPinItems.Add(levelPinItem);
			}
		}

		public void LoadLevel(int levelId)
		{
			LoadingController.Instance.ShowLoading(LoadingController.LoadingType.OpenLevel);
			Garbebex.Instance.GameController.LoadLevel(levelId);
		}
	}
}
