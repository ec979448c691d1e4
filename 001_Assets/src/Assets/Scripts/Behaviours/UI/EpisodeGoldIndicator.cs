using TMPro;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI
{
	/// <summary>
	/// Shows the coins collected in the episode on screen.
	/// </summary>
	public class EpisodeGoldIndicator : MonoBehaviour
	{
		public TextMeshProUGUI CoinAmountText;

		public void Show()
		{
			var garbebex = Garbebex.Instance;
			CoinAmountText.text = garbebex.UserData.GetEpisodeCoinAmount(garbebex.MainMenuController.CurrentEpisodeType).ToString();
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
