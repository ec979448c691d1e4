/*
 * Play-through tests of the main menu, driven by the typed commands from Play. Each test reaches
 * the main menu, clicks UI objects found by their hierarchy paths, runs frames, and then checks
 * window ids, camera positions, popup texts and saved preferences. The path constants are prefixes
 * that get joined with child names, so renaming an object in the scene breaks the lookup rather
 * than the logic. The window ids asserted here are 1 after the settings button, 2 after returning
 * to the main menu, and 3 and 4 for the windows reached by the left arrow.
 */
using Assets.Scripts.Behaviours.UI;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Models.User;
using CodeStage.AntiCheat.ObscuredTypes;
using GarbebexDll.Helpers.Enums;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class MenuTests : EngineTest
    {
        private const string MainMenuWindow = "Garbebex/Windows/MainMenuWindow/";
        private const string Popups = "Garbebex/CommonUI/UICanvasMatchWidth/Popups/";
        private const string Settings = "Garbebex/Windows/SettingsScreen/Settings/";
        private const string Pins = "Garbebex/Windows/LevelSelectWindow/LevelPins/";

        /// <summary>
        /// Horizontal position of the UI camera. The episode assertions read window switches from
        /// it: window 3 sits at 20 and window 4 at 40, so each step left moves the camera 20 units.
        /// </summary>
        private static float UICameraX { get { return Root.CommonUIController.UICamera.transform.localPosition.x; } }

        [Fact]
        public void TheArrowsSlideBetweenWindowsAndTheNextEpisodeWantsItsCoins()
        {
            ToMainMenu();
            // The moon's start is kept so its parallax shift can be checked against where it
            // began, not against a fixed scene position.
            var moon = Object.FindObjectOfType<MoonBehaviour>();
            var moonStart = moon.transform.localPosition;
            Run("click " + MainMenuWindow + "LeftArrow");
            Frames(70);
            Assert.Equal(3, Root.WindowController.CurrentWindowId);
            Assert.Equal(20f, UICameraX, 2);
            Assert.Equal(20f, Root.ParallaxCamera.transform.localPosition.x, 2);
            Assert.Equal(EpisodeTypes.Episode1, Root.MainMenuController.CurrentEpisodeType);
            Assert.True(Root.MainMenuController.EpisodeGoldIndicator.gameObject.activeSelf);
            // The moon moves 5 units while the camera moves 20, which is a quarter of the slide.
            Assert.Equal(moonStart.x + 5f, moon.transform.localPosition.x, 2);

            // A second left arrow toward the next episode is refused when coins are short. The
            // window stays at 3, and the coin popup asks for 500 in both its amount and its text.
            Run("click " + MainMenuWindow + "LeftArrow");
            Frames(70);
            Assert.Equal(3, Root.WindowController.CurrentWindowId);
            Assert.True(GameObject.Find(Popups + "RequireCoinPopup"));
            Assert.Equal("500", GameObject.Find(Popups + "RequireCoinPopup/Container/Amount").GetComponent<TextMeshProUGUI>().text);
            Assert.Contains("500", GameObject.Find(Popups + "RequireCoinPopup/Container/Text").GetComponent<TextMeshProUGUI>().text);

            // With the coin check switched off, the same click goes through to window 4, another
            // 20 units along.
            Root.UserData.IsCoinCheckDisable = true;
            Run("click " + MainMenuWindow + "LeftArrow");
            Frames(70);
            Assert.Equal(4, Root.WindowController.CurrentWindowId);
            Assert.Equal(40f, UICameraX, 2);

            // Opens episode 1 directly. Moving right from there must hide the gold indicator that
            // was shown on window 3.
            Root.WindowController.OpenSpecificEpisodeWindowWithParallax(EpisodeTypes.Episode1);
            Frames(70);
            Assert.Equal(3, Root.WindowController.CurrentWindowId);
            Assert.Equal(20f, UICameraX, 2);
            Run("click " + MainMenuWindow + "RightArrow");
            Frames(70);
            Assert.False(Root.MainMenuController.EpisodeGoldIndicator.gameObject.activeSelf);
        }

        [Fact]
        public void PinsUnlockByProgressAndShowTheirCoins()
        {
            // Seeds a saved coin count of 90 for level 1 before the menu loads, so the pin reads
            // it at startup. The pin shows it out of 150.
            ObscuredPrefs.SetInt("LevelCoinAmount_1", 90);
            ToMainMenu();
            Run("click " + MainMenuWindow + "PlayButton");
            Assert.Equal("90/150", GameObject.Find(Pins + "LevelPinItem-1/CoinText").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("0/150", GameObject.Find(Pins + "LevelPinItem-2/CoinText").GetComponent<TextMeshProUGUI>().text);
            // Level 2's button stays disabled because no reached level is saved, while level 1 is
            // playable from a fresh start.
            Assert.False(GameObject.Find(Pins + "LevelPinItem-2").GetComponent<Button>().enabled);
            Assert.True(GameObject.Find(Pins + "LevelPinItem-1").GetComponent<Button>().enabled);
        }

        [Fact]
        public void TheSettingsPanelSavesVolumesAndTheControlScheme()
        {
            ToMainMenu();
            Run("click " + MainMenuWindow + "SettingsButton");
            Frames(70);
            Assert.Equal(1, Root.WindowController.CurrentWindowId);
            // Sets music to half and sound to zero. The zero is what the SoundMuted icon below
            // depends on, and the non-zero music keeps MusicMuted hidden.
            Run("slider " + Settings + "Panel/MusicSlider 0.5");
            Run("slider " + Settings + "Panel/SoundSlider 0");
            Run("click " + Settings + "Panel/ButtonControl");
            Frames(40);

            // The main menu music source takes the slider value at once, before any restart.
            Assert.Equal(.5f, AudioController.Instance.MusicAudioSources[MusicAudioSourceTypes.MainMenu].volume, 3);
            Assert.True(GameObject.Find(Settings + "Panel/SoundMuted"));
            Assert.False(GameObject.Find(Settings + "Panel/MusicMuted"));
            // The chosen scheme is shown at full alpha and the other one is dimmed to 0.35.
            Assert.Equal(1f, GameObject.Find(Settings + "Panel/ButtonControl").GetComponent<CanvasGroup>().alpha, 2);
            Assert.Equal(.35f, GameObject.Find(Settings + "Panel/AnalogControl").GetComponent<CanvasGroup>().alpha, 2);

            Run("click " + Settings + "MainMenuButton");
            Frames(70);
            Assert.Equal(2, Root.WindowController.CurrentWindowId);

            // Restart followed by ToMainMenu rebuilds the scene, so the values read afterwards
            // must come from saved preferences and not from live objects.
            Restart();
            ToMainMenu();
            Assert.Equal(.5f, AudioController.Instance.GetVoiceVolume(VoiceTypes.Music), 3);
            Assert.Equal(0f, AudioController.Instance.GetVoiceVolume(VoiceTypes.Effect), 3);
            Assert.Equal(ControlScheme.Button, Root.UserData.CurrentControlScheme);
            Assert.Equal(.5f, AudioController.Instance.MusicAudioSources[MusicAudioSourceTypes.MainMenu].volume, 3);
        }

        [Fact]
        public void InfoLinksOpenAndResetProgressAsksTwiceBeforeClearing()
        {
            // Seeds progress, coins and a checkpoint so the reset has something to clear. With
            // this progress, the menu is expected to show the congratulations title.
            ObscuredPrefs.SetInt("MaxAchievedLevelId", 1);
            ObscuredPrefs.SetInt("LevelCoinAmount_1", 120);
            ObscuredPrefs.SetInt("LatestCheckpoint", 2);
            ToMainMenu();
            Assert.Equal(I2.Loc.ScriptLocalization.Game_Congratulations, GameObject.Find(MainMenuWindow + "GameFinish/Title").GetComponent<TextMeshProUGUI>().text);
            var log = new System.Collections.Generic.List<string>();
            // The link buttons are observed through the log, where opening a URL writes an
            // [OpenURL] line. The handler is removed before the asserts so that later logging is
            // not collected.
            Application.LogCallback onLog = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += onLog;
            Run("click " + MainMenuWindow + "InfoButton");
            Run("click " + Popups + "InfoPopup/Container/CompanyYoutube");
            Run("click " + Popups + "InfoPopup/Container/OnPrivacyPolicy");
            Application.logMessageReceived -= onLog;
            Assert.Contains("[OpenURL] https://www.youtube.com/examplestudio", log);
            Assert.Contains("[OpenURL] http://studio.example/privacy-policy", log);
            Run("click " + Popups + "InfoPopup/Container/Board/CloseButton");
            Frames(60);
            Assert.False(GameObject.Find(Popups + "InfoPopup"));

            var resetPopup = Popups + "ResetProgressPopup/Container/";
            // The first ResetButton click only swaps in the extra-check warning and leaves
            // MaxAchievedLevelId at 1. The second click does the clearing.
            Run("click " + MainMenuWindow + "ResetProgressButton");
            Run("click " + resetPopup + "ResetButton");
            Assert.Equal(I2.Loc.ScriptLocalization.Game_Reset_Progress_ExtraCheck, GameObject.Find(resetPopup + "Warning").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(1, Root.UserData.MaxAchievedLevelId);
            Run("click " + resetPopup + "ResetButton");
            Frames(60);

            // After the second click, the reached level, level 1's coins and the saved checkpoint
            // key are all gone, and the popup is closed.
            Assert.Equal(0, Root.UserData.MaxAchievedLevelId);
            Assert.Equal(0, Root.UserData.GetLevelCoinAmount(1));
            Assert.False(ObscuredPrefs.HasKey("LatestCheckpoint"));
            Assert.False(GameObject.Find(Popups + "ResetProgressPopup"));
            // The level pins read the cleared data: level 1 shows no coins and level 2 is locked
            // again.
            Run("click " + MainMenuWindow + "PlayButton");
            Assert.Equal("0/150", GameObject.Find(Pins + "LevelPinItem-1/CoinText").GetComponent<TextMeshProUGUI>().text);
            Assert.False(GameObject.Find(Pins + "LevelPinItem-2").GetComponent<Button>().enabled);
        }
    }
}
