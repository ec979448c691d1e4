/*
 * Fills an information screen's header, description, button label and image, and forwards a press
 * of its center button to the static ActionButtonClicked event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.Information
{
	public class InformationController : MonoBehaviour
	{		
		public Text InformationHeader;
		public Text InformationDescription;
		public Text ButtonText;
		public Button CenterButton;
		public Image InformationImage;
		
		private Garbebex _garbebex;
		
		/// <summary>
		/// The event is static, so every instance shares it, and subscribers stay attached until
		/// they remove themselves.
		/// </summary>
		public static event Action ActionButtonClicked;

		public void InitializeInfoScreen(string header, string desc, string buttonText, Sprite sprite, Color32 textColor)
		{
			InformationHeader.text = header;
			ButtonText.text = buttonText;
			InformationDescription.text = desc;
			InformationDescription.color = textColor;
			InformationImage.sprite = sprite;
		}
		
		public void OnCenterButtonClicked()
		{
			FireActionButtonClicked();
		}
		
		public void FireActionButtonClicked()
		{
			// The call is skipped when nothing is subscribed, since invoking a null delegate would
			// throw.
			if (ActionButtonClicked != null)
			{
				ActionButtonClicked();
			}
		}
	}
}
