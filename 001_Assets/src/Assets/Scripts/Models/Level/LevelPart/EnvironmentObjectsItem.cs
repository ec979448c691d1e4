/*
 * Pooled spawn item for a level part's environment objects; instantiating it renames it from
 * ItemName and Index and enables it and its optional coin container.
 */
using Assets.Solrivan.SolrivanSpawnManager;
using GarbebexDll.Helpers.Enums;
using GarbebexDll.Helpers.Extensions;
using UnityEngine;

namespace Assets.Scripts.Models.Level.LevelPart
{
	public class EnvironmentObjectsItem : SolrivanSpawnItem
	{
		public Transform CoinsTransform;

		public override void InstantiateItem()
		{
			transform.name = string.Format("{0}_{1}", ItemName, Index);
			gameObject.SetActive(true);
			if (CoinsTransform != null)
				CoinsTransform.gameObject.SetActive(true);
		}
	}
}
