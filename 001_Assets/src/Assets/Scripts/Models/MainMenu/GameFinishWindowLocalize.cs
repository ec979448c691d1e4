/*
 * Fills the game-finish window's title and description once at Start with localized strings from
 * I2 Localization.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Models.MainMenu
{
	public class GameFinishWindowLocalize : MonoBehaviour
	{
		public TextMeshProUGUI TextFinishGameTitle;
		public TextMeshProUGUI TextFinishGameDesc;
		
		private void Start()
		{
			TextFinishGameTitle.text = ScriptLocalization.Game_Congratulations;
			TextFinishGameDesc.text = ScriptLocalization.Game_Finish_Desc;
		}
	}
}
