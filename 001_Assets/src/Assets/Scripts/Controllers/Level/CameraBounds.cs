using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.Level
{
	/// <summary>
	/// A level's lower or upper edge for the camera: the camera's view never crosses its height.
	/// </summary>
	public class CameraBounds : MonoBehaviour
	{
		public static readonly List<CameraBounds> ActiveBounds = new List<CameraBounds>();

		public bool IsUpper { get; private set; }

		public void Init(bool isUpper, Transform levelTransform)
		{
			IsUpper = isUpper;
			transform.SetParent(levelTransform, true);
		}

		private void OnEnable()
		{
			ActiveBounds.Add(this);
		}

		private void OnDisable()
		{
			ActiveBounds.Remove(this);
		}

		/// <summary>
		/// The camera height that keeps a view of that half height on this bound's side.
		/// </summary>
		public float Clamp(float cameraY, float halfHeight)
		{
			var boundY = transform.position.y;
			return IsUpper ? Mathf.Min(cameraY, boundY - halfHeight) : Mathf.Max(cameraY, boundY + halfHeight);
		}
	}
}
