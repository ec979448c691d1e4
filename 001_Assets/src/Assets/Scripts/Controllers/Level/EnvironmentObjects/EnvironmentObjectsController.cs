/*
 * Keeps per-level registries of box obstacles and coins, each mapped to a reset-state record.
 * Items are added once with an empty record. Later calls with a position and active flag overwrite
 * that record. ResetAllItems hands each record back to its item.
 */
using Assets.Scripts.Helpers.Common;
using Assets.Scripts.Models.Game.Collidable.Obstacle.Box;
using Assets.Scripts.Models.Level.Coin;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.Level.EnvironmentObjects
{
	public class EnvironmentObjectsController : MonoBehaviour
	{
		/// <summary>
		/// The dictionary is public and handed out by reference through GetBoxItems, so outside
		/// code sees and can change the live entries.
		/// </summary>
		public Dictionary<BaseBoxObstacleItem, RegisterEnvObjArgs> _boxObjectsDict = new Dictionary<BaseBoxObstacleItem, RegisterEnvObjArgs>();
		public Dictionary<CoinItem, RegisterEnvObjActivenessArgs> _coinObjectsDict = new Dictionary<CoinItem, RegisterEnvObjActivenessArgs>();

		public void RegisterBoxItem(BaseBoxObstacleItem baseBoxObstacleItem)
		{
			// Repeated registration keeps the existing record.
			if (_boxObjectsDict.ContainsKey(baseBoxObstacleItem))
				return;

			_boxObjectsDict.Add(baseBoxObstacleItem, new RegisterEnvObjArgs());
		}

		public void RegisterBoxItem(BaseBoxObstacleItem baseBoxObstacleItem, Vector2 currentPos, bool isActive)
		{
			// Only items already added by the one-argument overload are updated; unknown items are
			// ignored.
			if (!_boxObjectsDict.ContainsKey(baseBoxObstacleItem))
				return;
			_boxObjectsDict[baseBoxObstacleItem].SetResetEnvObjArgs(currentPos, isActive);
		}

		public Dictionary<BaseBoxObstacleItem, RegisterEnvObjArgs> GetBoxItems()
		{
			return _boxObjectsDict;
		}

		public void RegisterCoinItem(CoinItem coinItem)
		{
			if (_coinObjectsDict.ContainsKey(coinItem))
				return;

			_coinObjectsDict.Add(coinItem, new RegisterEnvObjArgs());
		}

		public void RegisterCoinItem(CoinItem coinItem, Vector2 currentPos,bool isActive)
		{
			if (!_coinObjectsDict.ContainsKey(coinItem))
				return;
			
			_coinObjectsDict[coinItem].SetResetEnvObjArgs(currentPos,isActive);
		}

		public Dictionary<CoinItem, RegisterEnvObjActivenessArgs> GetCoinItems()
		{
			return _coinObjectsDict;
		}

		public void RegisterAllItems()
		{
			// Reaches every active child with a RegisterToEnvironmentObjects method; BroadcastMessage
			// skips inactive ones.
			BroadcastMessage("RegisterToEnvironmentObjects");
		}

		public void ResetAllItems()
		{
            // Items are reset in dictionary order, boxes before coins.
            foreach (var item in _boxObjectsDict)
            {
				item.Key.ResetBoxItem(item.Value);
            }

			foreach (var item in _coinObjectsDict)
			{
				item.Key.ResetCoinItem(item.Value);
			}
		}
	}
}
