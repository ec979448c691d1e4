/*
 * Starts the game through the engine and checks what a player sees once loading ends: the loader
 * is gone, the main menu is the current window, menu music plays at the stored volume, and the
 * user agreement popup is open. A scripted click on the popup's okay button closes it and plays
 * the click sound. The popup is then shown and closed again. After a restart the popup must stay
 * hidden, so accepting it carries over.
 */
using Assets.Scripts;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Loading;
using CodeStage.AntiCheat.ObscuredTypes;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : EngineTest
    {
        /// <summary>
        /// Full hierarchy path, used both by GameObject.Find and by the click command, so it must
        /// match the object names in the scene exactly.
        /// </summary>
        private static readonly string OkayButton = "Garbebex/CommonUI/UICanvasMatchWidth/Popups/UserAgreementPopup/Container/Board/OkayButton";

        [Fact]
        public void TheLoaderOpensTheMainMenuAndTheUserAgreementUntilItIsAccepted()
        {
            // Stored before the scene starts, so the menu music must pick up 0.6 on its own; it is
            // later compared to three decimal places.
            ObscuredPrefs.SetFloat("MusicVolume", .6f);
            Scenes.Start();
            // Gives loading 300 frames to finish before any state is checked.
            Frames(300);

            Assert.False(LoadingController.Instance.IsShowing);
            Assert.Equal("UICanvasMatchWidth", LoadingController.Instance.transform.parent.name);
            Assert.Null(GameObject.Find("GameLoader"));
            Assert.Equal(MainWindows.MainMenu, Garbebex.Instance.WindowController.CurrentWindow);
            var music = AudioController.Instance.MusicAudioSources[MusicAudioSourceTypes.MainMenu];
            Assert.True(music.isPlaying);
            Assert.Equal(.6f, music.volume, 3);
            var agreement = Garbebex.Instance.CommonUIController.PopupController.UserAgreementPopupController;
            Assert.True(agreement.gameObject.activeInHierarchy);

            new Commands(System.IO.TextWriter.Null).Run("click " + OkayButton);
            Assert.False(agreement.gameObject.activeInHierarchy);
            Assert.True(AudioController.Instance.EffectAudioSources[EffectAudioSourceTypes.ButtonClick].isPlaying);

            // Shown again, it has its board and its okay button.
            agreement.Show();
            Assert.True(GameObject.Find(OkayButton));
            new Commands(System.IO.TextWriter.Null).Run("click " + OkayButton);
            Assert.False(agreement.gameObject.activeInHierarchy);

            // Restart, start again and wait the same 300 frames, then check the popup does not
            // come back.
            Restart();
            Scenes.Start();
            Frames(300);
            Assert.False(Garbebex.Instance.CommonUIController.PopupController.UserAgreementPopupController.gameObject.activeInHierarchy);
            Assert.Equal(MainWindows.MainMenu, Garbebex.Instance.WindowController.CurrentWindow);
        }
    }
}
