/*
 * One shared instance keeps every registered tinted object and pushes a colour to each one, both
 * when it registers and to all of them whenever SetTint swaps the palette.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Helpers.Visual.Tint
{
	/// <summary>
	/// The level's tint colours, handed to every tinted object.
	/// </summary>
	public class TintManager
	{
		public static readonly TintManager Instance = new TintManager();

		private readonly List<TintedObject> _tintedObjects = new List<TintedObject>();
		private Color[] _tints = { Color.white };

		public void SetTint(Color[] tints)
		{
			_tints = tints;
			foreach (var tintedObject in _tintedObjects.ToArray())
			{
				Apply(tintedObject);
			}
		}

		public void Register(TintedObject tintedObject)
		{
			if (!_tintedObjects.Contains(tintedObject))
			{
				_tintedObjects.Add(tintedObject);
			}
			Apply(tintedObject);
		}

		public void Unregister(TintedObject tintedObject)
		{
			_tintedObjects.Remove(tintedObject);
		}

		private void Apply(TintedObject tintedObject)
		{
			// An index outside the palette is clamped to its ends: with three tints, index 5 takes
			// the third and -1 the first.
			tintedObject.SetColor(_tints[Mathf.Clamp(tintedObject.TintIndex, 0, _tints.Length - 1)]);
		}
	}
}
