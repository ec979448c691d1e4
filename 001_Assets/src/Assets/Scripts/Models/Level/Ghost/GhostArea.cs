/*
 * Spawns a see-through copy of the player's current character under this object and shows it only
 * after the player has stayed inside this trigger for longer than TriggerDuration seconds. Start
 * builds the copy with input locked and speed, jump height and jump count taken from the hero's
 * final stats, then one second later tints it to 60% alpha and hides it. The trigger callbacks
 * track the player's collider, Update counts time while it is inside, and the Active setter shows
 * or hides the copy while chaining or clearing events.
 */
using System;
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Controllers.Animator.Character;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Common;
using Assets.Scripts.Helpers.ChainableEventSystem;
using GarbebexDll.Helpers.Enums;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Models.Level.Ghost
{
	[RequireComponent(typeof(EventHolderChainer))]
	public class GhostArea : MonoBehaviour
	{
		public float TriggerDuration = 20f;

		private float _timer;
		private Collider2D _character;
		private GameObject _ghost;
		private EventChainer _eventChainer;
		private EventHolderChainer _eventHolderChainer;
		private bool _active;

		private bool Active
		{
			get { return _active; }
			set
			{
				// Returning on an unchanged value means ChainEvents and Clear run only on a real
				// transition, not every frame.
				if (Active == value)
					return;

				_active = value;
				_ghost.SetActive(Active);
				if (Active)
					_eventHolderChainer.ChainEvents(true);
				else
					_eventChainer.Clear();
			}
		}

		private void Start()
		{
			var ghostPlayer = Instantiate(Garbebex.Instance.CharactersDictionary[Garbebex.Instance.UserData.CurrentCharacterType], transform, false);
			ghostPlayer.SetControlLock(true);
			ghostPlayer.CanMove = true;
			var hero = Garbebex.Instance.HeroesDictionary[Garbebex.Instance.UserData.CurrentCharacterType];
			ghostPlayer.CurrentMovementSpeed = hero.FinalCharacterStats.MovementSpeed;
			ghostPlayer.CurrentJumpHeight = hero.FinalCharacterStats.JumpHeight;
			ghostPlayer.CurrentJumpCount = hero.FinalCharacterStats.JumpCount;
			_ghost = ghostPlayer.gameObject;

			
			_eventChainer = GetComponent<EventChainer>();
			_eventHolderChainer = GetComponent<EventHolderChainer>();
			var tint = ghostPlayer.GetComponent<CharacterTintObject>();
			CoroutineController.DoAfterGivenTime(1f, () =>
			{
				tint.SetColor(new Color(1f, 1f, 1f, 0.6f));
				_ghost.SetActive(false);
			});
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.GetComponent<BaseCharacterBehaviour>() == Garbebex.Instance.GameController.CurrentCharacterBehaviour)
				_character = other;
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			if (other == _character)
				_character = null;
		}

		private void Update()
		{
			if (_character)
				_timer += Time.deltaTime;
			else
				_timer = 0;
			
			// Strictly greater: with the default 20, the copy appears on the first frame past 20
			// seconds and hides once leaving resets the timer.
			Active = _timer > TriggerDuration;

			if (Active)
			{
				// Restarts the chain once it has run out, so the events repeat while the copy
				// stays shown.
				if (_eventChainer.RemainingEvents <= 0)
					_eventHolderChainer.ChainEvents(true);
			}
		}
	}
}
