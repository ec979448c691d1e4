/*
 * Holds the user agreement, game finish and coin popups, and at start opens the agreement popup
 * while no saved preference exists under its key.
 */
using Assets.Scripts.Controllers.UI.Popup.CoinPopup;
using Assets.Scripts.Controllers.UI.Popup.GameFinish;
using Assets.Scripts.Controllers.UI.Popup.UserAgreement;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Assets.Scripts.Controllers.Popup
{
	/// <summary>
	/// Holds the common popups; shows the user agreement until it has been accepted once.
	/// </summary>
	public class PopupController : MonoBehaviour
	{
		private const string ShowUserAgreementPrefName = "ShowUserAgreement";

		public UserAgreementPopupController UserAgreementPopupController;
		public GameFinishPopupController GameFinishPopupController;
		public RequireCoinPopupController RequireCoinPopupController;

		private void Start()
		{
			if (!ObscuredPrefs.HasKey(ShowUserAgreementPrefName))
			{
				// Only the key's presence is tested, so the stored false is never read; once the
				// callback stores it, later starts skip the popup.
				UserAgreementPopupController.Show(() => ObscuredPrefs.SetBool(ShowUserAgreementPrefName, false));
			}
		}
	}
}
