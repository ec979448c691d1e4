using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Behaviours.UI;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game.Settings;
using Assets.Scripts.Controllers.GameLoader;
using Assets.Scripts.Controllers.Input;
using Assets.Scripts.Controllers.Loading;
using Assets.Scripts.Controllers.MainMenu;
using Assets.Scripts.Controllers.Popup;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Common.Board;
using Assets.Scripts.Controllers.UI.Popup.GameFinish;
using Assets.Scripts.Controllers.UI.Popup.UserAgreement;
using Assets.Scripts.Controllers.Window;
using Assets.Scripts.Helpers.Animation;
using Assets.Scripts.Helpers.UI;
using Assets.Scripts.Models.Common;
using Assets.Scripts.Models.Window;
using GarbebexDll.Helpers.Enums;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.SceneBuilder;

namespace Example
{
    /// <summary>
    /// The game's scenes: the loader (the first scene) and the builders of the scenes the code
    /// loads by name.
    /// </summary>
    public static class Scenes
    {
        public const string MainSceneName = "Main";

        /// <summary>
        /// The project's layer names, as its settings hold them.
        /// </summary>
        public static void RegisterLayers()
        {
            LayerMask.SetLayerName(9, "Character");
            LayerMask.SetLayerName(10, "Obstacle");
            LayerMask.SetLayerName(11, "Ground");
            LayerMask.SetLayerName(12, "Wall");
            LayerMask.SetLayerName(13, "FrictionlessGround");
            LayerMask.SetLayerName(14, "LoopRollGround");
            LayerMask.SetLayerName(25, "NoCollision");
            LayerMask.SetLayerName(26, "CameraZone");
        }

        /// <summary>
        /// Registers the scenes and builds the first one; the game goes on from there.
        /// </summary>
        public static void Start()
        {
            RegisterLayers();
            SceneManager.Register(MainSceneName, BuildMain);
            BuildLoader();
        }

        #region Loader

        public static void BuildLoader()
        {
            var root = Root("GameLoader");
            var loading = UiChild(root.transform, "Loading", typeof(CanvasGroup), typeof(LoadingController));
            var loadingController = loading.GetComponent<LoadingController>();
            loadingController.LoadingCanvasGroup = loading.GetComponent<CanvasGroup>();
            loadingController.InitialLoadingView = UiChild(loading.transform, "InitialLoadingView");
            loadingController.CommonLoadingView = UiChild(loading.transform, "CommonLoadingView");
            var title = UiChild(loadingController.InitialLoadingView.transform, "Title", typeof(Text), typeof(TextAnimation));
            title.GetComponent<TextAnimation>().SingleCharAnimTime = .3f;
            loadingController.LoadingCanvasGroup.alpha = 0f;

            // After the loading screen, so the loading controller is awake first.
            var gameLoader = Child(root, "Loader", typeof(GameLoaderController)).GetComponent<GameLoaderController>();
            gameLoader.SceneToLoad = MainSceneName;
            root.SetActive(true);
        }

        #endregion

        #region Main

        public static void BuildMain()
        {
            var root = Root("Garbebex");
            var garbebex = root.AddComponent<Garbebex>();
            garbebex.Heroes = new List<Garbebex.HeroStats>
            {
                new Garbebex.HeroStats {CharacterType = CharacterTypes.Garbebex, MovementSpeed = 6f, JumpHeight = 2.5f, JumpCount = 2}
            };

            var input = Child(root, "InputController", typeof(InputController)).GetComponent<InputController>();
            input.Deadzone = .2f;
            garbebex.InputController = input;

            BuildAudio(root);
            garbebex.CommonUIController = BuildCommonUI(root);
            BuildWindows(root, garbebex);

            root.SetActive(true);
        }

