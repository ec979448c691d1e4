/*
 * Tests the game's helper components: the chain cutter, the ghost area, audio queues and fades,
 * the showcase props, UI widgets, the HUD bar, tweens and the camera zoom. Each test runs the
 * engine itself through the EngineTest base, so it starts with the game's static fields reset and
 * an empty prefs folder. Time passes only through Frames and Seconds, which step the player loop.
 * A test loads the showcase level or the main menu through the Play helpers and sends input as
 * text commands to Run. It then finds scene objects by their hierarchy path and checks their
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Information;
using Assets.Scripts.Controllers.Spine;
using Assets.Scripts.Helpers.Animation;
using Assets.Scripts.Models.Game.LineItem;
using Assets.Scripts.Models.Level.Ghost;
using Assets.Scripts.Models.Spine;
using CodeStage.AntiCheat.ObscuredTypes;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class HelperTests : EngineTest
    {
        /// <summary>
        /// Level id 3 holds the objects that the showcase tests look up under the Level3 path: the
        /// chain, ghost area, bat, loop and signs.
        /// </summary>
        private static void ToShowcaseLevel()
        {
            ToLevel(levelId: 3);
        }

        /// <summary>
        /// Converts a world point through the main camera and sends only its x and y. The depth is
        /// dropped. The invariant culture makes the coordinates use a period as decimal separator
        /// whatever the machine's locale is.
        /// </summary>
        private static void Mouse(Vector2 world, bool down)
        {
            var screen = Camera.main.WorldToScreenPoint(world);
            Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} {1} {2}", screen.x, screen.y, down ? "down" : "up"));
        }

        /// <summary>
        /// The middle link is kept before the cut so the test can check afterwards that it was
        /// removed rather than only detached.
        /// </summary>
        [Fact]
        public void AMouseSwipeAcrossALinkCutsTheChainThere()
        {
            ToShowcaseLevel();
            var chain = Object.FindObjectOfType<Chain>();
            var middle = chain.Links[1];
            // The mouse is pressed one unit left of the chain and dragged, still held, to one unit
            // right at the same height of 4.5. The swipe therefore crosses the chain's line at the
            // height where the middle link is expected to hang.
            Mouse(new Vector2(ShowcaseLevel.ChainX - 1f, 4.5f), true);
            Frames(2);
            Mouse(new Vector2(ShowcaseLevel.ChainX + 1f, 4.5f), true);
            Frames(2);
            Mouse(new Vector2(ShowcaseLevel.ChainX + 1f, 4.5f), false);
            Frames(1);

            // A destroyed Unity object compares as false, so this checks that the crossed link's
            // object is gone. The link now at index 1 loses its hinge_1 joint, while the first
            // link stays hung.
            Assert.False(middle.obj);
            Assert.Equal(2, chain.Links.Count);
            Assert.False(chain.Links[1].hingleJoint_1.enabled);
            Assert.True(chain.Links[0].hingleJoint_1.enabled);
        }

        /// <summary>
        /// Places the character in the ghost area and checks the appearance threshold on both
        /// sides. After 19 seconds the ghost is still off, and after 20.5 seconds it is on.
        /// </summary>
        [Fact]
        public void AGhostAppearsAfterTwentySecondsInItsAreaAndReplaysItsMoves()
        {
            ToShowcaseLevel();
            var area = Object.FindObjectOfType<GhostArea>();
            var ghost = area.GetComponentInChildren<BaseCharacterBehaviour>(true);
            var start = area.transform.position;
            // The y of -.05 is the standing height that the tests use when they place the body
            // directly.
            Body.position = new Vector2(ShowcaseLevel.GhostAreaX, -.05f);
            Seconds(19f);
            Assert.False(ghost.gameObject.activeSelf);
            Seconds(1.5f);
            Assert.True(ghost.gameObject.activeSelf);
            Assert.True(GameObject.Find("Level3/GhostArea/GhostLight").GetComponent<Assets.Scripts.Helpers.Patrol.RotationalPatroller>().enabled);
            // The ghost rides the area up and back down to the start.
            Assert.True(Until(() => area.transform.position.y > start.y + .9f, 60));
            Assert.True(ghost.transform.position.y > .8f);
            Assert.True(Until(() => area.transform.position == start, 120));
            // Once the area is back at its start, the ghost light object has been destroyed, not
            // merely switched off.
            Assert.Null(GameObject.Find("Level3/GhostArea/GhostLight"));
            Frames(60);
            Assert.True(ghost.transform.position.y > -.1f);

            // Leaving mid-move and coming back, the ghost comes again.
            Assert.True(Until(() => area.transform.position.y > start.y + .5f, 120));
            // Moving eight units out of the area switches the ghost off within five frames. After
            // returning, the check waits a full 21 seconds, so the 20 second wait starts again
            // rather than resuming.
            Body.position = new Vector2(ShowcaseLevel.GhostAreaX - 8f, -.05f);
            Frames(5);
            Assert.False(ghost.gameObject.activeSelf);
            Body.position = new Vector2(ShowcaseLevel.GhostAreaX, -.05f);
            Seconds(21f);
            Assert.True(ghost.gameObject.activeSelf);

            // The hero's run raises the hero's dust, not the standing ghost's.
            Run("axis Move .3");
            Assert.True(Until(() => Character.CurrentStatus == CharacterStatus.Move, 120));
            // The particle controller keys its objects by particle type. The hero and the ghost
            // each carry their own controller, which this line and the next compare.
            Assert.True(Character.GetComponentInChildren<GarbebexParticleController>().GarbebexParticles[CharacterParticleTypes.Move].activeSelf);
            Assert.False(ghost.GetComponentInChildren<GarbebexParticleController>().GarbebexParticles[CharacterParticleTypes.Move].activeSelf);
        }

        /// <summary>
        /// Checks the level's music and random effects, then uses the AudioController directly:
        /// queued music, pausing, effect sequences and fades.
        /// </summary>
        [Fact]
        public void TheHalloweenLevelPlaysItsMusicAndEffectsAndItsVoiceTrigger()
        {
            ToShowcaseLevel();
            var audio = AudioController.Instance;
            var generalInGame = audio.EffectAudioSources[EffectAudioSourceTypes.GeneralInGame];
            Assert.Equal("Halloween1", audio.MusicAudioSources[MusicAudioSourceTypes.InGameFrontAmbiance].clip.name);
            Seconds(20f);
            // After 20 seconds on the level, the Halloween effect channel holds one of the clips
            // whose name starts with RandomHalloweenEffect.
            Assert.StartsWith("RandomHalloweenEffect", audio.EffectAudioSources[EffectAudioSourceTypes.HalloweenEffect].clip.name);

            // The ghost's sign is out of the camera's view until the character comes near.
            Assert.Null(generalInGame.clip);
            // Holding Move right first brings the Ghost clip onto the general channel. Passing
            // half a unit beyond the voice trigger replaces it with TrainStation on the same
            // source.
            Run("axis Move 1");
            Assert.True(Until(() => generalInGame.clip != null && generalInGame.clip.name == "Ghost", 120));
            Assert.True(Until(() => Body.position.x > ShowcaseLevel.VoiceTriggerX + .5f));
            Assert.Equal("TrainStation", generalInGame.clip.name);

            // The main menu source is stopped first so the queue starts on an idle source.
            // Berimbau has a repeatCount of 1 and Domestic has none. The checks at 61, 121 and 181
            // seconds therefore expect Berimbau, then Domestic, then silence.
            audio.StopMusic(MusicAudioSourceTypes.MainMenu);
            audio.PlayMusicWithQueue(new List<PlayWithQueueStruct>
            {
                new PlayWithQueueStruct {audioSourceType = MusicAudioSourceTypes.MainMenu, audioClipType = MusicAudioClipTypes.Berimbau, volume = .5f, repeatCount = 1},
                new PlayWithQueueStruct {audioSourceType = MusicAudioSourceTypes.MainMenu, audioClipType = MusicAudioClipTypes.Domestic, volume = .5f}
            }, new List<MusicAudioSourceTypes> {MusicAudioSourceTypes.MainMenu}, new List<MusicAudioClipTypes> {MusicAudioClipTypes.Berimbau});
            var mainMenuSource = audio.MusicAudioSources[MusicAudioSourceTypes.MainMenu];
            Assert.True(mainMenuSource.isPlaying);
            Assert.Equal("Berimbau", mainMenuSource.clip.name);
            // The first entry plays once more for its repeat, then the second entry once.
            Seconds(61f);
            Assert.True(mainMenuSource.isPlaying);
            Assert.Equal("Berimbau", mainMenuSource.clip.name);
            Seconds(60f);
            Assert.Equal("Domestic", mainMenuSource.clip.name);
            Seconds(60f);
            Assert.False(mainMenuSource.isPlaying);

            // Pausing keeps the playback position, with or without a fade.
            audio.PlayMusic(MusicAudioSourceTypes.MainMenu, MusicAudioClipTypes.Berimbau);
            Seconds(2f);
            audio.PauseMusic(MusicAudioSourceTypes.MainMenu, false);
            Assert.False(mainMenuSource.isPlaying);
            // After two seconds of play the source is paused at about 2.0 seconds. The range
            // allows for the rounding of seconds into whole frames.
            Assert.InRange(mainMenuSource.time, 1.9f, 2.1f);
            mainMenuSource.UnPause();
            Seconds(1f);
            // Unpaused at 2.0 seconds, it plays one more second and then fades for .5 seconds
            // before it pauses. That gives a position of 2 + 1 + .5 = 3.5, which the range 3.4 to
            // 3.6 checks.
            audio.PauseMusic(MusicAudioSourceTypes.MainMenu, true, .5f);
            Seconds(1f);
            Assert.False(mainMenuSource.isPlaying);
            Assert.InRange(mainMenuSource.time, 3.4f, 3.6f);

            // A second effect sequence replaces the first, so stopping the channel ends both.
            var deepEffects = audio.EffectAudioSources[EffectAudioSourceTypes.FranceDeepEffects];
            audio.PlayEffectAfterGivenSeconds(EffectAudioSourceTypes.FranceDeepEffects, new List<EffectAudioClipTypes> {EffectAudioClipTypes.FranceSiphon}, 1f);
            audio.PlayEffectAfterGivenSeconds(EffectAudioSourceTypes.FranceDeepEffects, new List<EffectAudioClipTypes> {EffectAudioClipTypes.FranceSubway}, 1f);
            Assert.True(deepEffects.isPlaying);
            audio.StopEffect(EffectAudioSourceTypes.FranceDeepEffects);
            // Until returning false means the deep effects source never started again within the
            // limit. So the delayed clip of neither sequence plays after the stop.
            Assert.False(Until(() => deepEffects.isPlaying, 300));

            // With the music off, an effect still fades in.
            audio.SetVoiceVolume(VoiceTypes.Music, 0f);
            // The music voice volume is zero here, and the fading effect is still expected to be
            // playing at once.
            audio.PlayEffect(EffectAudioSourceTypes.GeneralInGame, EffectAudioClipTypes.Ghost, fade: true);
            Assert.True(generalInGame.isPlaying);
        }

        /// <summary>
        /// Samples the showcase props frame by frame to see motion. Then it checks the follow, tint
        /// and collider-drawing helpers, including what happens when the point count is set above
        /// the cap.
        /// </summary>
        [Fact]
        public void TheShowcaseHelpersShakeFollowTintFlapAndDrawTheirColliders()
        {
            ToShowcaseLevel();
            var sign = GameObject.Find("Level3/ShakingSign").transform;
            var lantern = GameObject.Find("Level3/Lantern").transform;
            var bat = GameObject.Find("Level3/Bat").GetComponent<Animation>();
            var batStart = bat.transform.position;
            var scales = new HashSet<float>();
            var flapped = false;
            // Over 180 frames the distinct x scales of the sign are collected. The bat counts as
            // having flapped if its Animation played in any of those frames.
            for (var i = 0; i < 180; i++)
            {
                Frames(1);
                scales.Add(sign.localScale.x);
                flapped |= bat.isPlaying;
            }
            // More than ten distinct scales, with a peak between 1.05 and 1.1, shows the sign
            // pulses its scale rather than jumping between two values.
            Assert.True(scales.Count > 10);
            Assert.InRange(scales.Max(), 1.05f, 1.1f);
            Assert.True(flapped);
            Assert.NotEqual(batStart, bat.transform.position);
            // Switched off and on again, the bat flaps again.
            bat.gameObject.SetActive(false);
            Frames(1);
            bat.gameObject.SetActive(true);
            Assert.True(Until(() => bat.isPlaying, 30));
            // The lantern copies the character's local position, not its world position.
            Assert.Equal(Character.transform.localPosition, lantern.localPosition);
            var pumpkin = GameObject.Find("Level3/Pumpkin").GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton;
            // The pumpkin skeleton's green channel is tinted to .5, compared to three decimal
            // places.
            Assert.Equal(.5f, pumpkin.G, 3);

            var loop = GameObject.Find("Level3/Loop").GetComponent<EdgeCollider2D>();
            Assert.Equal(25, loop.pointCount);
            Assert.True(loop.enabled);
            // The loop's bounds reach x LoopX + 2 and y 5. The point (LoopX, 5) lies on the Ground
            // layer, but (LoopX, 3), two units below and inside, hits nothing. An edge collider is
            // only its line, so the inside of the drawn ring stays free.
            Assert.Equal(new Vector2(ShowcaseLevel.LoopX + 2f, 3f), (Vector2)loop.bounds.max - new Vector2(0f, 2f));
            Assert.True(Physics2D.OverlapPoint(new Vector2(ShowcaseLevel.LoopX, 5f), 1 << LayerMask.NameToLayer("Ground")));
            Assert.False(Physics2D.OverlapPoint(new Vector2(ShowcaseLevel.LoopX, 3f), 1 << LayerMask.NameToLayer("Ground")));
            Assert.Equal(13, GameObject.Find("Level3/Spiral").GetComponent<EdgeCollider2D>().pointCount);

            // Past the point cap the circle still closes.
            loop.GetComponent<DrawCircleCollider>().DrawNumPoints = 200;
            loop.GetComponent<DrawCircleCollider>().enabled = false;
            loop.GetComponent<DrawCircleCollider>().enabled = true;
            Assert.Equal(156, loop.pointCount);
            Assert.True(Vector2.Distance(loop.points[0], loop.points[155]) < .001f);
        }

        /// <summary>
        /// Covers the loading title, the light ray shader, the raycast target when colliders
        /// overlap, the info popup link, the information screen, the video blocker and the board
        /// entry animation.
        /// </summary>
        [Fact]
        public void TheUIHelpersAnimateAndAnswerInput()
        {
            ToMainMenu();
            var loading = Assets.Scripts.Controllers.Loading.LoadingController.Instance;
            // Over 90 frames the title shows Loading with zero to three dots. Sorting the
            // collected texts by length compares them whatever order they appeared in.
            loading.ShowLoading(Assets.Scripts.Controllers.Loading.LoadingController.LoadingType.Initial);
            var title = loading.InitialLoadingView.GetComponentInChildren<Text>();
            var titles = new HashSet<string>();
            for (var i = 0; i < 90; i++)
            {
                Frames(1);
                titles.Add(title.text);
            }
            Assert.Equal(new[] {"Loading", "Loading.", "Loading..", "Loading..."}, titles.OrderBy(t => t.Length));
            loading.HideLoading();
            Frames(30);

            var rays = GameObject.Find("Garbebex/Windows/MainMenuWindow/LightRays").GetComponent<Image>().material;
            Frames(10);
            // Ten frames after the menu is shown, the light rays material's _Offset has been moved
            // above zero.
            Assert.True(rays.GetFloat("_Offset") > 0f);
            Assert.NotEqual("LightRays2D", rays.name);

            // The cursor goes over a neighbour, then over both, then leaves the neighbour: the
            // info button stays its target.
            var neighbour = SceneBuilder.Child(GameObject.Find("Garbebex/Windows/MainMenuWindow"), "VRNeighbour", typeof(BoxCollider));
            neighbour.transform.position = new Vector3(3.5f, 3f, 0f);
            neighbour.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
            foreach (var x in new[] {300, 430, 500})
            {
                Run("mouse " + x + " 400 up");
                Frames(3);
            }
            Run("mouse 500 400 down");
            Frames(2);
            Assert.True(GameObject.Find("Garbebex/CommonUI/UICanvasMatchWidth/Popups/InfoPopup"));
            var company = GameObject.Find("Garbebex/CommonUI/UICanvasMatchWidth/Popups/InfoPopup/Container/CompanyInfo").transform;
            // Log messages are captured only around the link click. The cursor is placed 180
            // pixels (18 times 10) right of the CompanyInfo point, converted through the UI
            // camera, before the click is sent. The test expects an OpenURL line in the log.
            var log = new List<string>();
            Application.LogCallback onLog = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += onLog;
            var linkStart = Root.CommonUIController.UICamera.WorldToScreenPoint(company.position);
            Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} {1} up", linkStart.x + 18f * 10f, linkStart.y));
            Run("click Garbebex/CommonUI/UICanvasMatchWidth/Popups/InfoPopup/Container/CompanyInfo");
            Application.logMessageReceived -= onLog;
            Assert.Contains("[OpenURL] https://www.studio.example", log);

            var clicked = 0;
            // ActionButtonClicked is a static event. A single click on CenterButton must raise it
            // exactly once, and the button shows the third argument given to InitializeInfoScreen.
            InformationController.ActionButtonClicked += () => clicked++;
            var information = Object.FindObjectOfType<InformationController>();
            information.InitializeInfoScreen("Header", "Description", "Go", null, new Color32(1, 2, 3, 255));
            Run("click Garbebex/Windows/MainMenuWindow/Information/CenterButton");
            Assert.Equal(1, clicked);
            Assert.Equal("Go", information.ButtonText.text);

            Run("video intro");
            Frames(5);
            var blocker = Assets.Raldadex.CreaVideo.CreaVideoController.Instance.BackgroundBlockerTransform;
            // The video's background blocker collider is sized to a 1920 by 1080 area.
            Assert.Equal(new Vector2(1920f, 1080f), blocker.GetComponent<BoxCollider2D>().size);

            // A board that starts switched off shows with its entry animation.
            var lateBoard = new GameObject("LateBoard");
            // The board object is inactive before Show is called. Show(false) must activate it and
            // put the entry animation on track 0.
            lateBoard.SetActive(false);
            var board = lateBoard.AddComponent<Assets.Scripts.Controllers.UI.Common.Board.BoardController>();
            board.EntryAnimation = "entry";
            board.LoopAnimation = "loop";
            SceneBuilder.UiChild(lateBoard, "Skeleton", typeof(Spine.Unity.SkeletonGraphic)).GetComponent<Spine.Unity.SkeletonGraphic>().skeletonDataAsset = SceneBuilder.Skeleton("LateBoard", .5f);
            board.Show(false);
            Assert.True(lateBoard.activeSelf);
            Assert.Equal("entry", lateBoard.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name);
        }

        /// <summary>
        /// ShowBar(10) sets the scale. Taking 4 off leaves 6 of 10, so the slider shows .6. Adding
        /// 20 afterwards fills it to 1 rather than going past it.
        /// </summary>
        [Fact]
        public void TheHudBarAndTouchMarkerFollowTheirValues()
        {
            ToLevel();
            var bar = GameObject.Find("Garbebex/CommonUI/UICanvasMatchHeight/HUD").transform.Find("Bar").GetComponent<BaseBarBehaviour>();
            bar.ShowBar(10f);
            bar.DecreaseValue(4f);
            Frames(60);
            Assert.Equal(.6f, bar.BaseSlider.value, 2);
            bar.IncreaseValue(20f);
            Frames(60);
            Assert.Equal(1f, bar.BaseSlider.value, 2);

            // The touch controls are off by default in a level, so they are switched on here. Two
            // frames pass so they are running before the input commands arrive.
            Root.GameController.TransformMobileTouchControllers.gameObject.SetActive(true);
            Frames(2);
            Run("mouse 480 270 down");
            Run("touch JumpRegion down");
            var marker = GameObject.Find("Garbebex/CommonUI/UICanvasMatchHeight/HUD/MobileTouchControllers/JumpRegion/TouchMarker");
            // The marker moves to the last mouse position given before the touch, 480 by 270, and
            // is fully opaque. Sixty frames after release its alpha has faded to zero.
            Assert.Equal(new Vector2(480f, 270f), ((RectTransform)marker.transform).anchoredPosition);
            Assert.Equal(1f, marker.GetComponent<Image>().color.a);
            Run("touch JumpRegion up");
            Frames(60);
            Assert.Equal(0f, marker.GetComponent<Image>().color.a, 2);
        }

        /// <summary>
        /// Checks the SolrivanAnimation tweens and their completion events, Spine attachments, the
        /// screen fade, CameraZoom and ExperimentalStuff. It builds each object it needs by hand.
        /// </summary>
        [Fact]
        public void LibraryHelpersMoveFadeAndZoom()
        {
            ToMainMenu();
            var mascot = GameObject.Find("Garbebex/Windows/MainMenuWindow/Mascot").GetComponent<Spine.Unity.SkeletonGraphic>();
            // Track 0 of the mascot loops idle, and track 1 plays blink on top of it.
            Assert.Equal("idle", mascot.AnimationState.GetCurrent(0).Animation.Name);
            Assert.Equal("blink", mascot.AnimationState.GetCurrent(1).Animation.Name);
            Assert.True(mascot.AnimationState.GetCurrent(0).Loop);

            var panel = new GameObject("Panel");
            var completed = new List<AnimationTypes>();
            System.Action<GameObject, AnimationTypes> onCompleted = (target, type) => completed.Add(type);
            SolrivanAnimation.AnimationCompleted += onCompleted;
            SolrivanAnimation.MoveLocal(panel, Vector3.zero, new Vector3(4f, 2f, 0f), 1f, .5f, LeanTweenType.easeOutCubic, 0f, AnimationTypes.Open);
            Frames(40);
            Assert.Equal(new Vector3(4f, 2f, 0f), panel.transform.localPosition);
            // Scaling down to zero with the Close type leaves the panel inactive. Completions
            // arrive in call order: Open, then Close.
            SolrivanAnimation.Scale(panel, Vector3.one, Vector3.zero, .25f, LeanTweenType.linear, 0f, AnimationTypes.Close);
            Frames(20);
            SolrivanAnimation.AnimationCompleted -= onCompleted;
            Assert.Equal(new[] {AnimationTypes.Open, AnimationTypes.Close}, completed);
            Assert.False(panel.activeSelf);

            // Animating an object again leaves the other objects' animations running to their end.
            var first = new GameObject("First");
            var second = new GameObject("Second");
            completed.Clear();
            SolrivanAnimation.AnimationCompleted += onCompleted;
            SolrivanAnimation.MoveLocal(first, Vector3.zero, Vector3.one, 1f, .5f, LeanTweenType.linear, 0f, AnimationTypes.Open);
            SolrivanAnimation.MoveLocal(second, Vector3.zero, Vector3.one, 1f, .5f, LeanTweenType.linear);
            Frames(5);
            // The second object is animated again five frames into its first move. Only two
            // completions arrive: Open from the first object, and a single None from the second,
            // whose calls pass no type.
            SolrivanAnimation.MoveLocal(second, Vector3.zero, Vector3.up, 1f, .5f, LeanTweenType.linear);
            Frames(40);
            SolrivanAnimation.AnimationCompleted -= onCompleted;
            Assert.Equal(Vector3.one, first.transform.localPosition);
            Assert.Equal(new[] {AnimationTypes.Open, AnimationTypes.None}, completed);

            var skeleton = new Spine.Skeleton(SceneBuilder.Skeleton("Hat", 1f, "hat", "cape").GetSkeletonData(true));
            // The skeleton data has the slots hat and cape. SetAttachment changes one slot by
            // name, and SetAttachments applies each item in the list.
            SpineController.SetAttachment(skeleton, new SpineItem {SlotName = "hat", AttachmentName = "crown"});
            Assert.Equal("crown", skeleton.FindSlot("hat").AttachmentName);
            SpineController.SetAttachments(skeleton, new List<SpineItem> {new SpineItem {SlotName = "hat", AttachmentName = "cap"}, new SpineItem {SlotName = "cape", AttachmentName = "red"}});
            Assert.Equal("cap", skeleton.FindSlot("hat").AttachmentName);
            Assert.Equal("red", skeleton.FindSlot("cape").AttachmentName);

            var fade = new GameObject("Fade").AddComponent<Image>();
            fade.color = new Color(0f, 0f, 0f, 0f);
            var half = false;
            // The half-way handler records whether the image was above .9 alpha at that moment.
            // After one second the fade has gone back to transparent.
            System.Action onHalf = () => half = fade.color.a > .9f;
            SolrivanAnimation.ScreenFadeAnimationAtHalf += onHalf;
            SolrivanAnimation.ScreenFadeToBlack(fade, .4f);
            Seconds(1f);
            SolrivanAnimation.ScreenFadeAnimationAtHalf -= onHalf;
            Assert.True(half);
            Assert.Equal(0f, fade.color.a, 2);

            // A fade started over a running one replaces it.
            var fades = 0;
            System.Action onFaded = () => fades++;
            SolrivanAnimation.ScreenFadeAnimationCompleted += onFaded;
            SolrivanAnimation.ScreenFadeToBlack(fade, .4f);
            Frames(5);
            // The second fade starts five frames into the first one. Only one completion is
            // counted, so the first fade does not finish on its own.
            SolrivanAnimation.ScreenFadeToBlack(fade, .4f);
            Seconds(1f);
            SolrivanAnimation.ScreenFadeAnimationCompleted -= onFaded;
            Assert.Equal(1, fades);

            var camera = new GameObject("GameCamera").AddComponent<Camera>();
            camera.orthographicSize = 7f;
            var runner = new GameObject("Garbebex_1", typeof(Rigidbody2D), typeof(CameraZoom));
            runner.GetComponent<Rigidbody2D>().gravityScale = 0f;
            runner.GetComponent<CameraZoom>().garbebexSpeed = 5f;
            runner.GetComponent<CameraZoom>().interp = .5f;
            Frames(1);
            // The camera starts at size 7. After 30 frames with a horizontal speed of 8 against a
            // garbebexSpeed of 5, it is expected at size 10, and a debug label shows the speed.
            runner.GetComponent<Rigidbody2D>().velocity = new Vector2(8f, 0f);
            Frames(30);
            Assert.Equal(10f, camera.orthographicSize, 1);
            Assert.Contains("Garbebex XVelo: 8", GUI.Labels);

            var experiment = new GameObject("Experiment").AddComponent<ExperimentalStuff>();
            experiment.expEnabled = true;
            experiment.superSpeedCameraExperiment = true;
            experiment.interp = .5f;
            var mesh = new GameObject("Mesh", typeof(MeshRenderer));
            experiment.meshRendererDisable = new[] {null, new GameObject("NoMesh"), mesh};
            // CameraZoom is removed so it no longer sets the camera size, and holding left shift
            // lets ExperimentalStuff zoom out to superSpeedZoomOut. The renderer list mixes a null
            // entry, an object without a MeshRenderer and one with a renderer. Only the last one
            // ends up disabled.
            Object.Destroy(runner.GetComponent<CameraZoom>());
            UnityEngine.Input.SetKey(KeyCode.LeftShift, true);
            Frames(30);
            Assert.Equal(experiment.superSpeedZoomOut, camera.orthographicSize, 1);
            Assert.True(experiment.dirRight);
            Assert.False(mesh.GetComponent<MeshRenderer>().enabled);
        }
    }
}
