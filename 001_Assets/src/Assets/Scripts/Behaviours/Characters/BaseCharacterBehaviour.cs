/*
 * Keeps the state of a playable character that its ability components read and write: body
 * velocity, facing, movement stats taken from the chosen hero, ability toggles and heat. Each
 * frame Update derives a CharacterStatus from that state by a fixed priority and pushes changes to
 * the animator and to a static event, while FixedUpdate records fall speed and advances the heat.
 * While enabled, the character listens to GameController's death events: a started death freezes
 * it and switches abilities off, and a completed death clears its transient flags. Abilities are
 * looked up by type through a dictionary built in Awake from the serialized list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Behaviours.Characters.Abilities;
using Assets.Scripts.Behaviours.Characters.Abilities.Action;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.Animator.Character;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters
{
	/// <summary>
	/// A playable character: holds its body's velocity, its facing, its abilities and their
	/// states, and the status that follows what it does, which drives its animator.
	/// </summary>
	[RequireComponent(typeof(Rigidbody2D), typeof(CollidableCharacter))]
	public class BaseCharacterBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Seconds of uninterrupted Stand before FindStatus switches to Bored.
		/// </summary>
		private const float BoredTime = 5f;
		/// <summary>
		/// Seconds during which Celebrate keeps Happy as the status while the character is idle.
		/// </summary>
		private const float CelebrateTime = 2f;
		/// <summary>
		/// Heat lost per second away from anything hot. Heat runs from 0 to 1, so a full bar cools
		/// off in 1 / 0.5 = 2 seconds.
		/// </summary>
		private const float HeatCoolingSpeed = .5f;
		/// <summary>
		/// Body speed along x above which a character that is not trying to move still counts as
		/// moving.
		/// </summary>
		private const float StandVelocityThreshold = .1f;

		#region Events
		/// <summary>
		/// Static, so listeners hear every character. The args are the character, its previous
		/// status and its new one.
		/// </summary>
		public static event Action<BaseCharacterBehaviour, CharacterStatus, CharacterStatus> CharacterStatusChangedEvent;
		public static event Action<MoveStatus> MoveStatusChanged;
		#endregion

		#region Public Fields
		public CharacterAnimatorController Animator;
		public CharacterTintObject CharacterTintObject;
		public Color HeatColor = new Color(1f, .3f, .2f);
		/// <summary>
		/// Awake turns this list into AbilityStates, so two entries of one ability type make
		/// ToDictionary throw.
		/// </summary>
		public List<CharacterAbilityState> Abilities;
		#endregion

		#region Private Fields
		private Rigidbody2D _rigidbody2D;
		private HorizontalRotation _currentHorizontalRotation = HorizontalRotation.Right;
		/// <summary>
		/// Last speed set through ApplyHorizontalVelocity, kept apart from the body's velocity,
		/// which physics may change. ResetVelocity zeroes both.
		/// </summary>
		private float _horizontalVelocity;
		private float _initialGravityScale;
		/// <summary>
		/// Time the status last became Stand, also reset on enable. The Bored check measures from
		/// it.
		/// </summary>
		private float _standStartTime;
		private float _celebrateEndTime;
		/// <summary>
		/// Current heat from 0 to 1. It is the lerp factor of the tint, and a value of 1 kills.
		/// </summary>
		private float _heat;
		private bool _isDead;
		private bool _abilitiesEnabled = true;
		#endregion

		#region Properties
		public CollidableCharacter CollidableCharacter { get; private set; }
		public Dictionary<CharacterAbilityTypes, CharacterAbilityState> AbilityStates { get; private set; }

		public bool CanMove { get; set; } = true;
		public bool IsAttemptingMove { get; set; }
		public bool IsSticking { get; set; }
		public bool IsSliding { get; set; }
		public bool IsCharging { get; set; }

		public float CurrentMovementSpeed { get; set; }
		public float CurrentJumpHeight { get; set; }
		public int CurrentJumpCount { get; set; }

		public float LastFallSpeed { get; private set; }
		/// <summary>
		/// Heat gain per second requested for the next physics step. UpdateHeat consumes it and
		/// sets it back to 0, so a source must set it every step to keep heating.
		/// </summary>
		public float Hot { get; set; }

		public CharacterStatus CurrentStatus { get; private set; } = CharacterStatus.Stand;
		public HorizontalRotation PreviousHorizontalRotation { get; private set; } = HorizontalRotation.Left;
		public VerticalRotation CurrentVerticalRotation { get; set; }

		/// <summary>
		/// Turning keeps the other way as the previous facing; the body is mirrored to face it.
		/// </summary>
		public HorizontalRotation CurrentHorizontalRotation
		{
			get { return _currentHorizontalRotation; }
			set
			{
				if (value == HorizontalRotation.None || value == _currentHorizontalRotation)
					return;
				PreviousHorizontalRotation = _currentHorizontalRotation;
				_currentHorizontalRotation = value;
				var scale = transform.localScale;
				// The enum's integer value multiplies the magnitude of the x scale, so its sign
				// decides which way the body is mirrored.
				scale.x = Mathf.Abs(scale.x) * (int)value;
				transform.localScale = scale;
			}
		}
		#endregion

		#region Unity Methods
		protected virtual void Awake()
		{
			_rigidbody2D = GetComponent<Rigidbody2D>();
			_initialGravityScale = _rigidbody2D.gravityScale;
			CollidableCharacter = GetComponent<CollidableCharacter>();

			// The hero of the chosen character type gives the speed and the jumps.
			var hero = Garbebex.Instance.HeroesDictionary[Garbebex.Instance.UserData.CurrentCharacterType];
			CurrentMovementSpeed = hero.FinalCharacterStats.MovementSpeed;
			CurrentJumpHeight = hero.FinalCharacterStats.JumpHeight;
			CurrentJumpCount = hero.FinalCharacterStats.JumpCount;

			AbilityStates = Abilities.ToDictionary(ability => ability.AbilityType);
			foreach (var abilityState in Abilities)
			{
				// Locking or unlocking an ability in the list takes effect at once through
				// ApplyAbilityState.
				abilityState.StateChangedEvent += (item, state) => ApplyAbilityState(item);
			}
		}

		protected virtual void OnEnable()
		{
			// Restarts the Bored countdown each time the character is enabled.
			_standStartTime = Time.time;
			GameController.CharacterDeathStarted += GameController_CharacterDeathStarted;
			GameController.CharacterDeathCompleted += GameController_CharacterDeathCompleted;
		}

		protected virtual void OnDisable()
		{
			// Leaving the level ends a death that had no time to complete.
			_isDead = false;
			GameController.CharacterDeathStarted -= GameController_CharacterDeathStarted;
			GameController.CharacterDeathCompleted -= GameController_CharacterDeathCompleted;
		}

		protected virtual void FixedUpdate()
		{
			if (!CollidableCharacter.IsOnGround)
			{
				// Updated only while airborne, so after landing it holds the vertical speed of the
				// last step in the air.
				LastFallSpeed = _rigidbody2D.velocity.y;
			}
			UpdateHeat();
		}

		protected virtual void Update()
		{
			SetStatus(FindStatus());
		}
		#endregion

		#region Status
		/// <summary>
		/// Checks run in priority order, so Dead beats everything and Stand is the fallback. For
		/// example, a character sliding in the air reports Slide, not Jump.
		/// </summary>
		private CharacterStatus FindStatus()
		{
			if (_isDead)
				return CharacterStatus.Dead;
			if (IsCharging)
				return CharacterStatus.Charge;
			if (IsSticking)
				return CharacterStatus.Stick;
			if (IsSliding)
				return CharacterStatus.Slide;
			if (!CollidableCharacter.IsOnGround)
				return CharacterStatus.Jump;
			if (IsAttemptingMove && CollidableCharacter.IsFrontSideOnObstacle)
				return CharacterStatus.Pushing;
			if (IsAttemptingMove || Mathf.Abs(_rigidbody2D.velocity.x) > StandVelocityThreshold)
				return CharacterStatus.Move;
			if (Time.time < _celebrateEndTime)
				return CharacterStatus.Happy;
			if (CanMove && Garbebex.Instance.InputController.PlayerInput.GetButton("LookAround"))
				return CharacterStatus.Look;
			// Once Bored, the status stays Bored until a higher check wins. From Stand it takes
			// BoredTime seconds, so a character standing since 10 s turns Bored at 15 s.
			if (CurrentStatus == CharacterStatus.Bored || CurrentStatus == CharacterStatus.Stand && Time.time - _standStartTime >= BoredTime)
				return CharacterStatus.Bored;
			return CharacterStatus.Stand;
		}

		private void SetStatus(CharacterStatus status)
		{
			if (status == CurrentStatus)
				return;
			var previousStatus = CurrentStatus;
			CurrentStatus = status;
			// Every entry into Stand restarts the Bored timer.
			if (status == CharacterStatus.Stand)
				_standStartTime = Time.time;
			// The status goes to the animator as an integer parameter, so the enum's values must
			// match the animator's conditions.
			if (Animator && Animator.CharacterAnimator)
				Animator.CharacterAnimator.SetInteger("Status", (int)status);
			if (CharacterStatusChangedEvent != null)
				CharacterStatusChangedEvent(this, previousStatus, status);
		}

		public void Celebrate()
		{
			_celebrateEndTime = Time.time + CelebrateTime;
		}

		public void FireMoveStatusChanged(MoveStatus moveStatus)
		{
			if (MoveStatusChanged != null)
				MoveStatusChanged(moveStatus);
		}
		#endregion

		#region Abilities
		public BaseAbility GetAbilityScript(CharacterAbilityTypes characterAbilityType)
		{
			CharacterAbilityState abilityState;
			// Returns null for a type that is not in the list.
			return AbilityStates.TryGetValue(characterAbilityType, out abilityState) ? abilityState.GetBaseAbility() : null;
		}

		/// <summary>
		/// Switches every ability on or off; a locked ability stays off.
		/// </summary>
		public void SetCharacterAbilitiesStatus(bool status)
		{
			_abilitiesEnabled = status;
			// Disabling also drops the move intent, so FindStatus no longer reports Move or
			// Pushing because of it.
			if (!status)
				IsAttemptingMove = false;
			foreach (var ability in GetComponents<BaseAbility>())
			{
				ability.enabled = status;
			}
			foreach (var abilityState in Abilities)
			{
				// Reapplies the lock states after the blanket switch above, so locked abilities
				// are turned back off.
				ApplyAbilityState(abilityState);
			}
		}

		private void ApplyAbilityState(CharacterAbilityState abilityState)
		{
			var ability = abilityState.GetBaseAbility();
			if (!ability)
				return;
			// A locked jump stays enabled and only loses its double jump. Its CanDoubleJump is set
			// from the lock state, never from the global switch.
			var jumpAbility = ability as JumpAbility;
			if (jumpAbility)
				jumpAbility.CanDoubleJump = abilityState.State;
			else
				ability.enabled = _abilitiesEnabled && abilityState.State;
		}

		public void SetControlLock(bool isLocked)
		{
			foreach (var controlLockable in GetComponents<IControlLockable>())
			{
				controlLockable.ControlLock = isLocked;
			}
		}
		#endregion

		#region Velocity
		public void ApplyHorizontalVelocity(float velocity)
		{
			// Only the horizontal speed is remembered, and the body's vertical velocity is kept.
			_horizontalVelocity = velocity;
			_rigidbody2D.velocity = new Vector2(velocity, _rigidbody2D.velocity.y);
		}

		public void ApplyVerticalVelocity(float velocity)
		{
			_rigidbody2D.velocity = new Vector2(_rigidbody2D.velocity.x, velocity);
		}

		public float GetHorizontalVelocity()
		{
			return _horizontalVelocity;
		}

		public float GetHorizontalVelocityFromRigidbody()
		{
			return _rigidbody2D.velocity.x;
		}

		public float GetVerticalVelocity()
		{
			return _rigidbody2D.velocity.y;
		}

		public void ResetVelocity()
		{
			_horizontalVelocity = 0f;
			_rigidbody2D.velocity = Vector2.zero;
		}

		public void ResetVerticalVelocity()
		{
			ApplyVerticalVelocity(0f);
		}

		public void SetGravity(float gravityScale)
		{
			_rigidbody2D.gravityScale = gravityScale;
		}

		public void ResetGravity()
		{
			_rigidbody2D.gravityScale = _initialGravityScale;
		}
		#endregion

		#region Death
		/// <summary>
		/// Standing on something hot heats the character up, shown on its tint, until the heat
		/// kills it; away from it the character cools off.
		/// </summary>
		private void UpdateHeat()
		{
			// A dead character's heat drops to 0, contact with something hot raises it by Hot per
			// second, and otherwise it cools at HeatCoolingSpeed down to 0. For example, Hot at
			// 0.5 reaches 1 and kills after 2 seconds of contact.
			var heat = _isDead ? 0f : Hot > 0f ? _heat + Hot * Time.fixedDeltaTime : Mathf.Max(0f, _heat - HeatCoolingSpeed * Time.fixedDeltaTime);
			if (Hot > 0f && !_isDead)
				GarbebexAudioController.Instance.PlayHotRoofEffect();
			else if (_heat > 0f && heat <= 0f)
				GarbebexAudioController.Instance.StopHotRoofEffect();
			Hot = 0f;
			// The tint is updated only when the heat changed. It is white at heat 0 and the full
			// HeatColor at 1.
			if (heat != _heat && CharacterTintObject)
				CharacterTintObject.SetAdditionalTint(Color.Lerp(Color.white, HeatColor, heat));
			_heat = heat;
			if (_heat >= 1f)
			{
				// Heat resets before the kill, so the following steps start again from zero.
				_heat = 0f;
				GarbebexAudioController.Instance.StopHotRoofEffect();
				Garbebex.Instance.GameController.KillCharacter(CharacterDeath.Heat);
			}
		}

		private void GameController_CharacterDeathStarted(BaseCharacterBehaviour characterBehaviour, CharacterDeath characterDeath)
		{
			// The events are static and carry the character, so each instance acts only on its own
			// death.
			if (characterBehaviour != this)
				return;
			_isDead = true;
			ResetVelocity();
			SetCharacterAbilitiesStatus(false);
			// Set at once rather than on the next Update, so the animator shows the death in this
			// frame.
			SetStatus(CharacterStatus.Dead);
		}

		private void GameController_CharacterDeathCompleted(BaseCharacterBehaviour characterBehaviour, CharacterDeath characterDeath)
		{
			if (characterBehaviour != this)
				return;
			_isDead = false;
			_heat = 0f;
			// Clears flags the abilities may have left on at death, so FindStatus can fall back to
			// the ground statuses, and undoes any SetGravity.
			IsSticking = IsSliding = IsCharging = false;
			ResetGravity();
			if (CharacterTintObject)
				CharacterTintObject.SetAdditionalTint(Color.white);
		}
		#endregion
	}
}
