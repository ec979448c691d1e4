/*
 * Each LateUpdate measures how far the character camera moved since the previous frame and hands
 * that 2D delta, with one shared speed multiplier, to every registered parallax item. Items join
 * and leave through the register and unregister calls, and a second register of the same item is
 * ignored. Start must record the camera position first; otherwise the first delta would be the
 * camera's whole offset from the origin.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Level.Parallax;
using UnityEngine;

namespace Assets.Scripts.Controllers.Level.Parallax
{
	/// <summary>
	/// Moves the level's parallax items after the camera, each by its own speed.
	/// </summary>
	public class LevelParallaxController : MonoBehaviour
	{
		private readonly List<LevelParallaxItem> _levelParallaxItems = new List<LevelParallaxItem>();
		private float _parallaxSpeedMultiplier = 1f;
		private Vector2 _previousCameraPosition;

		private Transform CameraTransform
		{
			get { return Garbebex.Instance.GameController.CharacterCameraController.transform; }
		}

		private void Start()
		{
			_previousCameraPosition = CameraTransform.position;
		}

		private void LateUpdate()
		{
			Vector2 cameraPosition = CameraTransform.position;
			var delta = cameraPosition - _previousCameraPosition;
			_previousCameraPosition = cameraPosition;
			// Loops over a copy, so an item may unregister itself inside ParallaxItem without
			// breaking the loop.
			foreach (var levelParallaxItem in _levelParallaxItems.ToArray())
			{
				levelParallaxItem.ParallaxItem(delta, _parallaxSpeedMultiplier);
			}
		}

		public void RegisterLevelParallaxItem(LevelParallaxItem levelParallaxItem)
		{
			if (!_levelParallaxItems.Contains(levelParallaxItem))
			{
				_levelParallaxItems.Add(levelParallaxItem);
			}
		}

		public void UnregisterLevelParallaxItem(LevelParallaxItem levelParallaxItem)
		{
			_levelParallaxItems.Remove(levelParallaxItem);
		}

		public void SetParallaxSpeedMultiplier(float parallaxSpeedMultiplier)
		{
			_parallaxSpeedMultiplier = parallaxSpeedMultiplier;
		}
	}
}
