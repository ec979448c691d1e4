using Assets.Scripts.Controllers.Level.CheckPoint;
using Assets.Scripts.Controllers.Level.Parallax;
using Assets.Scripts.Helpers.Common;
using Assets.Scripts.Models.Level.LevelPart;
using GarbebexDll.Helpers.Enums;
using GarbebexDll.Helpers.Extensions;
using UnityEngine;

namespace Assets.Scripts.Models.Level.Parallax
{
	/// <summary>
	/// Background layer that eases toward an offset of its own position scaled by the camera
	/// position.
	/// </summary>
	public class LevelParallaxItem : MonoBehaviour
	{
		[Space(10)] public HorizontalRotation HorizontalRotation;

		[Space(10)][Range(0.0f, 100.0f)] public float ParallaxSpeed;

		[Space(10)] [Header("Please Give Values Between 0-1. This works like normalized Vector!")]
		public Vector2 ParallaxMultiplier;

		private LevelParallaxController _levelParallaxController;
		private Vector3 _initialPos;

		//This is done in order to easily see the speed value on editor 
		private const float _parallaxMaxSpeed = 100f;
		/// <summary>
		/// Turns ParallaxSpeed into a lerp factor: speed 0 gives 100*0.01 = 1 (an instant jump),
		/// while 100 gives 0 (no movement).
		/// </summary>
		private const float _parallaxLerpMultiplier = 0.010f;

		/// <summary>
		/// Called by Unity immediately when script instance loads.
		/// </summary>
		private void Awake()
		{
			_levelParallaxController = GetComponentInParent<LevelParallaxController>();
			_levelParallaxController.RegisterLevelParallaxItem(this);
		}

		private void Start()
		{
			// Captured in Start, so ResetParallaxVariables restores the position after the first
			// frame and not the scene value.
			_initialPos = transform.position;
		}

		/// <summary>
		/// Sets the parallax item status.
		/// </summary>
		/// <param name="isActive">True if get active.</param>
		public void SetParallaxItemStatus(bool isActive)
		{
			gameObject.SetActive(isActive);

			// Toggling before Awake has found the controller only changes visibility.
			if (!_levelParallaxController)
				return;

			if (isActive)
				_levelParallaxController.RegisterLevelParallaxItem(this);
			else
				_levelParallaxController.UnregisterLevelParallaxItem(this);
		}

		/// <summary>
		/// Reset variables for pooling
		/// </summary>
		public void ResetParallaxVariables()
		{
			transform.position = _initialPos;
		}

		/// <summary>
		/// Update Parallax item position.
		/// </summary>
		/// <param name="targetPos">Camera Position</param>
		/// <param name="parallaxSpeedMultiplier">Speed Multiplier</param>
		public void ParallaxItem(Vector2 targetPos, float parallaxSpeedMultiplier = 1f)
		{
			// The HorizontalRotation enum value is cast to int and used as the sign and scale of
			// the offset; e.g. targetPos (10,4) with multiplier (0.5,0) moves the target by 5 on x
			// times that value.
			Vector2 posToTransition = transform.position.ToVector2() + (((int)HorizontalRotation) * new Vector2(targetPos.x * ParallaxMultiplier.x, targetPos.y * ParallaxMultiplier.y));
			// Multipliers above 1 can push the factor past 1, where Vector2.Lerp clamps it.
			float speed = (_parallaxMaxSpeed - ParallaxSpeed) * parallaxSpeedMultiplier * _parallaxLerpMultiplier;
			transform.position = Vector2.Lerp(transform.position, posToTransition, speed);
		}
	}
}