        private static void BuildAudio(GameObject root)
        {
            var audio = Child(root, "Audio");
            var audioController = audio.AddComponent<AudioController>();
            var garbebexAudioController = audio.AddComponent<GarbebexAudioController>();
            garbebexAudioController.AudioController = audioController;
            garbebexAudioController.GeneralAudioListener = audio.AddComponent<AudioListener>();
            audioController.EmptyAudioSourcesObject = Child(audio, "EmptyAudioSources", typeof(AudioSource));

            foreach (var type in Enum.GetValues(typeof(MusicAudioSourceTypes)).Cast<MusicAudioSourceTypes>().Where(t => t != MusicAudioSourceTypes.None))
                audioController.MusicAudioSources.Add(type, Child(audio, type + "MusicAudioSource", typeof(AudioSource)).GetComponent<AudioSource>());
            foreach (var type in Enum.GetValues(typeof(EffectAudioSourceTypes)).Cast<EffectAudioSourceTypes>().Where(t => t != EffectAudioSourceTypes.None))
                audioController.EffectAudioSources.Add(type, Child(audio, type + "EffectAudioSource", typeof(AudioSource)).GetComponent<AudioSource>());
            foreach (var type in Enum.GetValues(typeof(MusicAudioClipTypes)).Cast<MusicAudioClipTypes>())
                audioController.MusicAudioClips.Add(type, Clip(type.ToString(), 60f));
            foreach (var type in Enum.GetValues(typeof(EffectAudioClipTypes)).Cast<EffectAudioClipTypes>())
                audioController.EffectAudioClips.Add(type, Clip(type.ToString(), 1f));
        }

