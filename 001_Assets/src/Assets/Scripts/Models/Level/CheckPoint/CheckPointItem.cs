using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Level.CheckPoint;
using Assets.Scripts.Models.Game.Collidable;
using Assets.Scripts.Models.Particle.ParticleItem;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Models.Level.CheckPoint
{
	/// <summary>
	/// Trigger-driven checkpoint; registers with the parent CheckPointController in Awake, so it
	/// must sit under one in the hierarchy.
	/// </summary>
	public class CheckPointItem : CollidableObject
	{
		[HideInInspector] public int AbilityLockFlags;
		public int CheckpointId;
		public bool IsFinalCheckpoint;
		public Transform RespawnPoint;
		public HorizontalRotation CharacterHorizontalRotation = HorizontalRotation.Right;
		public Transform ParticlePoint;
		public Collider2D _coliider;
		private CheckPointController _checkPointController;
		private CheckPointParticleItem _checkPointParticleItem;

		/// <summary>
		/// Object identifier.
		/// </summary>
		public override ObjectTypes ObjectType
		{
			get { return ObjectTypes.CheckPoint; }
		}

		/// <summary>
		/// Called by Unity immediately when script instance loads.
		/// </summary>
		private void Awake()
		{
			_coliider = GetComponent<Collider2D>();
			_checkPointController = GetComponentInParent<CheckPointController>();
			// Registration happens before ResetVariables, so the controller sees the object before
			// it is renamed.
			_checkPointController.RegisterCheckPointItem(this);
			ResetVariables();
		}

		/// <summary>
		/// Resets the variables.
		/// </summary>
		private void ResetVariables()
		{
			// CheckpointId must be set in the inspector before Awake runs, or every item gets
			// named with the default 0.
			transform.name = string.Format("CheckPointItem-{0}", CheckpointId);
		}

		/// <summary>
		/// Sets the status.
		/// </summary>
		/// <param name="isActive">True if activate.</param>
		public void SetStatus(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		/// <summary>
		/// Triggers when a gameobject in same layer with this gameobject has collision.
		/// </summary>
		/// <param name="collision2D">Collision2D object.</param>
		public override void OnCollisionEnter2D(Collision2D collision2D)
		{
		}

		/// <summary>
		/// Triggers when a gameobject in same layer with this gameobject is in trigger.
		/// </summary>
		/// <param name="otherCollider2D">Collision2D object</param>
		public override void OnTriggerEnter2D(Collider2D otherCollider2D)
		{
			// Triggers outside the game cycle are ignored, so touching a checkpoint during a pause
			// or a transition does nothing.
			if (GameController.CurrentGameState != GameStates.GameCycle)
				return;

			var otherCollidable = otherCollider2D.transform.GetComponent<ICollidable>();
			if (otherCollidable == null)
				return;

			var targetObjectType = otherCollidable.ObjectType;
			switch (targetObjectType)
			{
				case ObjectTypes.Character:
					// The particle only plays when the controller reports the id as valid, but
					// SetCheckPoint below is called either way.
					if (_checkPointController.IsCheckPointValid(CheckpointId))
					{
						if (ParticlePoint != null)
						{
							_checkPointParticleItem = Garbebex.Instance.GameController.ParticleSpawnController.GetCheckPointParticle(transform, ParticlePoint.transform.position, Vector2.zero, Vector3.one);
						}
						else
						{
							// Without a ParticlePoint the effect spawns at the collider's
							// lower-left bounds corner.
							_checkPointParticleItem = Garbebex.Instance.GameController.ParticleSpawnController.GetCheckPointParticle(transform, _coliider.bounds.min, Vector2.zero, Vector3.one);
						}
						// The pooled particle is handed back to the spawner after 3 seconds.
						Garbebex.Instance.GameController.ParticleSpawnController.RecycleCheckPointParticle(_checkPointParticleItem, 3.0f);
					}

					_checkPointController.SetCheckPoint(CheckpointId);
					break;
			}
		}

		/// <summary>
		/// Handles raycast operations for the gameobject.
		/// </summary>
		public override void RaycastOperations()
		{
		}
	}
}
