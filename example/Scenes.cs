/*
 * Builds the game's scenes in code instead of loading them from assets: it names the physics
 * layers, maps each scene name to a builder method, then builds the loader scene, which is told to
 * load the main scene by name. The main builder creates one root with a Garbebex component and
 * fills its references from helper builders. These run in a fixed order because the window and
 * game builders read the common UI through that component. Popups, windows, prefabs and HUD parts
 * are created and then deactivated, so lookups that must reach them pass includeInactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Raldadex.CreaVideo;
using Assets.Scripts;
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Behaviours.Characters.Abilities;
using Assets.Scripts.Behaviours.Characters.Abilities.Action;
using Assets.Scripts.Behaviours.Characters.Abilities.Views;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Behaviours.Characters.GarbebexParticleBehaviour;
using Assets.Scripts.Behaviours.UI;
using Assets.Scripts.Controllers.Animator.Character;
using Assets.Scripts.Controllers.Camera;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.LevelSelect;
using Assets.Scripts.Controllers.UI.Tutorial;
using Assets.Scripts.Controllers.UI.Tutorial.SkillTutorial;
using Assets.Scripts.Models.LevelSelect.LevelPin;
using Assets.Scripts.Models.Particle.ParticleItem;
using Assets.Scripts.Models.Particle.ParticleSpawn;
using Controllers.PopupNotification;
using Rewired.ComponentControls;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game.Settings;
using Assets.Scripts.Controllers.GameLoader;
using Assets.Scripts.Controllers.Input;
using Assets.Scripts.Controllers.Loading;
using Assets.Scripts.Controllers.MainMenu;
using Assets.Scripts.Controllers.Popup;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Common.Board;
using Assets.Scripts.Controllers.Settings;
using Assets.Scripts.Controllers.UI.Popup.CoinPopup;
using Assets.Scripts.Controllers.UI.Popup.GameFinish;
using Assets.Scripts.Controllers.UI.Popup.Info;
using Assets.Scripts.Controllers.UI.Popup.ResetProgress;
using Assets.Scripts.Models.MainMenu;
using Assets.Scripts.Controllers.UI.Popup.UserAgreement;
using Assets.Scripts.Controllers.Window;
using Assets.Scripts.Helpers.Animation;
using Assets.Scripts.Helpers.UI;
using Assets.Scripts.Helpers.Constants;
using Assets.Scripts.Controllers.Information;
using UnityEngine.UI.Extensions;
using Assets.Scripts.Models.Common;
using Assets.Scripts.Models.Window;
using GarbebexDll.Helpers.Enums;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using static Example.SceneBuilder;

namespace Example
{
    /// <summary>
    /// The game's scenes: the loader (the first scene) and the builders of the scenes the code
    /// loads by name.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The scene name the loader is told to load and the key under which BuildMain is
        /// registered; both use this constant so they cannot drift apart.
        /// </summary>
        public const string MainSceneName = "Main";

        /// <summary>
        /// The project's layer names and collision rules, as its settings hold them.
        /// </summary>
        public static void RegisterLayers()
        {
            // Layer names must be set before BuildCharacter runs, because it resolves "Character"
            // through LayerMask.NameToLayer; an unregistered name would give -1 there.
            LayerMask.SetLayerName(9, "Character");
            LayerMask.SetLayerName(10, "Obstacle");
            LayerMask.SetLayerName(11, "Ground");
            LayerMask.SetLayerName(12, "Wall");
            LayerMask.SetLayerName(13, "FrictionlessGround");
            LayerMask.SetLayerName(14, "LoopRollGround");
            LayerMask.SetLayerName(25, "NoCollision");
            LayerMask.SetLayerName(26, "CameraZone");
            // Turns off 2D collisions between layer 25 and all 32 layers, itself included, so
            // objects on it touch nothing.
            for (var layer = 0; layer < 32; layer++)
                Physics2D.IgnoreLayerCollision(25, layer);
        }

        /// <summary>
        /// Registers the scenes and builds the first one; the game goes on from there.
        /// </summary>
        public static void Start()
        {
            // Layers come first, since scene builders run later and depend on the names registered
            // here.
            RegisterLayers();
            // The Facebook SDK's app id is assigned once, before any scene is built.
            Facebook.Unity.FB.AppId = "garbebex";
            // Each call maps a scene name to the method that builds it; nothing is built here,
            // only when that name is loaded.
            SceneManager.Register(MainSceneName, BuildMain);
            // Level 1 and the last level share Level.Build and differ only in the id passed in.
            SceneManager.Register("Level1", () => Level.Build(1));
            SceneManager.Register("Level2", ObstacleLevel.Build);
            // Levels 2 and 3 use their own builders instead of the id-driven one.
            SceneManager.Register("Level3", ShowcaseLevel.Build);
            // The last level, whose finish ends the game, on level 1's layout.
            SceneManager.Register("Level" + GarbebexConstants.TotalLevelCount, () => Level.Build(GarbebexConstants.TotalLevelCount));
            // The loader is built last, so every name it or the game may load is already
            // registered when its controller starts.
            BuildLoader();
        }

        #region Loader

        /// <summary>
        /// Builds the first scene: a loading screen with two views and a GameLoaderController that
        /// is pointed at the main scene.
        /// </summary>
        public static void BuildLoader()
        {
            var root = Root("GameLoader");
            // The LoadingController is given the CanvasGroup on its own object; the views below
            // are both children of this loading object.
            var loading = UiChild(root.transform, "Loading", typeof(CanvasGroup), typeof(LoadingController));
            var loadingController = loading.GetComponent<LoadingController>();
            loadingController.LoadingCanvasGroup = loading.GetComponent<CanvasGroup>();
            loadingController.InitialLoadingView = UiChild(loading.transform, "InitialLoadingView");
            loadingController.CommonLoadingView = UiChild(loading.transform, "CommonLoadingView");
            // The title shows inside the initial view and carries its own Text and TextAnimation.
            var title = UiChild(loadingController.InitialLoadingView.transform, "Title", typeof(Text), typeof(TextAnimation));
            title.GetComponent<TextAnimation>().SingleCharAnimTime = .3f;
            // The loading screen starts fully transparent.
            loadingController.LoadingCanvasGroup.alpha = 0f;

            // After the loading screen, so the loading controller is awake first.
            var gameLoader = Child(root, "Loader", typeof(GameLoaderController)).GetComponent<GameLoaderController>();
            // Loads the main scene by the same constant Start registered it under.
            gameLoader.SceneToLoad = MainSceneName;
            // The root is switched active only after every field above has been set.
            root.SetActive(true);
        }

        #endregion

        #region Main

        /// <summary>
        /// Builds the main scene under one root whose Garbebex component collects the references
        /// the game works through: input, common UI, windows, game controller and character.
        /// </summary>
        public static void BuildMain()
        {
            var root = Root("Garbebex");
            var garbebex = root.AddComponent<Garbebex>();
            // Exactly one hero entry, for the Garbebex character type; it is the same key the
            // character is stored under at the end of this method.
            garbebex.Heroes = new List<Garbebex.HeroStats>
            {
                new Garbebex.HeroStats {CharacterType = CharacterTypes.Garbebex, MovementSpeed = 6f, JumpHeight = 2.5f, JumpCount = 2}
            };

            var input = Child(root, "InputController", typeof(InputController)).GetComponent<InputController>();
            // A deadzone of 0.2 for the input controller; nothing else here reads it.
            input.Deadzone = .2f;
            garbebex.InputController = input;

            // Audio has no dependencies on the parts below, so it can be built first.
            BuildAudio(root);
            // Common UI must be assigned before the next two calls: BuildWindows reads its
            // PopupController, and BuildGame places the HUD on its height-matching canvas.
            garbebex.CommonUIController = BuildCommonUI(root);
            BuildWindows(root, garbebex);
            garbebex.GameController = BuildGame(root, garbebex);
            // The character prefab is stored under the same type as the single HeroStats entry.
            garbebex.CharactersDictionary.Add(CharacterTypes.Garbebex, BuildCharacter(root));

            root.SetActive(true);
        }

        /// <summary>
        /// Builds an audio object that holds the controllers, the general listener, a source per
        /// source type and a clip per clip type.
        /// </summary>
        private static void BuildAudio(GameObject root)
        {
            var audio = Child(root, "Audio");
            var audioController = audio.AddComponent<AudioController>();
            var garbebexAudioController = audio.AddComponent<GarbebexAudioController>();
            garbebexAudioController.AudioController = audioController;
            garbebexAudioController.GeneralAudioListener = audio.AddComponent<AudioListener>();
            // One object with five AudioSource components is handed to the controller as
            // EmptyAudioSourcesObject.
            audioController.EmptyAudioSourcesObject = Child(audio, "EmptyAudioSources", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));

            // Source dictionaries get one entry per enum value except None; an enum with two
            // members of equal value would yield a repeated key and make Add throw.
            foreach (var type in Enum.GetValues(typeof(MusicAudioSourceTypes)).Cast<MusicAudioSourceTypes>().Where(t => t != MusicAudioSourceTypes.None))
                audioController.MusicAudioSources.Add(type, Child(audio, type + "MusicAudioSource", typeof(AudioSource)).GetComponent<AudioSource>());
            foreach (var type in Enum.GetValues(typeof(EffectAudioSourceTypes)).Cast<EffectAudioSourceTypes>().Where(t => t != EffectAudioSourceTypes.None))
                audioController.EffectAudioSources.Add(type, Child(audio, type + "EffectAudioSource", typeof(AudioSource)).GetComponent<AudioSource>());
            // Clip dictionaries, unlike the source ones, include every enum value with no None
            // filter; music clips get length 60 and effect clips length 1.
            foreach (var type in Enum.GetValues(typeof(MusicAudioClipTypes)).Cast<MusicAudioClipTypes>())
                audioController.MusicAudioClips.Add(type, Clip(type.ToString(), 60f));
            foreach (var type in Enum.GetValues(typeof(EffectAudioClipTypes)).Cast<EffectAudioClipTypes>())
                audioController.EffectAudioClips.Add(type, Clip(type.ToString(), 1f));
        }

        /// <summary>
        /// Builds a board under the given parent with fixed animation names, a skeleton graphic and
        /// a close button that calls the board's own OnCloseButtonClicked. Every popup below uses
        /// one, and ReplaceBoard repeats the same setup on an existing object.
        /// </summary>
        private static BoardController Board(Component parent, string name)
        {
            var board = UiChild(parent, name, typeof(BoardController)).GetComponent<BoardController>();
            board.EntryAnimation = "entry";
            board.ExitAnimation = "exit";
            board.LoopAnimation = "loop";
            board.CloseButtonActive = "loop_close";
            var skeleton = UiChild(board, "Skeleton", typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
            skeleton.skeletonDataAsset = Skeleton("Board", .5f);
            // Spine's unscaledTime makes the skeleton animate on unscaled time, so the board keeps
            // moving while the game's time scale is 0.
            skeleton.unscaledTime = true;
            // Only the close button's transform is kept on the board.
            board.CloseButton = Button<GarbebexButton>(board, "CloseButton", board, nameof(BoardController.OnCloseButtonClicked)).transform;
            return board;
        }

        /// <summary>
        /// Builds the common UI: a UI camera, two canvases, the transition view, the popups, the
        /// video player, a debug panel and the pause screen. All overlays go on the width-matching
        /// canvas; the height-matching one is left for the HUD, which BuildGame adds.
        /// </summary>
        private static CommonUIController BuildCommonUI(GameObject root)
        {
            var commonUI = Child(root, "CommonUI", typeof(CommonUIController)).GetComponent<CommonUIController>();
            commonUI.UICamera = Child(commonUI, "UICamera", typeof(Camera)).GetComponent<Camera>();
            commonUI.TransformUICanvasMatchHeight = UiChild(commonUI, "UICanvasMatchHeight", typeof(Canvas)).transform;
            commonUI.TransformUICanvasMatchWidth = UiChild(commonUI, "UICanvasMatchWidth", typeof(Canvas)).transform;
            var canvas = commonUI.TransformUICanvasMatchWidth;

            // The transition view receives the CanvasGroup on its own object.
            var transition = UiChild(canvas, "Transition", typeof(CanvasGroup), typeof(View_Common_Transition)).GetComponent<View_Common_Transition>();
            transition.CanvasGroup = transition.GetComponent<CanvasGroup>();
            commonUI.CommonTransitionView = transition;

            var popups = UiChild(canvas, "Popups", typeof(PopupController)).GetComponent<PopupController>();
            commonUI.PopupController = popups;

            // Each popup follows one pattern: a controller object, a Container child, a Board
            // inside it, the popup's own texts or buttons, then deactivation and assignment to the
            // PopupController.
            var userAgreement = UiChild(popups, "UserAgreementPopup", typeof(UserAgreementPopupController)).GetComponent<UserAgreementPopupController>();
            userAgreement.Container = UiChild(userAgreement, "Container").transform;
            userAgreement.BoardController = Board(userAgreement.Container, "Board");
            // The Okay button sits on the board, not the container, and calls the popup's
            // OnOkayButtonClick.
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

            var requireCoin = UiChild(popups, "RequireCoinPopup", typeof(RequireCoinPopupController)).GetComponent<RequireCoinPopupController>();
            requireCoin.Container = UiChild(requireCoin, "Container").transform;
            requireCoin.BoardController = Board(requireCoin.Container, "Board");
            requireCoin.TextRequireCoinText = UiChild(requireCoin.Container, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            requireCoin.TextRequireCoinAmountText = UiChild(requireCoin.Container, "Amount", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            requireCoin.gameObject.SetActive(false);
            popups.RequireCoinPopupController = requireCoin;

            var info = UiChild(popups, "InfoPopup", typeof(InfoPopupController)).GetComponent<InfoPopupController>();
            info.Container = UiChild(info, "Container").transform;
            info.BoardController = Board(info.Container, "Board");
            info.TextGameInfo = UiChild(info.Container, "GameInfo", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            // The company text carries an OpenHyperlink component on the same object; the text set
            // next uses TextMeshPro link markup.
            info.TextCompanyInfo = UiChild(info.Container, "CompanyInfo", typeof(TextMeshProUGUI), typeof(OpenHyperlink)).GetComponent<TextMeshProUGUI>();
            info.TextCompanyInfo.text = "Made by <link=\"https://www.studio.example\">our studio</link>.";
            // Eleven handler names each become a button that calls the method of that name on the
            // info popup. The button name drops "ButtonPressed" and then "_On":
            // "Game_OnFacebookButtonPressed" becomes "GameFacebook", while
            // "OnPrivacyPolicyButtonPressed" has no "_On" and stays "OnPrivacyPolicy".
            foreach (var link in new[] {"Game_OnFacebookButtonPressed", "Game_OnInstagramButtonPressed", "Game_OnTwitterButtonPressed", "Game_OnWebsiteButtonPressed",
                "Company_OnFacebookButtonPressed", "Company_OnInstagramButtonPressed", "Company_OnTwitterButtonPressed", "Company_OnYoutubeButtonPressed",
                "Company_OnWebsiteButtonPressed", "OnPrivacyPolicyButtonPressed", "OnTermsOfServiceButtonPressed"})
                Button<GarbebexButton>(info.Container, link.Replace("ButtonPressed", "").Replace("_On", ""), info, link);
            // The info popup is not assigned to a PopupController field; BuildWindows finds it
            // again through GetComponentInChildren with inactive objects included.
            info.gameObject.SetActive(false);

            var resetProgress = UiChild(popups, "ResetProgressPopup", typeof(ResetProgressPopupController)).GetComponent<ResetProgressPopupController>();
            resetProgress.Container = UiChild(resetProgress, "Container").transform;
            resetProgress.BoardController = Board(resetProgress.Container, "Board");
            resetProgress.TextWarning = UiChild(resetProgress.Container, "Warning", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            resetProgress.TrashSkeletonGraphic = UiChild(resetProgress.Container, "Trash", typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
            Button<GarbebexButton>(resetProgress.Container, "ResetButton", resetProgress, nameof(ResetProgressPopupController.OnResetUserProgressButtonClicked));
            // The reset popup is likewise left unassigned and hidden, and is found the same way
            // later on.
            resetProgress.gameObject.SetActive(false);

            // The video overlay goes on the same width-matching canvas as the popups.
            BuildVideo(canvas);

            var debugPanel = UiChild(canvas, "DebugPanel");
            var actionControl = UiChild(debugPanel, "ActionControl", typeof(SRDebugger.UI.Controls.Data.ActionControl)).GetComponent<SRDebugger.UI.Controls.Data.ActionControl>();
            // A plain Button with no target or method; nothing is wired to its click here.
            actionControl.Button = Button<Button>(actionControl, "Button", null, null);
            actionControl.Title = UiChild(actionControl, "Title", typeof(Text)).GetComponent<Text>();

            // The pause screen uses the same entry, exit and loop animation names as a board but
            // has no close button; its own three buttons call the controller's continue, restart
            // and main-menu handlers.
            var pause = UiChild(canvas, "Pause", typeof(PauseController)).GetComponent<PauseController>();
            pause.EntryAnimation = "entry";
            pause.ExitAnimation = "exit";
            pause.LoopAnimation = "loop";
            var pauseSkeleton = UiChild(pause, "Skeleton", typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
            pauseSkeleton.skeletonDataAsset = Skeleton("Pause", .5f);
            // As with the boards, unscaled time keeps the pause animation running while the game
            // is paused.
            pauseSkeleton.unscaledTime = true;
            pause.SoundSlider = UiChild(pause, "SoundSlider", typeof(Slider)).GetComponent<Slider>();
            pause.MusicSlider = UiChild(pause, "MusicSlider", typeof(Slider)).GetComponent<Slider>();
            pause.SoundMutedGameObject = UiChild(pause, "SoundMuted");
            pause.MusicMutedGameObject = UiChild(pause, "MusicMuted");
            Button<GarbebexButton>(pause, "ContinueButton", pause, nameof(PauseController.OnContinueButtonClicked));
            Button<GarbebexButton>(pause, "RestartButton", pause, nameof(PauseController.OnRestartButtonClicked));
            Button<GarbebexButton>(pause, "MainMenuButton", pause, nameof(PauseController.OnMainMenuButtonClicked));
            // Pause is the last part placed on the canvas and the only one besides the popups and
            // transition that common UI keeps a reference to.
            commonUI.PauseController = pause;
            return commonUI;
        }

        /// <summary>
        /// The videos the game ships; any other name is taken as a URL.
        /// </summary>
        public static readonly Dictionary<string, VideoClip> VideoClips = new Dictionary<string, VideoClip>
        {
            {"intro", new VideoClip {name = "intro", length = 3}},
            {"outro", new VideoClip {name = "outro", length = 2}}
        };

        /// <summary>
        /// Builds the video overlay: a full-screen blocker and a canvas with the player, a close
        /// button and a pause button, both hidden until something shows them.
        /// </summary>
        private static void BuildVideo(Transform canvas)
        {
            var videoController = UiChild(canvas, "Video", typeof(CreaVideoController)).GetComponent<CreaVideoController>();
            // The blocker carries an Image, a 2D box collider and a full-screen sizing component,
            // and starts at 1920 by 1080.
            videoController.BackgroundBlockerTransform = UiChild(videoController, "BackgroundBlocker", typeof(Image), typeof(BoxCollider2D), typeof(SetUIObjectSizeToFullScreen)).transform;
            ((RectTransform)videoController.BackgroundBlockerTransform).sizeDelta = new Vector2(1920f, 1080f);
            videoController.BackgroundBlockerTransform.gameObject.SetActive(false);
            videoController.VideoPlayerCanvas = UiChild(videoController, "VideoCanvas", typeof(Canvas)).GetComponent<Canvas>();
            var player = UiChild(videoController.VideoPlayerCanvas, "Player", typeof(VideoPlayer), typeof(AudioSource), typeof(CreaVideoPlayer)).GetComponent<CreaVideoPlayer>();
            // The player is given the AudioSource added beside its VideoPlayer.
            player.AudioSource = player.GetComponent<AudioSource>();
            videoController.CreaVideoPlayer = player;
            videoController.IsClosable = true;
            videoController.IsPausable = true;
            // Close calls StopVideoPlayer and pause calls PauseResumeVideoPlayer on the
            // controller; the two sprites are handed over for the pause button.
            videoController.CloseButton = Button<GarbebexButton>(videoController.VideoPlayerCanvas, "CloseButton", videoController, nameof(CreaVideoController.StopVideoPlayer));
            videoController.PauseButton = Button<GarbebexButton>(videoController.VideoPlayerCanvas, "PauseButton", videoController, nameof(CreaVideoController.PauseResumeVideoPlayer));
            videoController.PauseSprite = Sprite("Pause");
            videoController.ResumeSprite = Sprite("Resume");
            // Hiding the canvas hides the player and both buttons, since they are its children.
            videoController.VideoPlayerCanvas.gameObject.SetActive(false);
        }

        /// <summary>
        /// Builds the menu side: a window per MainWindows value, six parallax screens, the main
        /// menu and its parallax, level pins, main-menu buttons, settings and the moon. Windows and
        /// screens are later reached by index, so their list order is what the indexing relies on.
        /// </summary>
        private static void BuildWindows(GameObject root, Garbebex garbebex)
        {
            var windows = UiChild(root.transform, "Windows", typeof(WindowController));
            var windowController = windows.GetComponent<WindowController>();
            garbebex.WindowController = windowController;
            windowController.ImageBackgroundMask = UiChild(windows.transform, "BackgroundMask", typeof(Image)).GetComponent<Image>();
            // Windows are added in Enum.GetValues order, so the index expressions below return the
            // right window only if MainWindows values start at 0 and have no gaps.
            windowController.GarbebexWindows = new List<GarbebexWindow>();
            foreach (var type in Enum.GetValues(typeof(MainWindows)).Cast<MainWindows>())
            {
                var window = UiChild(windows.transform, type + "Window", typeof(GarbebexWindow)).GetComponent<GarbebexWindow>();
                window.Window = type;
                // Every window starts inactive; the controller decides which one opens.
                window.gameObject.SetActive(false);
                windowController.GarbebexWindows.Add(window);
            }
            windowController.ParallaxWindowsList = new List<RectTransform>();
            // Six screens in this fixed order: Settings is index 0 and MainMenu index 1.
            foreach (var type in new[] {ParallaxWindows.Settings, ParallaxWindows.MainMenu, ParallaxWindows.Episode1, ParallaxWindows.Episode2, ParallaxWindows.Episode3, ParallaxWindows.Episode4})
                windowController.ParallaxWindowsList.Add((RectTransform)UiChild(windows.transform, type + "Screen").transform);

            var mainMenuController = Child(root, "MainMenu", typeof(MainMenuController)).GetComponent<MainMenuController>();
            // The gold indicator lives inside the MainMenu window but belongs to the main menu
            // controller; it starts hidden.
            var goldIndicator = UiChild(windowController.GarbebexWindows[(int)MainWindows.MainMenu], "EpisodeGoldIndicator", typeof(EpisodeGoldIndicator)).GetComponent<EpisodeGoldIndicator>();
            goldIndicator.CoinAmountText = UiChild(goldIndicator, "CoinAmount", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            goldIndicator.gameObject.SetActive(false);
            mainMenuController.EpisodeGoldIndicator = goldIndicator;
            garbebex.MainMenuController = mainMenuController;

            var parallax = Child(root, "MainMenuParallax", typeof(MainMenuParallaxController)).GetComponent<MainMenuParallaxController>();
            // One slide position per parallax screen, 20 units apart: Settings at -20, MainMenu at
            // 0, up to Episode4 at 80.
            parallax.ParallaxSlidePositions = new List<float> {-20f, 0f, 20f, 40f, 60f, 80f};
            garbebex.MainMenuParallaxController = parallax;
            garbebex.ParallaxCamera = Child(root, "ParallaxCamera", typeof(Camera)).GetComponent<Camera>();

            var levelSelect = windowController.GarbebexWindows[(int)MainWindows.LevelSelect];
            var pins = UiChild(levelSelect, "LevelPins", typeof(LevelSelectController));
            mainMenuController.LevelPinsTransform = pins.transform;
            // Four pins, ids 1, 2, 3 and TotalLevelCount, match the four level scenes registered
            // in Start.
            foreach (var levelId in new[] {1, 2, 3, GarbebexConstants.TotalLevelCount})
            {
                var pin = UiChild(pins, "LevelPin", typeof(Image), typeof(GarbebexButton), typeof(LevelPinItem)).GetComponent<LevelPinItem>();
                pin.LevelId = levelId;
                pin.ButtonLevelPin = pin.GetComponent<GarbebexButton>();
                // The pin's click is added as a persistent listener naming OnLevelPinButtonClicked
                // on the pin itself.
                pin.ButtonLevelPin.onClick.AddPersistentListener(pin, nameof(LevelPinItem.OnLevelPinButtonClicked));
                pin.LevelPinBackgroundImage = pin.GetComponent<Image>();
                pin.CoinIcon = UiChild(pin, "CoinIcon", typeof(Image)).GetComponent<Image>();
                pin.CoinText = UiChild(pin, "CoinText", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            }
            // Passing null target and method leaves the button unwired, so the click is added next
            // as a runtime listener.
            var backButton = Button<GarbebexButton>(levelSelect, "BackButton", null, null);
            backButton.onClick.AddListener(() => windowController.OpenWindow(MainWindows.MainMenu));

            var mainMenuWindow = windowController.GarbebexWindows[(int)MainWindows.MainMenu];
            // Play opens level select; the arrows move one parallax screen left or right.
            Button<GarbebexButton>(mainMenuWindow, "PlayButton", null, null).onClick.AddListener(() => windowController.OpenWindow(MainWindows.LevelSelect));
            Button<GarbebexButton>(mainMenuWindow, "LeftArrow", null, null).onClick.AddListener(() => windowController.OpenWindowWithParallax(WindowParallaxDirections.Left));
            Button<GarbebexButton>(mainMenuWindow, "RightArrow", null, null).onClick.AddListener(() => windowController.OpenWindowWithParallax(WindowParallaxDirections.Right));
            var popups = garbebex.CommonUIController.PopupController;
            // includeInactive true is needed, because the info and reset popups were deactivated
            // when they were built and would otherwise not be found.
            Button<GarbebexButton>(mainMenuWindow, "InfoButton", popups.GetComponentInChildren<InfoPopupController>(true), nameof(InfoPopupController.Show));
            Button<GarbebexButton>(mainMenuWindow, "ResetProgressButton", popups.GetComponentInChildren<ResetProgressPopupController>(true), nameof(ResetProgressPopupController.Show));
            // The light rays image gets a new material from the shader found by name.
            UiChild(mainMenuWindow, "LightRays", typeof(Image), typeof(LightRays2DCanvas)).GetComponent<Image>().material = new Material(Shader.Find("LightRays2D"));
            var mascot = UiChild(mainMenuWindow, "Mascot", typeof(SkeletonGraphic), typeof(SpineGraphicPlayOnEnable));
            mascot.GetComponent<SkeletonGraphic>().skeletonDataAsset = Skeleton("Mascot", 2f);
            // The mascot is given two animation names to play when enabled.
            mascot.GetComponent<SpineGraphicPlayOnEnable>().Animations = new[] {"idle", "blink"};
            var information = UiChild(mainMenuWindow, "Information", typeof(InformationController)).GetComponent<InformationController>();
            information.InformationHeader = UiChild(information, "Header", typeof(Text)).GetComponent<Text>();
            information.InformationDescription = UiChild(information, "Description", typeof(Text)).GetComponent<Text>();
            information.InformationImage = UiChild(information, "Image", typeof(Image)).GetComponent<Image>();
            // The center button calls OnCenterButtonClicked, and its label is a Text child of that
            // button.
            information.CenterButton = Button<GarbebexButton>(information, "CenterButton", information, nameof(InformationController.OnCenterButtonClicked));
            information.ButtonText = UiChild(information.CenterButton, "Text", typeof(Text)).GetComponent<Text>();

            // The cursor holds a trigger box of 0.2 by 0.2 by 1 and a sensitivity of 0.01 on both
            // axes.
            var vrCursor = Child(mainMenuWindow.gameObject, "VRCursor", typeof(BoxCollider), typeof(VRCursor)).GetComponent<VRCursor>();
            vrCursor.GetComponent<BoxCollider>().isTrigger = true;
            vrCursor.GetComponent<BoxCollider>().size = new Vector3(.2f, .2f, 1f);
            vrCursor.xSens = .01f;
            vrCursor.ySens = .01f;
            // A second info button, wired like the first, gets a 2 by 2 by 1 box collider and is
            // placed at world position (5, 3, 0).
            var vrInfoButton = Button<GarbebexButton>(mainMenuWindow, "VRInfoButton", popups.GetComponentInChildren<InfoPopupController>(true), nameof(InfoPopupController.Show));
            vrInfoButton.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
            vrInfoButton.transform.position = new Vector3(5f, 3f, 0f);

            var gameFinish = UiChild(mainMenuWindow, "GameFinish", typeof(GameFinishWindowLocalize)).GetComponent<GameFinishWindowLocalize>();
            gameFinish.TextFinishGameTitle = UiChild(gameFinish, "Title", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            gameFinish.TextFinishGameDesc = UiChild(gameFinish, "Description", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

            // Settings was added first to ParallaxWindowsList, so its screen is index 0; the
            // expression lands there only when Settings has the value 1.
            var settingsScreen = windowController.ParallaxWindowsList[(int)ParallaxWindows.Settings - 1];
            var settingsController = UiChild(settingsScreen, "Settings", typeof(SettingsController)).GetComponent<SettingsController>();
            settingsController.TextSoundValue = UiChild(settingsController, "SoundValue", typeof(Text)).GetComponent<Text>();
            settingsController.TextMusicValue = UiChild(settingsController, "MusicValue", typeof(Text)).GetComponent<Text>();
            Button<GarbebexButton>(settingsController, "MainMenuButton", settingsController, nameof(SettingsController.OnMainMenuButtonClicked));
            // The settings values are loaded from the game before the screen slides in from the
            // right, so it opens already showing them.
            Button<GarbebexButton>(mainMenuWindow, "SettingsButton", null, null).onClick.AddListener(() =>
            {
                settingsController.LoadAllSettingsValues(garbebex);
                windowController.OpenWindowWithParallax(ParallaxWindows.Settings, WindowParallaxDirections.Right);
            });
            var settingsPanel = UiChild(settingsController, "Panel", typeof(SettingsPanelController)).GetComponent<SettingsPanelController>();
            settingsPanel.SoundSlider = UiChild(settingsPanel, "SoundSlider", typeof(Slider)).GetComponent<Slider>();
            settingsPanel.MusicSlider = UiChild(settingsPanel, "MusicSlider", typeof(Slider)).GetComponent<Slider>();
            settingsPanel.SoundMutedGameObject = UiChild(settingsPanel, "SoundMuted");
            settingsPanel.MusicMutedGameObject = UiChild(settingsPanel, "MusicMuted");
            // Both control buttons get a CanvasGroup next to them; their clicks are left unwired.
            settingsPanel.ButtonControlButton = Button<GarbebexButton>(settingsPanel, "ButtonControl", null, null);
            settingsPanel.ButtonControlButton.gameObject.AddComponent<CanvasGroup>();
            settingsPanel.AnalogControlButton = Button<GarbebexButton>(settingsPanel, "AnalogControl", null, null);
            settingsPanel.AnalogControlButton.gameObject.AddComponent<CanvasGroup>();

            var moon = UiChild(windows.transform, "Moon", typeof(MoonBehaviour)).GetComponent<MoonBehaviour>();
            // Moon positions are set for three screens only: Settings at (-5, 0), Episode1 at (5,
            // 2), Episode2 at (10, 4).
            moon.MoonData.Add(ParallaxWindows.Settings, new Vector2(-5f, 0f));
            moon.MoonData.Add(ParallaxWindows.Episode1, new Vector2(5f, 2f));
            moon.MoonData.Add(ParallaxWindows.Episode2, new Vector2(10f, 4f));
            var eventHolder = windows.AddComponent<WindowControllerUnityEventHolder>();
            // Reads the private _windowChanged field through reflection to reach the event; if
            // that field did not exist, GetField would return null and GetValue would throw.
            var windowChanged = (UnityEngine.Events.UnityEventBase)typeof(WindowControllerUnityEventHolder)
                .GetField("_windowChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(eventHolder);
            // Each window change then calls MoonBehaviour.WindowChange as a persistent listener.
            windowChanged.AddPersistentListener(moon, nameof(MoonBehaviour.WindowChange));
        }

        /// <summary>
        /// Builds the gameplay side: skybox, character camera, pooled particles, the HUD with its
        /// buttons, touch controls and bar, the tutorials and the notification. HUD parts are
        /// hidden here and the game controller shows them.
        /// </summary>
        private static GameController BuildGame(GameObject root, Garbebex garbebex)
        {
            var gameController = Child(root, "Game", typeof(GameController)).GetComponent<GameController>();
            gameController.SkyBoxSpriteRenderer = Child(gameController, "SkyBox", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();

            var camera = Child(gameController, "CharacterCamera", typeof(Camera), typeof(CharacterCameraController));
            // The MainCamera tag makes this the camera Camera.main returns.
            camera.tag = "MainCamera";
            // At z of -10 the camera sits in front of the z = 0 plane, looking along +z.
            camera.transform.position = new Vector3(0f, 0f, -10f);
            gameController.CharacterCameraController = camera.GetComponent<CharacterCameraController>();

            var particles = Child(gameController, "ParticleSpawn", typeof(ParticleSpawnController)).GetComponent<ParticleSpawnController>();
            var prefabs = Child(root, "ParticlePrefabs");
            // Deactivating the holder keeps the particle templates under it inactive in the
            // hierarchy.
            prefabs.SetActive(false);
            // Jump and Stand go to the character pools and Coin and CheckPoint to the environment
            // pools; each gets its own spawn and template.
            particles.GarbebexPooledParticles.Add(CharacterParticleTypes.Jump, ParticleSpawn<JumpParticleSpawn, JumpParticleItem>(particles, prefabs, "Jump"));
            particles.GarbebexPooledParticles.Add(CharacterParticleTypes.Stand, ParticleSpawn<StandParticleSpawn, StandParticleItem>(particles, prefabs, "Stand"));
            particles.EnviromentPooledParticles.Add(EnviromentParticleTypes.Coin, ParticleSpawn<CoinParticleSpawn, CoinParticleItem>(particles, prefabs, "Coin"));
            particles.EnviromentPooledParticles.Add(EnviromentParticleTypes.CheckPoint, ParticleSpawn<CheckPointParticleSpawn, CheckPointParticleItem>(particles, prefabs, "CheckPoint"));
            gameController.ParticleSpawnController = particles;

            // The HUD hangs from the height-matching canvas, which BuildCommonUI must already have
            // created.
            var hud = UiChild(garbebex.CommonUIController.TransformUICanvasMatchHeight, "HUD");
            gameController.CoinAmountText = UiChild(hud, "CoinAmount", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            gameController.ButtonPause = Button<GarbebexButton>(hud, "PauseButton", gameController, nameof(GameController.PauseGame));
            gameController.ButtonLookAround = Button<Button>(hud, "LookAroundButton", null, null);
            // The LookAround button drives Rewired's "LookAround" action through a TouchButton
            // rather than a click listener.
            gameController.ButtonLookAround.gameObject.AddComponent<TouchButton>().actionName = "LookAround";
            // These three are the HUD items grouped on the controller, and each starts hidden.
            gameController.UIGameObjects = new[] {gameController.CoinAmountText.gameObject, gameController.ButtonPause.gameObject, gameController.ButtonLookAround.gameObject};
            foreach (var uiGameObject in gameController.UIGameObjects)
                uiGameObject.SetActive(false);

            var superSpeedButton = UiChild(hud, "SuperSpeedButton", typeof(ConditionalAbilityButtonController)).GetComponent<ConditionalAbilityButtonController>();
            superSpeedButton.AbilityType = CharacterAbilityTypes.SuperSpeed;
            // The super speed button is bound to SuperSpeed and gets only an image child.
            UiChild(superSpeedButton, "Image", typeof(Image));

            var touchControllers = UiChild(hud, "MobileTouchControllers");
            gameController.TransformMobileTouchControllers = touchControllers.transform;
            var joystick = UiChild(touchControllers, "Joystick", typeof(Image), typeof(TouchJoystick), typeof(AnalogTypeSwitcher)).GetComponent<AnalogTypeSwitcher>();
            joystick.Base = joystick.GetComponent<Image>();
            joystick.Joystick.horizontalActionName = "Move";
            // The joystick drives the "Move" horizontal action with a stick range of 100.
            joystick.Joystick.stickRange = 100f;
            gameController.Joystick = joystick;
            var jumpRegion = UiChild(touchControllers, "JumpRegion", typeof(Image), typeof(TouchRegion)).GetComponent<TouchRegion>();
            // The jump region is a Rewired TouchRegion for "Jump"; the marker shown for touches is
            // bound to it.
            jumpRegion.actionName = "Jump";
            var touchMarker = UiChild(jumpRegion, "TouchMarker", typeof(Image), typeof(TouchRegionImageDisplayer)).GetComponent<TouchRegionImageDisplayer>();
            touchMarker.TouchRegion = jumpRegion;
            ((RectTransform)garbebex.CommonUIController.TransformUICanvasMatchHeight).sizeDelta = new Vector2(1920f, 1080f);

            var bar = UiChild(hud, "Bar", typeof(BaseBarBehaviour)).GetComponent<BaseBarBehaviour>();
            bar.BaseSlider = UiChild(bar, "Slider", typeof(Slider)).GetComponent<Slider>();
            // The bar and all touch controls start hidden.
            bar.gameObject.SetActive(false);
            touchControllers.SetActive(false);

            var skillTutorial = UiChild(hud, "SkillTutorial", typeof(SkillTutorialController)).GetComponent<SkillTutorialController>();
            // ReplaceBoard looks up a BoardController on this object, and the only controller
            // added is SkillTutorialController, so that lookup works only if it is one.
            ReplaceBoard(skillTutorial.gameObject);
            skillTutorial.VideoAnimator = UiChild(skillTutorial, "Video", typeof(Animator)).GetComponent<Animator>();
            skillTutorial.TextTutorialTitle = UiChild(skillTutorial, "Title", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            skillTutorial.TextTutorialSubtitle = UiChild(skillTutorial, "Subtitle", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            skillTutorial.TextTutorialDesc = UiChild(skillTutorial, "Description", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            // Tutorial animator controllers are stand-alone objects of clip length 3; the ability
            // ones are keyed by ability type and named after it, such as "SuperSpeedTutorial".
            skillTutorial.CoinTutorialAnimatorController = AnimatorController("CoinTutorial", 3f);
            foreach (var type in new[] {CharacterAbilityTypes.SuperSpeed, CharacterAbilityTypes.DoubleJump, CharacterAbilityTypes.WallJump, CharacterAbilityTypes.LookAround})
                skillTutorial.SkillTutorialAnimators.Add(type, AnimatorController(type + "Tutorial", 3f));
            gameController.SkillTutorialController = skillTutorial;

            var controlsSelector = UiChild(hud, "ControlsSelector", typeof(ControlsSelectorController));
            // Here too ReplaceBoard depends on ControlsSelectorController being a BoardController.
            ReplaceBoard(controlsSelector);
            // Both buttons call the selector's own handlers; the basic tutorial then gets a
            // reference to that selector.
            Button<GarbebexButton>(controlsSelector.transform, "ButtonControls", controlsSelector.GetComponent<ControlsSelectorController>(), nameof(ControlsSelectorController.ButtonControlsClicked));
            Button<GarbebexButton>(controlsSelector.transform, "JoystickControls", controlsSelector.GetComponent<ControlsSelectorController>(), nameof(ControlsSelectorController.JoystickControlsClicked));
            var basicTutorial = UiChild(hud, "BasicTutorial", typeof(BasicTutorialController)).GetComponent<BasicTutorialController>();
            basicTutorial.ControlsSelector = controlsSelector.GetComponent<ControlsSelectorController>();
            basicTutorial.Animator = UiChild(basicTutorial, "Hands", typeof(Animator)).GetComponent<Animator>();
            basicTutorial.TextTutorialLeft = UiChild(basicTutorial, "Left", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            basicTutorial.TextTutorialRight = UiChild(basicTutorial, "Right", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

            var notification = UiChild(hud, "PopupNotification", typeof(CanvasGroup), typeof(PopupNotificationController));
            // The notification's private _text field is filled through reflection with a new Text
            // child; a missing field would make GetField return null and SetValue throw.
            typeof(PopupNotificationController).GetField("_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(notification.GetComponent<PopupNotificationController>(), UiChild(notification, "Text", typeof(Text)).GetComponent<Text>());
            return gameController;
        }

        /// <summary>
        /// A board set up on the object itself, the way a tutorial or selector holds it.
        /// </summary>
        private static void ReplaceBoard(GameObject gameObject)
        {
            // If the object has no BoardController, board is null and the first assignment throws.
            var board = gameObject.GetComponent<BoardController>();
            board.EntryAnimation = "entry";
            board.ExitAnimation = "exit";
            board.LoopAnimation = "loop";
            board.CloseButtonActive = "loop_close";
            // A skeleton is added only if none exists among the children, inactive ones included,
            // and its data is named after the object, so "SkillTutorial" gives a "SkillTutorial"
            // skeleton.
            if (!gameObject.GetComponentInChildren<SkeletonGraphic>(true))
            {
                var skeleton = UiChild(board, "Skeleton", typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
                skeleton.skeletonDataAsset = Skeleton(gameObject.name, .5f);
                skeleton.unscaledTime = true;
            }
            // The close button is always added and wired to the board's own handler, like in
            // Board.
            board.CloseButton = Button<GarbebexButton>(board, "CloseButton", board, nameof(BoardController.OnCloseButtonClicked)).transform;
        }

        /// <summary>
        /// Makes an animator controller holding exactly one clip, which shares the controller's
        /// name and has the given length.
        /// </summary>
        private static RuntimeAnimatorController AnimatorController(string name, float clipLength)
        {
            return new RuntimeAnimatorController {name = name, animationClips = new[] {new AnimationClip {name = name, length = clipLength}}};
        }

        /// <summary>
        /// Builds one particle spawn under parent and its template under the inactive prefabs
        /// holder: "Jump" gives a JumpParticleSpawn object that uses its own transform as
        /// container, and a JumpParticle template carrying JumpParticleItem.
        /// </summary>
        private static TSpawn ParticleSpawn<TSpawn, TItem>(Component parent, GameObject prefabs, string name) where TSpawn : BaseParticleSpawn where TItem : BaseParticleItem
        {
            var spawn = Child(parent, name + "ParticleSpawn", typeof(TSpawn)).GetComponent<TSpawn>();
            spawn.Container = spawn.transform;
            spawn.ParticlePrefab = Child(prefabs, name + "Particle", typeof(TItem));
            return spawn;
        }

        /// <summary>
        /// The Garbebex prefab: body, probes, abilities, animator and particles.
        /// </summary>
        private static BaseCharacterBehaviour BuildCharacter(GameObject root)
        {
            // The character is built under an inactive holder, so it serves as a template and is
            // inactive in the hierarchy.
            var prefabs = Child(root, "CharacterPrefabs");
            prefabs.SetActive(false);
            var character = Child(prefabs, "Garbebex", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioListener));
            character.tag = "Player";
            // This resolves to layer 9 only because Start ran RegisterLayers before any scene
            // builder.
            character.layer = LayerMask.NameToLayer("Character");
            var body = character.GetComponent<Rigidbody2D>();
            body.gravityScale = 2f;
            body.freezeRotation = true;
            // The box is 0.9 wide, so its edges are 0.45 from the center; the probes below sit at
            // 0.5, just 0.05 beyond the box.
            character.GetComponent<BoxCollider2D>().size = new Vector2(.9f, .9f);
            // The character's listener is off, leaving the general listener built in BuildAudio as
            // the single active one.
            character.GetComponent<AudioListener>().enabled = false;

            var collidable = character.AddComponent<CollidableCharacter>();
            collidable.FrontTransform = Child(character, "Front").transform;
            collidable.FrontTransform.localPosition = new Vector3(.5f, 0f, 0f);
            collidable.BackTransform = Child(character, "Back").transform;
            collidable.BackTransform.localPosition = new Vector3(-.5f, 0f, 0f);
            collidable.BottomTransform = Child(character, "Bottom").transform;
            collidable.BottomTransform.localPosition = new Vector3(0f, -.5f, 0f);
            collidable.BackBottomTransform = Child(character, "BackBottom").transform;
            collidable.BackBottomTransform.localPosition = new Vector3(-.4f, -.5f, 0f);

            var behaviour = character.AddComponent<GarbebexCharacterBehaviour>();
            var move = character.AddComponent<MoveAbility>();
            var jump = character.AddComponent<JumpAbility>();
            var stick = character.AddComponent<StickToWallAbility>();
            var wallJump = character.AddComponent<WallJumpAbility>();
            var superSpeed = character.AddComponent<SuperSpeedAbility>();
            var loopRoll = character.AddComponent<LoopRollAbility>();
            // Wall sticking, wall jumps and super speed each name move and jump as related
            // abilities.
            stick.RelatedAbilities = new BaseAbility[] {jump, move};
            wallJump.RelatedAbilities = new BaseAbility[] {move, jump};
            superSpeed.RelatedAbilities = new BaseAbility[] {move, jump};
            // Six abilities are listed: double jump is served by the jump component, and
            // LookAround has no ability component at all.
            behaviour.Abilities = new List<CharacterAbilityState>
            {
                new CharacterAbilityState {AbilityType = CharacterAbilityTypes.SuperSpeed, Ability = superSpeed},
                new CharacterAbilityState {AbilityType = CharacterAbilityTypes.DoubleJump, Ability = jump},
                new CharacterAbilityState {AbilityType = CharacterAbilityTypes.WallJump, Ability = wallJump},
                new CharacterAbilityState {AbilityType = CharacterAbilityTypes.StickToWall, Ability = stick},
                new CharacterAbilityState {AbilityType = CharacterAbilityTypes.LookAround},
                new CharacterAbilityState {AbilityType = CharacterAbilityTypes.LoopRoll, Ability = loopRoll}
            };

            var animator = Child(character, "Animator", typeof(SkeletonAnimator), typeof(MeshRenderer), typeof(Animator), typeof(CharacterAnimatorController));
            var skeletonData = Skeleton("Garbebex", 1f);
            // The bone name added to the skeleton data must equal GarbebexBodyBoneName set below;
            // both are "body".
            skeletonData.BoneNames.Add("body");
            animator.GetComponent<SkeletonAnimator>().skeletonDataAsset = skeletonData;
            var animatorController = animator.GetComponent<CharacterAnimatorController>();
            animatorController.CharacterAnimator = animator.GetComponent<Animator>();
            animatorController.GarbebexBodyBoneName = "body";
            behaviour.Animator = animatorController;
            // The tint object works on the skeleton of the animator child.
            var tint = character.AddComponent<CharacterTintObject>();
            tint.Skeleton = animator.GetComponent<SkeletonAnimator>();
            behaviour.CharacterTintObject = tint;

            // The particle controller gets the behaviour, the body and its own transform; a
            // particle tint object on it points back to it.
            var particles = Child(character, "Particles", typeof(GarbebexParticleController)).GetComponent<GarbebexParticleController>();
            particles.GarbebexCharacterBehaviour = behaviour;
            particles.gameObject.AddComponent<CharacterParticleTintObject>().GarbebexParticleController = particles;
            particles.GarbebexRigidbody2D = body;
            particles.TransformParticles = particles.transform;
            particles.JumpParticleSpawnTransform = Child(particles, "JumpSpawn").transform;
            particles.StandParticleSpawnTransform = Child(particles, "StandSpawn").transform;
            // Move and Slide particles are fixed children of the character, unlike the Jump and
            // Stand ones taken from the pools in BuildGame.
            particles.GarbebexParticles.Add(CharacterParticleTypes.Move, Child(particles, "MoveParticle", typeof(BaseParticleItem)));
            particles.GarbebexParticles.Add(CharacterParticleTypes.Slide, Child(particles, "SlideParticle", typeof(BaseParticleItem)));

            var indicator = Child(character, "SuperSpeedIndicator", typeof(SpriteRenderer), typeof(SuperSpeedIndicator)).GetComponent<SuperSpeedIndicator>();
            indicator.Fill = Child(indicator, "Fill", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // The indicator fill starts at 0.2 by 1.
            indicator.Fill.size = new Vector2(.2f, 1f);
            return behaviour;
        }

        #endregion
    }
}
