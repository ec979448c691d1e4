/*
 * Plays the character through a level and checks its physics and abilities frame by frame. Each
 * test reaches the level through ToLevel or the menus and drives it with text commands given to
 * Run, such as "axis Move 1" or "hold SuperSpeed". It lets time pass with Frames or Until, then
 * asserts on the body's velocity and position, the character's status and ability flags, and a few
 * UI and camera objects. Until's result is asserted, so a condition that never comes true fails
 * the test.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Behaviours.Characters.Abilities.Action;
using Assets.Scripts.Behaviours.Characters.Abilities.Views;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Example;
using GarbebexDll.Helpers.Enums;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class CharacterTests : EngineTest
    {
        /// <summary>
        /// Waits until the character is grounded with a vertical speed under 0.01, so the next jump
        /// starts from rest on the ground.
        /// </summary>
        private static void WaitOnGround()
        {
            Assert.True(Until(() => Character.CollidableCharacter.IsOnGround && Mathf.Abs(Body.velocity.y) < .01f));
        }

        [Fact]
        public void RunningAcceleratesToTheMovementSpeedAndFrictionStopsIt()
        {
            ToLevel();
            Run("axis Move 1");
            Frames(5);
            // Five frames in, the speed must still be only 0.5 to 2, because acceleration is
            // gradual. Forty frames later it must have settled at the movement speed of 6.
            Assert.InRange(Body.velocity.x, .5f, 2f);
            Frames(40);
            Assert.Equal(6f, Body.velocity.x, 2);
            Assert.Equal(CharacterStatus.Move, Character.CurrentStatus);

            Run("axis Move 0");
            Frames(20);
            Assert.Equal(0f, Body.velocity.x, 2);
            Assert.Equal(CharacterStatus.Stand, Character.CurrentStatus);

            // In the air it speeds up more slowly than on the ground.
            Run("press Jump");
            Frames(3);
            Run("axis Move -1");
            Frames(5);
            // Move 0 brought the speed back to 0 before the jump, so this range is the gain from
            // rest over five airborne frames.
            Assert.InRange(Body.velocity.x, -.8f, -.5f);
        }

        [Fact]
        public void AJumpLeavesTheGroundAndASecondOneJumpsAgainOnlyWhileDoubleJumpIsOn()
        {
            ToLevel();
            Run("press Jump");
            Frames(5);
            Assert.False(Character.CollidableCharacter.IsOnGround);
            Assert.Equal(CharacterStatus.Jump, Character.CurrentStatus);
            Frames(20);
            var beforeDoubleJump = Body.velocity.y;
            Run("press Jump");
            // Without DoubleJump, a second press in the air gives no lift, and the vertical speed
            // only keeps falling.
            Assert.True(Body.velocity.y < beforeDoubleJump);

            WaitOnGround();
            Character.AbilityStates[CharacterAbilityTypes.DoubleJump].State = true;
            Run("press Jump");
            Frames(25);
            beforeDoubleJump = Body.velocity.y;
            Run("press Jump");
            // With DoubleJump on, a second press 25 frames into the jump must raise the vertical
            // speed by more than 5.
            Assert.True(Body.velocity.y > beforeDoubleJump + 5f);
        }

        [Fact]
        public void InTheAirAgainstAWallItSticksThenSlidesAndJumpsAwayFromIt()
        {
            ToLevel();
            Run("axis Move -1");
            // It runs left until within 3 units of the wall and jumps there. Stick and then Slide
            // must each follow within 120.
            Assert.True(Until(() => Body.position.x < Level.WallX + 3f));
            Run("press Jump");
            Assert.True(Until(() => Character.CurrentStatus == CharacterStatus.Stick, 120));
            Assert.True(Until(() => Character.CurrentStatus == CharacterStatus.Slide, 120));
            Assert.InRange(Body.velocity.y, -4.01f, -1.99f);

            Run("press Jump");
            Frames(3);
            // The wall is on the left, so jumping away gives x and y speeds both above 5 and
            // leaves the wall.
            Assert.True(Body.velocity.x > 5f);
            Assert.True(Body.velocity.y > 5f);
            Assert.False(Character.CollidableCharacter.IsOnWall);
        }

        [Fact]
        public void SuperSpeedChargesOnTheGroundAndLaunchesByTheCharge()
        {
            ToLevel();
            var indicatorFill = Character.GetComponentInChildren<SuperSpeedIndicator>().Fill;
            var superSpeedButton = GameObject.Find("Garbebex/CommonUI/UICanvasMatchHeight/HUD/SuperSpeedButton/Image");
            Assert.True(superSpeedButton);
            Run("hold SuperSpeed");
            Frames(60);
            Assert.Equal(CharacterStatus.Charge, Character.CurrentStatus);
            Assert.Equal(0f, Body.velocity.x);
            // After 60 frames of charging the character stands still, and the indicator fill is
            // mostly opaque with a height of 0.6 to 0.8.
            Assert.True(indicatorFill.color.a > .5f);
            Assert.InRange(indicatorFill.size.y, .6f, .8f);

            Run("release SuperSpeed");
            Frames(2);
            Assert.Equal(CharacterStatus.Move, Character.CurrentStatus);
            // On release it switches to Move at 14 to 16. Twenty frames later the HUD's super
            // speed image must be hidden.
            Assert.InRange(Body.velocity.x, 14f, 16f);
            Frames(20);
            Assert.False(superSpeedButton.activeSelf);
        }

        [Fact]
        public void ASuperSpeedReleasedEarlyGivesNoDashAndALongChargeIsCapped()
        {
            ToLevel();
            Run("hold SuperSpeed");
            Frames(20);
            Run("release SuperSpeed");
            Frames(2);
            // A 20-frame charge is too short: releasing it leaves the character still.
            Assert.Equal(0f, Body.velocity.x);

            // A push during the charge cancels it, with its sound.
            Frames(20);
            Run("hold SuperSpeed");
            Frames(10);
            // A push of 1 ten frames into a new charge must end it and stop the GeneralGarbebex2
            // source. The push then dies away to 0.
            Character.ApplyHorizontalVelocity(1f);
            Frames(2);
            Assert.False(Character.IsCharging);
            Assert.NotEqual(CharacterStatus.Charge, Character.CurrentStatus);
            Assert.False(Assets.Scripts.Controllers.Audio.AudioController.Instance.EffectAudioSources[EffectAudioSourceTypes.GeneralGarbebex2].isPlaying);
            Run("release SuperSpeed");
            Assert.True(Until(() => Body.velocity.x == 0f));

            Frames(20);
            Run("hold SuperSpeed");
            Frames(180);
            Run("release SuperSpeed");
            Frames(1);
            // A 180-frame charge launches at 20, against 14 to 16 after 60 frames, so the launch
            // speed is capped.
            Assert.Equal(20f, Body.velocity.x, 1);
        }

        [Fact]
        public void TheLoopRollStretchStartsALoopRollAndLookAroundHoldsStill()
        {
            ToLevel();
            var superSpeed = (SuperSpeedAbility)Character.GetAbilityScript(CharacterAbilityTypes.SuperSpeed);
            var rolls = 0;
            ((LoopRollAbility)Character.GetAbilityScript(CharacterAbilityTypes.LoopRoll)).LoopRollStarted += () => rolls++;
            // Set 3 units right of FrictionlessX and run right, it must start exactly one loop
            // roll within 120, counted by the LoopRollStarted handler.
            Body.position = new Vector2(Level.FrictionlessX + 3f, -.05f);
            Run("axis Move 1");
            Assert.True(Until(() => rolls == 1, 120));
            Assert.True(Character.CollidableCharacter.IsOnLoopRollGround);

            Run("axis Move 0");
            Run("hold LookAround");
            Run("axis Move -1");
            // While LookAround is held, the later left input must not move it: status Look, speed
            // 0, and no super speed control lock.
            Frames(90);
            Assert.Equal(CharacterStatus.Look, Character.CurrentStatus);
            Assert.Equal(0f, Body.velocity.x, 2);
            Assert.False(superSpeed.ControlLock);
            var camera = Root.GameController.CharacterCameraController.transform;
            // Looking pushes the camera over 3 units left of the body. After release it must
            // return to within 0.5 in 90 frames.
            Assert.True(camera.position.x < Body.position.x - 3f);

            Run("release LookAround");
            Run("axis Move 0");
            Frames(90);
            Assert.True(camera.position.x > Body.position.x - .5f);
        }

        [Fact]
        public void OnFrictionlessGroundItSpeedsUpPastItsMovementSpeed()
        {
            ToLevel();
            Body.position = new Vector2(Level.FrictionlessX - 1.5f, -.05f);
            Run("axis Move 1");
            Frames(20);
            Assert.True(Character.CollidableCharacter.IsOnFrictionlessGround);
            // Starting 1.5 units left of the frictionless stretch, 20 frames of running carry it
            // there and past the 6 of normal ground.
            Assert.True(Body.velocity.x > 6.5f);
        }

        [Fact]
        public void TheHeroStatsGiveTheCharacterItsSpeedAndJumps()
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BasicTutorial", true);
            ToMainMenu();
            // The stats are changed on the menu before the level is picked. The character must
            // then follow them: speed 3, not 6, and a single jump, so a second press only lets it
            // keep falling.
            var stats = Root.HeroesDictionary[CharacterTypes.Garbebex].FinalCharacterStats;
            stats.MovementSpeed = 3f;
            stats.JumpCount = 1;
            Run("click " + PlayButton);
            Run("click Garbebex/Windows/LevelSelectWindow/LevelPins/LevelPinItem-1");
            Frames(120);

            Run("axis Move 1");
            Frames(60);
            Assert.Equal(3f, Body.velocity.x, 2);
            Run("press Jump");
            Frames(20);
            var before = Body.velocity.y;
            Run("press Jump");
            Assert.True(Body.velocity.y < before);
        }

        [Fact]
        public void LockedAbilitiesStayOffWhenRelatedAbilitiesComeBack()
        {
            ToLevel();
            var jump = (JumpAbility)Character.GetAbilityScript(CharacterAbilityTypes.DoubleJump);
            Character.AbilityStates[CharacterAbilityTypes.DoubleJump].State = false;
            Run("hold SuperSpeed");
            Frames(40);
            // With DoubleJump off, charging disables the jump script. After release it returns,
            // but still without double jump.
            Assert.False(jump.enabled);
            Run("release SuperSpeed");
            Frames(2);
            Assert.True(jump.enabled);
            Assert.False(jump.CanDoubleJump);

            Character.AbilityStates[CharacterAbilityTypes.SuperSpeed].State = false;
            Frames(30);
            Run("hold SuperSpeed");
            Frames(30);
            // With SuperSpeed switched off, holding it must not start a charge.
            Assert.NotEqual(CharacterStatus.Charge, Character.CurrentStatus);
        }
    }
}
