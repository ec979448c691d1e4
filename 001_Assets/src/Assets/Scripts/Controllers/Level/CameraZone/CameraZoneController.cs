/*
 * Links every child camera zone to the scene's character camera. While a zone reports CameraStay,
 * that zone's zoom and offset are written to the camera's override properties.
 */
using Assets.Scripts.Controllers.Camera;
using Assets.Scripts.Models.Level.CameraZone;
using UnityEngine;

namespace Assets.Scripts.Controllers.Level.CameraZone
{
	public class CameraZoneController : MonoBehaviour
	{
		private CharacterCameraController _camera;

		private CharacterCameraController Camera
		{
			get
			{
				// Unity's null check also catches a destroyed camera, which triggers a fresh
				// search.
				if (_camera == null)
				{
					_camera = FindObjectOfType<CharacterCameraController>();
				}
				return _camera;
			}
		}

		private void Start()
		{
			foreach (var zone in GetComponentsInChildren<Assets.Scripts.Models.Level.CameraZone.CameraZone>())
			{
				// A separate local for each loop pass gives each handler its own zone.
				var currentZone = zone;
				zone.CameraStay += () =>
				                   {
					                   if (Camera)
					                   {
						                   Camera.CameraZoomOverride = currentZone.ZoomLevel;
						                   Camera.CameraOffsetOverride = currentZone.Offset;
					                   }
				                   };
			}
		}
	}
}
