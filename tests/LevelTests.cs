
/*
 * Plays levels through the game's own flow. Each test loads a level with the Play helpers, sends
 * input commands and steps frames. It then checks the coin text, user data, ObscuredPrefs values,
 * windows and game state. The tests cover loading, coins and checkpoints, finishing a level and
 * the last level, death and respawn, pause, both tutorials and the camera. The EngineTest base
 * gives each test reset statics and an empty prefs folder, so saved values such as BasicTutorial
 * and LatestCheckpoint start unset.
 */
using Assets.Scripts.Controllers.Game;
using CodeStage.AntiCheat.ObscuredTypes;
using Example;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class LevelTests : EngineTest
    {
        /// <summary>
        /// Level 1 has 150 coins. It loads with none taken, the body at x 0 and on the ground, and
        /// it is recorded as the last level played.
        /// </summary>
        [Fact]
        public void APinLoadsItsLevelWithTheCharacterAtTheFirstCheckpoint()
        {
            ToLevel();

            Assert.Equal(GameStates.GameCycle, GameController.CurrentGameState);
            Assert.Equal(MainWindows.Game, Root.WindowController.CurrentWindow);
            Assert.Equal(1, Root.GameController.CurrentLevelController.LevelId);
            Assert.Equal("0/150", Root.GameController.CoinAmountText.text);
            Assert.Equal(0f, Body.position.x, 2);
            Assert.True(Character.CollidableCharacter.IsOnGround);
            Assert.Equal(1, Root.UserData.LastPlayedLevelId);
        }

        [Fact]
        public void CoinsAndCheckpointsCountAndTheFinalCheckpointSavesTheLevel()
        {
            ToLevel();
            var celebrated = false;
            // A static event records whether any status change reached Happy. This is later taken
            // as the finish celebration.
            Assets.Scripts.Behaviours.Characters.BaseCharacterBehaviour.CharacterStatusChangedEvent += (character, previous, current) => celebrated |= current == CharacterStatus.Happy;
            Run("axis Move 1");
            // Three coins lie before the second checkpoint, and passing it saves 2 as
            // LatestCheckpoint.
            Assert.True(Until(() => Body.position.x > Level.CheckPoint2X + 1f));
            Assert.Equal("3/150", Root.GameController.CoinAmountText.text);
            Assert.Equal(2, ObscuredPrefs.GetInt("LatestCheckpoint"));

            // Move stays held through the finish; the level part's coin counts once.
            Assert.True(Until(() => Body.position.x > Level.DiePointX - 2.4f));
            // Move is still held here, and the jump is pressed 2.4 units before the die point so
            // the character clears it and reaches the finish.
            Run("press Jump");
            Assert.True(Until(() => Root.WindowController.CurrentWindow == MainWindows.LevelSelect));
            Frames(60);

            Assert.True(celebrated);
            Assert.Equal(1, Root.UserData.MaxAchievedLevelId);
            // The saved amount for level 1 is 5, not the 3 counted at the second checkpoint. The
            // level select pin shows 5/150 and level 2's pin button becomes enabled.
            Assert.Equal(5, Root.UserData.GetLevelCoinAmount(1));
            Assert.Equal(GameStates.AfterGame, GameController.CurrentGameState);
            Assert.Null(GameObject.Find("Level1"));
            var pins = "Garbebex/Windows/LevelSelectWindow/LevelPins/";
            Assert.Equal("5/150", GameObject.Find(pins + "LevelPinItem-1/CoinText").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.True(GameObject.Find(pins + "LevelPinItem-2").GetComponent<UnityEngine.UI.Button>().enabled);
        }

        [Fact]
        public void FinishingTheLastLevelShowsTheGameFinishPopup()
        {
            ToLevel(levelId: Assets.Scripts.Helpers.Constants.GarbebexConstants.TotalLevelCount);
            // The debug option jumps to the last checkpoint of the final level. Finishing from
            // there brings up the game finish popup over level select.
            Run("option Teleport to Last Checkpoint");
            Assert.True(Until(() => Root.WindowController.CurrentWindow == MainWindows.LevelSelect));
            Frames(60);
            Assert.True(Root.CommonUIController.PopupController.GameFinishPopupController.gameObject.activeInHierarchy);
            // The level's deep effects end with it.
            var deepEffects = Assets.Scripts.Controllers.Audio.AudioController.Instance.EffectAudioSources[EffectAudioSourceTypes.FranceDeepEffects];
            // The long limit of 1500 is a wait for any late restart of the deep effects; Until
            // returning false means none came.
            Assert.False(Until(() => deepEffects.isPlaying, 1500));
        }

        [Fact]
        public void TheDiePointKillsAndTheCharacterComesBackAtTheCheckpointWithItsCoins()
        {
            ToLevel();
            Run("axis Move 1");
            // The coin after checkpoint 2 raises the count to 4. The character keeps running right
            // into the die point.
            Assert.True(Until(() => Body.position.x > Level.CoinAfterCheckPoint2X + .5f));
            Assert.Equal("4/150", Root.GameController.CoinAmountText.text);

            Assert.True(Until(() => Character.CurrentStatus == CharacterStatus.Dead));
            Run("axis Move 0");
            Assert.True(Until(() => Character.CurrentStatus != CharacterStatus.Dead));
            Frames(120);

            // Respawn puts the body back at checkpoint 2 with the count at 3. The coin taken after
            // the last checkpoint is lost, and the move ability is enabled again.
            Assert.Equal(Level.CheckPoint2X, Body.position.x, 1);
            Assert.Equal("3/150", Root.GameController.CoinAmountText.text);
            Assert.True(Character.GetComponent<Assets.Scripts.Behaviours.Characters.Abilities.Action.MoveAbility>().enabled);
        }

        [Fact]
        public void LeavingALevelMidDeathAndSoonAfterLoadingGivesALiveCharacterAndTheMenuMusic()
        {
            // With BasicTutorial already saved as true, the level opens without the tutorial.
            ObscuredPrefs.SetBool("BasicTutorial", true);
            ToMainMenu();
            Run("click " + PlayButton);
            Run("click Garbebex/Windows/LevelSelectWindow/LevelPins/LevelPinItem-1");
            Frames(20);
            // The character is killed and the level left through the pause menu while it is dead.
            // Six hundred frames later the main menu music must be playing, and a fresh load of
            // level 1 must give a character that can move.
            Root.GameController.KillCharacter(CharacterDeath.None);
            Run("click " + PauseButton);
            Frames(10);
            Run("click " + PauseMenu + "MainMenuButton");
            Frames(600);
            Assert.True(Assets.Scripts.Controllers.Audio.AudioController.Instance.MusicAudioSources[MusicAudioSourceTypes.MainMenu].isPlaying);

            Run("click " + PlayButton);
            Run("click Garbebex/Windows/LevelSelectWindow/LevelPins/LevelPinItem-1");
            Frames(120);
            Run("axis Move 1");
            Frames(30);
            Assert.Equal(CharacterStatus.Move, Character.CurrentStatus);
        }

        [Fact]
        public void TheJoystickSchemeRunsTheBasicTutorialOnTheTouchControls()
        {
            ToLevel(withBasicTutorial: true);
            Run("click Garbebex/CommonUI/UICanvasMatchHeight/HUD/ControlsSelector/JoystickControls");
            Frames(60);
            // The touch starts at x 500. Dragging to 700 pushes the body right faster than 1, and
            // dragging to 300 and releasing brings the Move axis back to 0.
            Run("mouse 500 300 up");
            Run("touch Joystick down");
            Frames(5);
            Run("mouse 700 300 up");
            Frames(10);
            Assert.True(Body.velocity.x > 1f);
            Run("mouse 300 300 up");
            Frames(10);
            Run("touch Joystick up");
            Frames(20);
            Assert.Equal(0f, Play.Input.GetAxis("Move"));
            // A tap on the jump region completes the basic tutorial and saves the BasicTutorial
            // flag.
            Run("touch JumpRegion down");
            Frames(2);
            Run("touch JumpRegion up");
            Frames(30);
            Assert.True(ObscuredPrefs.GetBool("BasicTutorial"));

            // Look around only takes effect once the character stands still on the ground.
            // Releasing the button ends the Look status within two frames.
            Assert.True(Until(() => Character.CollidableCharacter.IsOnGround && Mathf.Abs(Body.velocity.x) < .01f));
            Run("touch LookAroundButton down");
            Frames(30);
            Assert.Equal(CharacterStatus.Look, Character.CurrentStatus);
            Run("touch LookAroundButton up");
            Frames(2);
            Assert.NotEqual(CharacterStatus.Look, Character.CurrentStatus);
        }

        [Fact]
        public void PauseStopsTimeAndItsMenuContinuesRestartsOrLeaves()
        {
            ToLevel();
            Run("click " + PauseButton);
            // Pausing sets the time scale to zero.
            Frames(120);
            Assert.True(GameController.IsGamePaused);
            Assert.Equal(0f, Time.timeScale);
            // The click's sound ends during the pause, as audio runs in unscaled time.
            Assert.False(Assets.Scripts.Controllers.Audio.AudioController.Instance.EffectAudioSources[EffectAudioSourceTypes.ButtonClick].isPlaying);

            Run("click " + PauseMenu + "ContinueButton");
            Frames(60);
            Assert.False(GameController.IsGamePaused);
            Run("axis Move 1");
            Frames(60);
            Run("axis Move 0");
            // Sixty frames of Move after continuing carry the body past x 2, which shows time runs
            // again.
            Assert.True(Body.position.x > 2f);

            Run("click " + PauseButton);
            Frames(30);
            Run("click " + PauseMenu + "RestartButton");
            Frames(120);
            // Restart puts the body back at x 0 with no coins and the game state back in
            // GameCycle.
            Assert.Equal(0f, Body.position.x, 2);
            Assert.Equal("0/150", Root.GameController.CoinAmountText.text);
            Assert.Equal(GameStates.GameCycle, GameController.CurrentGameState);

            Run("click " + PauseButton);
            Frames(30);
            Run("click " + PauseMenu + "MainMenuButton");
            Frames(120);
            Assert.Equal(MainWindows.MainMenu, Root.WindowController.CurrentWindow);
            Assert.Equal(GameStates.AfterGame, GameController.CurrentGameState);
            // Leaving for the main menu ends the game state with AfterGame and switches the
            // character off.
            Assert.False(Character.gameObject.activeSelf);
        }

        [Fact]
        public void TheFirstLevelLoadRunsTheBasicTutorialUntilTheJump()
        {
            ToLevel(withBasicTutorial: true);
            // The tutorial keeps the game paused until a control scheme is chosen. Choosing
            // buttons saves the Button scheme and hides the pause button while the tutorial runs.
            Assert.True(GameController.IsGamePaused);
            Run("click Garbebex/CommonUI/UICanvasMatchHeight/HUD/ControlsSelector/ButtonControls");
            Frames(60);
            Assert.False(GameController.IsGamePaused);
            Assert.Equal(Assets.Scripts.Models.User.ControlScheme.Button, Root.UserData.CurrentControlScheme);
            Assert.False(Root.GameController.ButtonPause.gameObject.activeSelf);

            // The tutorial is driven by moving right, then left, then releasing and jumping.
            // Afterwards the flag is saved and the pause button is shown again.
            Run("axis Move 1");
            Frames(5);
            Run("axis Move -1");
            Frames(5);
            Run("axis Move 0");
            Run("press Jump");
            Frames(30);

            Assert.True(ObscuredPrefs.GetBool("BasicTutorial"));
            Assert.True(Root.GameController.ButtonPause.gameObject.activeSelf);
        }

        [Fact]
        public void TheUpgradeCoinUnlocksItsAbilityAndShowsItsTutorial()
        {
            ToLevel();
            // DoubleJump starts locked. Passing the upgrade coin unlocks it and shows the unlock
            // banner text.
            var doubleJump = Character.AbilityStates[Assets.Scripts.Behaviours.Characters.GarbebexCharacter.CharacterAbilityTypes.DoubleJump];
            Assert.False(doubleJump.State);
            Run("axis Move 1");
            Assert.True(Until(() => Body.position.x > Level.UpgradeCoinX + .5f));
            Run("axis Move 0");

            Assert.True(doubleJump.State);
            var banner = GameObject.Find("Garbebex/CommonUI/UICanvasMatchHeight/HUD/PopupNotification/Text");
            Assert.Equal("DoubleJump Unlocked!", banner.GetComponent<UnityEngine.UI.Text>().text);
            // About 150 frames later the skill tutorial opens with the DoubleJump title from the
            // localisation, and the pause button is hidden. Closing it brings the pause button
            // back and removes the notification object.
            Frames(150);
            var tutorial = Root.GameController.SkillTutorialController;
            Assert.True(tutorial.gameObject.activeSelf);
            Assert.Equal(I2.Loc.ScriptLocalization.Game_Tutorial_DoubleJump, tutorial.TextTutorialTitle.text);
            Assert.False(Root.GameController.ButtonPause.gameObject.activeSelf);
            Frames(240);
            Run("click Garbebex/CommonUI/UICanvasMatchHeight/HUD/SkillTutorial/CloseButton");
            Frames(60);
            Assert.False(tutorial.gameObject.activeSelf);
            Assert.True(Root.GameController.ButtonPause.gameObject.activeSelf);
            Assert.False(GameObject.Find("Garbebex/CommonUI/UICanvasMatchHeight/HUD/PopupNotification"));

            // Running onto the coin tutorial spot opens the same tutorial panel with the coin
            // description and with its title hidden.
            Body.position = new Vector2(Level.CoinTutorialX - 1f, -.05f);
            Run("axis Move 1");
            Frames(30);
            Assert.True(tutorial.gameObject.activeSelf);
            Assert.Equal(I2.Loc.ScriptLocalization.Game_Tutorial_Coin, tutorial.TextTutorialDesc.text);
            Assert.False(tutorial.TextTutorialTitle.gameObject.activeSelf);
        }

        [Fact]
        public void LevelPartsCameraZonesBoundsAndParallaxFollowTheCharacter()
        {
            ToLevel();
            var parts = "Level1/LevelParts/";
            // Near the start only LevelPart2 has particles. After the body is moved close to the
            // final checkpoint, part 1 loses its particles and part 3 gains particles and coins,
            // and the hills parallax has moved.
            Assert.True(GameObject.Find(parts + "LevelPart2/Particles"));
            Assert.Null(GameObject.Find(parts + "LevelPart3/Particles"));
            var hills = GameObject.Find("Level1/LevelParallax/Hills").transform;
            var hillsStart = hills.position.x;

            Body.position = new Vector2(Level.FinalCheckPointX - 2f, -.05f);
            Frames(60);
            Assert.Null(GameObject.Find(parts + "LevelPart1/Particles"));
            Assert.True(GameObject.Find(parts + "LevelPart3/Particles"));
            Assert.True(GameObject.Find(parts + "LevelPart3/EnvironmentObjects_3/Coins"));
            Assert.NotEqual(hillsStart, hills.position.x);

            var camera = Root.GameController.CharacterCameraController;
            // Inside the camera zone the camera settles at size 8 and height 1.95. Back at
            // checkpoint 2 it returns to size 5.
            Body.position = new Vector2(Level.CameraZoneX, -.05f);
            Frames(240);
            Assert.Equal(8f, camera.GetComponent<Camera>().orthographicSize, 1);
            Assert.Equal(1.95f, camera.transform.position.y, 1);
            Body.position = new Vector2(Level.CheckPoint2X, -.05f);
            Frames(180);
            Assert.Equal(5f, camera.GetComponent<Camera>().orthographicSize, 1);

            // MoveCameraSharp holds y within the level bounds. A target of -30 gives -1, and a
            // target of 40 gives 15.
            camera.MoveCameraSharp(new Vector2(0f, -30f));
            Assert.Equal(-1f, camera.transform.position.y, 1);
            camera.MoveCameraSharp(new Vector2(0f, 40f));
            Assert.Equal(15f, camera.transform.position.y, 1);
        }
    }
}
