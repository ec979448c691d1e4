/*
 * Shows or hides an ability button according to whether the current character's conditional
 * ability can be used, checked every frame. Showing waits half a second, then scales the button
 * from 1.5 down to 1.0 while it fades in. Hiding shrinks the button to 0.5 and fades it out over
 * 0.25 seconds, then turns it off.
 */
using Assets.Scripts.Behaviours.Characters.Abilities;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
	public class ConditionalAbilityButtonController : MonoBehaviour
	{
		private const float AnimateInDuration = 0.25f;
		private const float AnimateOutDuration = 0.25f;
		private const float ExecutionDelay = 0.5f;

		public CharacterAbilityTypes AbilityType;

		private bool _state;
		private Graphic _button;
		private IConditionalAbility _conditionalAbility;

		private bool State
		{
			get { return _state; }
			set
			{
				// Setting the same value does nothing, so the check each frame only starts tweens
				// when the state changes.
				if (_state == value)
				{
					return;
				}

				_state = value;

				LeanTween.cancel(_button.gameObject);
				LeanTween.cancel((RectTransform)_button.transform);

				if (_state)
				{
					_button.gameObject.SetActive(true);
				}

				// These lambdas read State when they run. The two cancels above stop any tweens
				// left over from an earlier change.
				LeanTween.delayedCall(_button.gameObject, State ? .499f : 0f, () => { _button.transform.localScale = (State ? 1.5f : 1.0f) * Vector3.one; });
				LeanTween.scale(_button.gameObject, (State ? 1.0f : 0.5f) * Vector3.one, State ? AnimateInDuration : AnimateOutDuration)
					.setOnComplete(obj =>
					{
						_button.transform.localScale = Vector3.one;
						_button.gameObject.SetActive(State);
					})
						.setDelay(State ? 0.5f : 0f);

				LeanTween.alpha((RectTransform)_button.transform, State ? 1f : 0f, State ? AnimateInDuration : AnimateOutDuration).setDelay(State ? ExecutionDelay : 0f);
			}
		}

		#region Private methods:

		private IConditionalAbility ConditionalAbility
		{
			get
			{
				// Only an ability that was found gets cached, so while no character exists this
				// lookup is retried on every access.
				if (_conditionalAbility == null)
				{
					_conditionalAbility = null;

					var character = Garbebex.Instance.GameController.CurrentCharacterBehaviour;

					if (character)
					{
						_conditionalAbility = character.GetAbilityScript(AbilityType) as IConditionalAbility;
					}
				}

				return _conditionalAbility;
			}
		}

		private void Awake()
		{
			_button = GetComponentInChildren<Graphic>();

			// _state starts as false, so it is set to true first. That makes the false assignment
			// run the hide tweens, which leave the button off.
			State = true;
			State = false;
		}

		private void Update()
		{
			if (ConditionalAbility != null)
			{
				State = ConditionalAbility.CanPerform;
			}
		}

		#endregion Private methods
	}
}
