/*
 * Drives one level-select pin: it registers with the parent LevelSelectController, names itself by
 * LevelId, and on each enable works out whether it is unlocked and what coin count to show. A pin
 * is unlocked when coin checks are disabled in user data or its LevelId is at most one past the
 * highest achieved level; locked pins get a disabled button and grey colors. Clicking plays the
 * button sound and asks the controller to load this level.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.LevelSelect;
using Assets.Scripts.Helpers.Constants;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Models.LevelSelect.LevelPin
{
	[RequireComponent(typeof(Button))]
	public class LevelPinItem : MonoBehaviour
	{
		public int LevelId;
		public Button ButtonLevelPin;
		public TextMeshProUGUI CoinText;
		public Image CoinIcon;
		public Image LevelPinBackgroundImage;

		private Garbebex _garbebex;
		private LevelSelectController _levelSelectController;
		private bool _isPinActive;

		/// <summary>
		/// Color32 channels run 0 to 255; these grey, partly transparent values mark a locked pin.
		/// </summary>
		private readonly Color32 _disablePinBackgroundColor = new Color32(120, 120, 120, 200);
		private readonly Color32 _disableLevelIdColor = new Color32(120, 120, 120, 200);
		private readonly Color32 _disableCoinColor = new Color32(95, 95, 95, 255);
		private readonly Color32 _disableCoinTextColor = new Color32(160, 150, 80, 255);
		private readonly Color32 _disableOutlineColor = new Color32(0, 0, 0, 128);
		
		/// <summary>
		/// Full-strength colors used when the pin is unlocked.
		/// </summary>
		private readonly Color32 _enableOutlineColor = new Color32(125, 0, 0, 128);
		private readonly Color32 _enableCoinTextColor = new Color32(255, 240, 112, 255);
		private readonly Color32 _enableColor = new Color32(255, 255, 255, 255);

		/// <summary>
		/// Called by Unity immediately when script instance loads.
		/// </summary>
		private void Awake()
		{
			_garbebex = Garbebex.Instance;
			_levelSelectController = GetComponentInParent<LevelSelectController>();
			_levelSelectController.RegisterLevelPinItem(this);
			ResetVariables();
		}

		/// <summary>
		/// Called by Unity when the MonoBehaviour is enabled
		/// </summary>
		private void OnEnable()
		{
			// Visibility must be set first, since the coin text reads the _isPinActive value it
			// computes.
			SetButtonVisibility();
			SetCollectedCoinAmount();
		}

		/// <summary>
		/// Proccess OnLevelPinButtonClicked event.
		/// </summary>
		public void OnLevelPinButtonClicked()
		{
			GarbebexAudioController.Instance.PlayGeneralButtonClickEffect();
			_levelSelectController.LoadLevel(LevelId);
		}

		/// <summary>
		/// Resets the variables.
		/// </summary>
		private void ResetVariables()
		{
			transform.name = string.Format("LevelPinItem-{0}", LevelId);
		}

		/// <summary>
		/// Proccess SetButtonVisibility event.
		/// </summary>
		private void SetButtonVisibility()
		{
			// With MaxAchievedLevelId 4, levels up to 5 are unlocked and level 6 stays locked.
			if (_garbebex.UserData.IsCoinCheckDisable)
				_isPinActive = true;
			else _isPinActive = _garbebex.UserData.MaxAchievedLevelId + 1 >= LevelId;

			// Disabling the Button component stops it from reacting to clicks, so a locked pin
			// cannot start a load.
			ButtonLevelPin.enabled = _isPinActive;
			LevelPinBackgroundImage.color = _isPinActive ? _enableColor : _disablePinBackgroundColor;
			CoinIcon.color = _isPinActive ? _enableColor : _disableCoinColor;
			CoinText.color = _isPinActive ? _enableCoinTextColor : _disableCoinTextColor;
		}
		
		/// <summary>
		/// Sets the collected coin amount.
		/// </summary>
		public void SetCollectedCoinAmount()
		{
			// The total is the level's full coin amount; locked pins always show 0 of it.
			CoinText.text = _isPinActive ? string.Format("{0}/{1}", _garbebex.UserData.GetLevelCoinAmount(LevelId), GarbebexConstants.LevelTotalCoinAmount) : string.Format("{0}/{1}", "0", GarbebexConstants.LevelTotalCoinAmount);
		}
	}
}