        private static BoardController Board(Component parent, string name)
        {
            var board = UiChild(parent, name, typeof(BoardController)).GetComponent<BoardController>();
            board.EntryAnimation = "entry";
            board.ExitAnimation = "exit";
            board.LoopAnimation = "loop";
            board.CloseButtonActive = "loop_close";
            var skeleton = UiChild(board, "Skeleton", typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
            skeleton.skeletonDataAsset = Skeleton("Board", .5f);
            skeleton.unscaledTime = true;
            board.CloseButton = Button<GarbebexButton>(board, "CloseButton", board, nameof(BoardController.OnCloseButtonClicked)).transform;
            return board;
        }

        private static CommonUIController BuildCommonUI(GameObject root)
        {
            var commonUI = Child(root, "CommonUI", typeof(CommonUIController)).GetComponent<CommonUIController>();
            commonUI.UICamera = Child(commonUI, "UICamera", typeof(Camera)).GetComponent<Camera>();
            commonUI.TransformUICanvasMatchHeight = UiChild(commonUI, "UICanvasMatchHeight", typeof(Canvas)).transform;
            commonUI.TransformUICanvasMatchWidth = UiChild(commonUI, "UICanvasMatchWidth", typeof(Canvas)).transform;
            var canvas = commonUI.TransformUICanvasMatchWidth;

            var transition = UiChild(canvas, "Transition", typeof(CanvasGroup), typeof(View_Common_Transition)).GetComponent<View_Common_Transition>();
            transition.CanvasGroup = transition.GetComponent<CanvasGroup>();
            commonUI.CommonTransitionView = transition;

            var popups = UiChild(canvas, "Popups", typeof(PopupController)).GetComponent<PopupController>();
            commonUI.PopupController = popups;

            var userAgreement = UiChild(popups, "UserAgreementPopup", typeof(UserAgreementPopupController)).GetComponent<UserAgreementPopupController>();
            userAgreement.Container = UiChild(userAgreement, "Container").transform;
            userAgreement.BoardController = Board(userAgreement.Container, "Board");
            Button<GarbebexButton>(userAgreement.BoardController, "OkayButton", userAgreement, nameof(UserAgreementPopupController.OnOkayButtonClick));
            userAgreement.gameObject.SetActive(false);
            popups.UserAgreementPopupController = userAgreement;

            var gameFinish = UiChild(popups, "GameFinishPopup", typeof(GameFinishPopupController)).GetComponent<GameFinishPopupController>();
            gameFinish.Container = UiChild(gameFinish, "Container").transform;
            gameFinish.BoardController = Board(gameFinish.Container, "Board");
            gameFinish.TextFinishGameTitle = UiChild(gameFinish.Container, "Title", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            gameFinish.TextFinishGameDesc = UiChild(gameFinish.Container, "Description", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            gameFinish.gameObject.SetActive(false);
            popups.GameFinishPopupController = gameFinish;

            var pause = UiChild(canvas, "Pause", typeof(PauseController)).GetComponent<PauseController>();
            pause.EntryAnimation = "entry";
            pause.ExitAnimation = "exit";
            pause.LoopAnimation = "loop";
            var pauseSkeleton = UiChild(pause, "Skeleton", typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
            pauseSkeleton.skeletonDataAsset = Skeleton("Pause", .5f);
            pauseSkeleton.unscaledTime = true;
            pause.SoundSlider = UiChild(pause, "SoundSlider", typeof(Slider)).GetComponent<Slider>();
            pause.MusicSlider = UiChild(pause, "MusicSlider", typeof(Slider)).GetComponent<Slider>();
            pause.SoundMutedGameObject = UiChild(pause, "SoundMuted");
            pause.MusicMutedGameObject = UiChild(pause, "MusicMuted");
            Button<GarbebexButton>(pause, "ContinueButton", pause, nameof(PauseController.OnContinueButtonClicked));
            Button<GarbebexButton>(pause, "RestartButton", pause, nameof(PauseController.OnRestartButtonClicked));
            Button<GarbebexButton>(pause, "MainMenuButton", pause, nameof(PauseController.OnMainMenuButtonClicked));
            commonUI.PauseController = pause;
            return commonUI;
        }

        private static void BuildWindows(GameObject root, Garbebex garbebex)
        {
            var windows = UiChild(root.transform, "Windows", typeof(WindowController));
            var windowController = windows.GetComponent<WindowController>();
            garbebex.WindowController = windowController;
            windowController.ImageBackgroundMask = UiChild(windows.transform, "BackgroundMask", typeof(Image)).GetComponent<Image>();
            windowController.GarbebexWindows = new List<GarbebexWindow>();
            foreach (var type in Enum.GetValues(typeof(MainWindows)).Cast<MainWindows>())
            {
                var window = UiChild(windows.transform, type + "Window", typeof(GarbebexWindow)).GetComponent<GarbebexWindow>();
                window.Window = type;
                window.gameObject.SetActive(false);
                windowController.GarbebexWindows.Add(window);
            }
            windowController.ParallaxWindowsList = new List<RectTransform>();
            foreach (var type in new[] {ParallaxWindows.Settings, ParallaxWindows.MainMenu, ParallaxWindows.Episode1, ParallaxWindows.Episode2, ParallaxWindows.Episode3, ParallaxWindows.Episode4})
                windowController.ParallaxWindowsList.Add((RectTransform)UiChild(windows.transform, type + "Screen").transform);

            var mainMenuController = Child(root, "MainMenu", typeof(MainMenuController)).GetComponent<MainMenuController>();
            var goldIndicator = UiChild(windowController.GarbebexWindows[(int)MainWindows.MainMenu], "EpisodeGoldIndicator", typeof(EpisodeGoldIndicator)).GetComponent<EpisodeGoldIndicator>();
            goldIndicator.CoinAmountText = UiChild(goldIndicator, "CoinAmount", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            goldIndicator.gameObject.SetActive(false);
            mainMenuController.EpisodeGoldIndicator = goldIndicator;
            garbebex.MainMenuController = mainMenuController;

            var parallax = Child(root, "MainMenuParallax", typeof(MainMenuParallaxController)).GetComponent<MainMenuParallaxController>();
            parallax.ParallaxSlidePositions = new List<float> {-20f, 0f, 20f, 40f, 60f, 80f};
            garbebex.MainMenuParallaxController = parallax;
            garbebex.ParallaxCamera = Child(root, "ParallaxCamera", typeof(Camera)).GetComponent<Camera>();
        }

        #endregion
    }
}
