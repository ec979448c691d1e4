/*
 * Settings window panel that adds a choice between button and analog control schemes to the shared
 * volume controls. Awake wires each scheme button to write the user's scheme and records the
 * button's CanvasGroup. Start then follows scheme changes by fading the selected button to full
 * opacity and the others to a dimmed level. The panel's Show runs when the window controller
 * switches to the settings window.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.User;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.Game.Settings
{
	public class SettingsPanelController : SettingsControllerBase
	{
		private const float ControlButtonFade = 0.35f;
		private const float ControlButtonFadeDuration = 0.5f;

		/// <summary>
		/// Holds the CanvasGroup that is faded for one scheme button.
		/// </summary>
		private struct ControlOptionButton
		{
			public CanvasGroup Group;
		}

		public Button ButtonControlButton;
		public Button AnalogControlButton;

		private bool _state;
		
		private Dictionary<ControlScheme, ControlOptionButton> _controlOptions;

		private bool State
		{
			get { return _state; }
			set
			{
				// Only a change from false to true calls Show; staying on the settings window does
				// nothing.
				if (_state == value) return;
				_state = value;
				if(State) Show();
			}
		}
		
		protected override void Awake()
		{
			base.Awake();

			Garbebex.Instance.WindowController.WindowChanged += windows => State = windows == ParallaxWindows.Settings;
			
			ButtonControlButton.onClick.AddListener(() => Garbebex.Instance.UserData.CurrentControlScheme = ControlScheme.Button);
			AnalogControlButton.onClick.AddListener(() => Garbebex.Instance.UserData.CurrentControlScheme = ControlScheme.Analog);

			_controlOptions = new Dictionary<ControlScheme, ControlOptionButton>();
			
			AddControlScheme(ControlScheme.Button, ButtonControlButton);
			AddControlScheme(ControlScheme.Analog, AnalogControlButton);
		}

		private void Start()
		{
			// Start runs after Awake has filled _controlOptions. Applying the current scheme at
			// once puts the buttons in the right state from the start.
			Garbebex.Instance.UserData.ControlsChanged += RefreshControlState;
			RefreshControlState(Garbebex.Instance.UserData.CurrentControlScheme);
		}

		private void RefreshControlState(ControlScheme scheme)
		{
			foreach (var control in _controlOptions)
			{
				var active = control.Key == scheme;
				// Any running fade on the button is stopped first, so a quick re-selection doesn't
				// leave two tweens competing.
				LeanTween.cancel(control.Value.Group.gameObject);
				// The selected button fades to alpha 1 and the others to 0.35, each over 0.5
				// seconds.
				LeanTween.alphaCanvas(control.Value.Group, active ? 1f : ControlButtonFade, ControlButtonFadeDuration);
			}
		}

		private void AddControlScheme(ControlScheme control, Button button)
		{
			// Dictionary.Add throws on a repeated scheme. The button must carry a CanvasGroup;
			// otherwise Group is null and the later fade fails.
			_controlOptions.Add(control, new ControlOptionButton
			{
				Group = button.GetComponent<CanvasGroup>(),
			});
		}
	}
}
