using Assets.Scripts.Controllers.Level;
using UnityEngine;

namespace Assets.Scripts.Controllers.Camera
{
	/// <summary>
	/// Follows the current character with an offset, inside the level's camera bounds. A camera
	/// zone overrides the zoom and the offset while the character stays in it.
	/// </summary>
	[RequireComponent(typeof(UnityEngine.Camera))]
	public class CharacterCameraController : MonoBehaviour
	{
		public float HorizontalOffset;
		public float VerticalOffset;
		public float FollowSpeed = 5f;
		public float ZoomSpeed = 2f;

		private UnityEngine.Camera _camera;
		private float _defaultZoom;

		public float? CameraZoomOverride { get; set; }
		public Vector2? CameraOffsetOverride { get; set; }

		private void Awake()
		{
			_camera = GetComponent<UnityEngine.Camera>();
			_defaultZoom = _camera.orthographicSize;
		}

		private void LateUpdate()
		{
			var character = Garbebex.Instance.GameController.CurrentCharacterBehaviour;
			if (!character || !character.gameObject.activeInHierarchy)
			{
				return;
			}

			_camera.orthographicSize = Mathf.Lerp(_camera.orthographicSize, CameraZoomOverride ?? _defaultZoom, Time.deltaTime * ZoomSpeed);
			transform.position = Vector3.Lerp(transform.position, TargetPosition(character.transform.position), Time.deltaTime * FollowSpeed);

			// A zone sets its override every physics step while the character is in it.
			CameraZoomOverride = null;
			CameraOffsetOverride = null;
		}

		/// <summary>
		/// Puts the camera on the position at once.
		/// </summary>
		public void MoveCameraSharp(Vector2 position)
		{
			transform.position = TargetPosition(position);
		}

		private Vector3 TargetPosition(Vector2 characterPosition)
		{
			var offset = CameraOffsetOverride ?? new Vector2(HorizontalOffset, VerticalOffset);
			var target = characterPosition + offset;
			foreach (var cameraBounds in CameraBounds.ActiveBounds)
			{
				target.y = cameraBounds.Clamp(target.y, _camera.orthographicSize);
			}
			return new Vector3(target.x, target.y, transform.position.z);
		}
	}
}
