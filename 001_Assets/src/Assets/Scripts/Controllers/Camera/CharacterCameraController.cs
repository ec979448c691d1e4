using Assets.Scripts.Controllers.Level;
using UnityEngine;

namespace Assets.Scripts.Controllers.Camera
{
	/// <summary>
	/// Follows the current character with an offset, inside the level's camera bounds. A camera
	/// zone overrides the zoom and the offset while the character stays in it. Looking around
	/// pans it sideways.
	/// </summary>
	[RequireComponent(typeof(UnityEngine.Camera))]
	public class CharacterCameraController : MonoBehaviour
	{
		public float HorizontalOffset;
		public float VerticalOffset;
		public float FollowSpeed = 5f;
		public float ZoomSpeed = 2f;
		public float LookAroundDistance = 4f;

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
			// Looking around, the Move axis pans the camera sideways; letting go brings it back.
			var lookAround = character.CurrentStatus == CharacterStatus.Look
				? Garbebex.Instance.InputController.PlayerInput.GetAxis("Move") * LookAroundDistance
				: 0f;
			var target = TargetPosition((Vector2)character.transform.position + Vector2.right * lookAround);
			transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * FollowSpeed);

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
