using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Level;
using Assets.Scripts.Helpers.Common;
using Assets.Scripts.Models.Game.Collidable;
using Assets.Scripts.Models.Particle.ParticleItem;
using UnityEngine;

namespace Assets.Scripts.Models.Level.Coin
{
	/// <summary>
	/// Coin collected by the hero; its collider is turned off while taken so it cannot trigger
	/// twice.
	/// </summary>
	[RequireComponent(typeof(CircleCollider2D))]
	public class CoinItem : CollidableObject
	{
		private const float TakenOpacity = 0f;

		public int CoinId;
		public SpriteRenderer SpriteRendererCoin;
		public GameObject GameObjectToEnableWhenTaken;

		/// <summary>
		/// Object identifier.
		/// </summary>
		public override ObjectTypes ObjectType
		{
			get { return ObjectTypes.Coin; }
		}

		/// <summary>
		/// Is the coin active.
		/// </summary>
		[HideInInspector]
		public bool IsActive;

		private LevelController _levelController;
		private CircleCollider2D _circleCollider2D;
		private int _currentLevelId;
		private CoinParticleItem _coinParticleItem;

		/// <summary>
		/// Called by Unity immediately when script instance loads.
		/// </summary>
		private void Awake()
		{
			// Reads CurrentLevelController in Awake, so the level controller must exist before any
			// coin is loaded.
			_levelController = Garbebex.Instance.GameController.CurrentLevelController;
			_circleCollider2D = GetComponent<CircleCollider2D>();
			// Alpha is forced to 1 here and again in ResetVariables, keeping the prefab's RGB
			// values.
			SpriteRendererCoin.color = new Color(SpriteRendererCoin.color.r, SpriteRendererCoin.color.g, SpriteRendererCoin.color.b, 1);
			ResetVariables();
			// Registered after ResetVariables, so the controller first sees the coin as active.
			_levelController.EnvironmentObjectsController.RegisterCoinItem(this);

			Animator animator = GetComponentInChildren<Animator>();
			// CullCompletely stops the animator entirely while off screen.
			if (animator)
				animator.cullingMode = AnimatorCullingMode.CullCompletely;
		}

		/// <summary>
		/// Called by Unity when GameObject sets to active.
		/// </summary>
		private void OnEnable()
		{
			_currentLevelId = _levelController.LevelId;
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
			if (GameController.CurrentGameState != GameStates.GameCycle)
				return;
			
			var otherCollidable = otherCollider2D.transform.GetComponent<ICollidable>();
			if (otherCollidable == null)
				return;

			var targetObjectType = otherCollidable.ObjectType;
			switch (targetObjectType)
			{
				case ObjectTypes.Character:
					GarbebexAudioController.Instance.PlayCoinCollectAudio();
					_coinParticleItem = Garbebex.Instance.GameController.ParticleSpawnController.GetCoinParticle(transform, transform.position, Vector2.zero, Vector3.one);
					Garbebex.Instance.GameController.ParticleSpawnController.RecycleCoinParticle(_coinParticleItem, 3.0f);
					// Adds one to the level's collected count; ResetCoinItem takes it back off.
					_levelController.SetCollectedCoinCount(1);
					// Disables the collider, so the same coin cannot add to the count again until
					// it is reset.
					SetCoinStatus(false);
					break;
			}
		}

		/// <summary>
		/// Handles raycast operations for the gameobject.
		/// </summary>
		public override void RaycastOperations()
		{
		}

		/// <summary>
		/// Resets the variables.
		/// </summary>
		private void ResetVariables()
		{
			transform.name = string.Format("CoinItem-{0}", CoinId);
			Color color = SpriteRendererCoin.color;
			color.a = 1f;
			SpriteRendererCoin.color = color;
			SetCoinStatus(true);
		}

		/// <summary>
		/// Sets the coin status.
		/// </summary>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
		public void SetCoinStatus(bool isActive)
		{
			IsActive = isActive;
			_circleCollider2D.enabled = isActive;
			Color color = SpriteRendererCoin.color;
			color.a = isActive ? 1f : TakenOpacity;
			SpriteRendererCoin.color = color;
			if (GameObjectToEnableWhenTaken)
				GameObjectToEnableWhenTaken.SetActive(!isActive);
		}

		public virtual void ResetCoinItem(RegisterEnvObjActivenessArgs registerEnvObjActivenessArg)
		{
			// Decrements only when a taken coin becomes active again; resetting an already active
			// coin or keeping a taken one leaves the count as it is.
			if (!IsActive && registerEnvObjActivenessArg.IsActive)
				_levelController.SetCollectedCoinCount(-1);
			
			SetCoinStatus(registerEnvObjActivenessArg.IsActive);
		}

		public virtual void RegisterToEnvironmentObjects()
		{
			// Reports position and current state, which the controller can later feed back through
			// ResetCoinItem.
			_levelController.EnvironmentObjectsController.RegisterCoinItem(this, transform.position, IsActive);
		}
	}
}
