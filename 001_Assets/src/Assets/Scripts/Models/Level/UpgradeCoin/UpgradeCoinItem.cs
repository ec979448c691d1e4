using System;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Common;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Level;
using Assets.Scripts.Helpers.Common;
using Assets.Scripts.Models.Game.Collidable;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Models.Level.UpgradeCoin
{
	/// <summary>
	/// Ability coin; touching it hides the coin, plays its particle for 3 seconds and shows that
	/// ability's tutorial.
	/// </summary>
	[RequireComponent(typeof(CircleCollider2D))]
	public class UpgradeCoinItem : CollidableObject
	{
		public CharacterAbilityTypes CharacterAbilityType;

		private const float TakenOpacity = 0f;

		public GameObject UpgradeCoinParticle;

		/// <summary>
		/// Is the coin active.
		/// </summary>
		[HideInInspector]
		public bool IsActive;

		private GameController _gameController;
		private SpriteRenderer SpriteRendererCoin;
		private CircleCollider2D _circleCollider2D;
		private Color _enabledCoinColor;
		private Color _disabledCoinColor;
		private ObjectTypes _objectType;

		/// <summary>
		/// Object identifier.
		/// </summary>
		public override ObjectTypes ObjectType
		{
			// Never assigned, so it always returns the enum's default value.
			get { return _objectType; }
		}

		/// <summary>
		/// Called by Unity immediately when script instance loads.
		/// </summary>
		private void Awake()
		{
			_gameController = Garbebex.Instance.GameController;
			_circleCollider2D = GetComponent<CircleCollider2D>();
			SpriteRendererCoin = GetComponent<SpriteRenderer>();
			_enabledCoinColor = SpriteRendererCoin.color;
			// The taken colour is the scene colour with alpha 0, captured once in Awake.
			_disabledCoinColor = _enabledCoinColor;
			_disabledCoinColor.a = TakenOpacity;
			ResetVariables();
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
					// Nothing re-enables the coin in this class, so it stays taken unless
					// SetCoinStatus(true) is called from outside.
					SetCoinStatus(false);
					UpgradeCoinParticle.SetActive(true);
					_gameController.CurrentCharacterBehaviour.AbilityStates[CharacterAbilityType].State = true;

					_gameController.SkillTutorialController.ShowTutorial(CharacterAbilityType);
					CoroutineController.DoAfterGivenTime(3.0f, () => { UpgradeCoinParticle.SetActive(false); });
					break;
			}
		}

		/// <summary>
		/// Sets the coin status.
		/// </summary>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
		public void SetCoinStatus(bool isActive)
		{
			IsActive = isActive;
			_circleCollider2D.enabled = isActive;
			SpriteRendererCoin.color = isActive ? _enabledCoinColor : _disabledCoinColor;
		}

		/// <summary>
		/// Resets the variables.
		/// </summary>
		private void ResetVariables()
		{
			SpriteRendererCoin.color = _enabledCoinColor;
			SetCoinStatus(true);
		}

		/// <summary>
		/// Handles raycast operations for the gameobject.
		/// </summary>
		public override void RaycastOperations()
		{
		}
	}
}
