using UnityEngine;

namespace Assets.Scripts.Helpers.Visual.Tint
{
	/// <summary>
	/// An object that takes one of the level's tint colours.
	/// </summary>
	public abstract class TintedObject : MonoBehaviour
	{
		public int TintIndex;

		protected virtual void Start()
		{
			TintManager.Instance.Register(this);
		}

		protected virtual void OnDestroy()
		{
			TintManager.Instance.Unregister(this);
		}

		public abstract void SetColor(Color col);
	}
}
