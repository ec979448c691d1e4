using System.Collections.Generic;
using Assets.Scripts.Models.Level.LevelPart;
using UnityEngine;

namespace Assets.Scripts.Controllers.Level.LevelPart
{
	/// <summary>
	/// Keeps the contents of the part the character is in, and of its neighbours, on; the
	/// others are off, and their environment objects are given back.
	/// </summary>
	public class LevelPartController : MonoBehaviour
	{
		private readonly List<LevelPartItem> _levelPartItems = new List<LevelPartItem>();
		private readonly HashSet<LevelPartItem> _levelPartItemsWithEnvironmentObjects = new HashSet<LevelPartItem>();

		public void RegisterLevelPartItem(LevelPartItem levelPartItem)
		{
			if (!_levelPartItems.Contains(levelPartItem))
			{
				_levelPartItems.Add(levelPartItem);
			}
		}

		public void SetAppropriateLevelPartItemsContentsStatus(int levelPartId)
		{
			foreach (var levelPartItem in _levelPartItems)
			{
				var isNear = Mathf.Abs(levelPartItem.LevelPartId - levelPartId) <= 1;
				levelPartItem.SetLevelPartItemContentsStatus(isNear);
				if (!levelPartItem.EnvironmentGameObject)
				{
					continue;
				}
				if (!isNear)
				{
					levelPartItem.DestroyEnvironmentObjects();
					_levelPartItemsWithEnvironmentObjects.Remove(levelPartItem);
				}
				else if (_levelPartItemsWithEnvironmentObjects.Add(levelPartItem))
				{
					levelPartItem.CreateEnvironmentObjects();
				}
			}
		}
	}
}
