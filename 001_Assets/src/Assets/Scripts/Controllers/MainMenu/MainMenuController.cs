using Assets.Scripts.Behaviours.UI;
using Assets.Scripts.Controllers.Window;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainMenu
{
	/// <summary>
	/// The main menu: keeps the episode whose screen is shown, its gold indicator and the level
	/// pins.
	/// </summary>
	public class MainMenuController : MonoBehaviour
	{
		public EpisodeGoldIndicator EpisodeGoldIndicator;
		public Transform LevelPinsTransform;

		public EpisodeTypes CurrentEpisodeType { get; private set; } = EpisodeTypes.Episode1;

		private void Awake()
		{
			WindowController.ParallaxWindowChanged += WindowController_ParallaxWindowChanged;
		}

		private void OnDestroy()
		{
			WindowController.ParallaxWindowChanged -= WindowController_ParallaxWindowChanged;
		}

		private void WindowController_ParallaxWindowChanged(EpisodeTypes episodeType)
		{
			CurrentEpisodeType = episodeType;
		}
	}
}
