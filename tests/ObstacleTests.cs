/*
 * Play tests for the obstacles of level 2. Each test enters that level through ToObstacleLevel,
 * moves the character by writing its rigidbody directly, feeds input through Play's commands, and
 * waits with Until for a death or a change of state. Deaths are seen through
 * GameController.CharacterDeathStarted, whose handler stores the kind of death in _death; null
 * there means no death has happened yet. Positions come from the ObstacleLevel constants, so each
 * test places the character relative to an obstacle rather than at fixed coordinates.
 */
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Helpers.Common;
using Assets.Scripts.Models.Game.Collidable.Obstacle;
using Assets.Scripts.Models.Game.Collidable.Obstacle.Box;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Crab;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Rat;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class ObstacleTests : EngineTest
    {
        /// <summary>
        /// Resting height of the crusher. The test checks that it falls more than 2.5 below this
        /// height and then comes back to it.
        /// </summary>
        private const float ObstacleLevelCrusherTop = 3.5f;

        /// <summary>
        /// Kind of the most recent death reported, or null until one happens. xUnit builds a new
        /// test class instance for each test, so it starts out null every time.
        /// </summary>
        private CharacterDeath? _death;

        private void ToObstacleLevel()
        {
            ToLevel(levelId: 2);
            // Stores each death kind in _death, so a later death overwrites an earlier one.
            GameController.CharacterDeathStarted += (character, death) => _death = death;
        }

        private static void PlaceCharacter(float x, float y = -.05f)
        {
            // Sets the position and clears the velocity so earlier motion does not carry over. Two
            // frames then let the physics pick up the new place.
            Body.position = new Vector2(x, y);
            Body.velocity = Vector2.zero;
            Frames(2);
        }

        /// <summary>
        /// Waits up to the given number of frames for a death and returns its kind, or null if none
        /// came in time.
        /// </summary>
        private CharacterDeath? DeathWithin(int frames)
        {
            Until(() => _death != null, frames);
            return _death;
        }

        /// <summary>
        /// Each row starts the character just before a killer (or right on the spiked ball) and
        /// walks right into it. After the death, with input released, the respawn must put the
        /// character left of where it started.
        /// </summary>
        [Theory]
        [InlineData(ObstacleLevel.NailX - 2f, CharacterDeath.Burst)]
        [InlineData(ObstacleLevel.LaserX - 2f, CharacterDeath.Scare)]
        [InlineData(ObstacleLevel.SpikedBallX, CharacterDeath.Burst)]
        [InlineData(ObstacleLevel.CrabX - 2f, CharacterDeath.Burst)]
        [InlineData(ObstacleLevel.RatX - 2f, CharacterDeath.Burst)]
        public void WalkingIntoAKillerKillsWithItsDeath(float startX, CharacterDeath expected)
        {
            ToObstacleLevel();
            PlaceCharacter(startX);
            Run("axis Move 1");
            Assert.Equal(expected, DeathWithin(300));
            Run("axis Move 0");
            // Waits for the Dead status to end before checking where the character respawned.
            Assert.True(Until(() => Character.CurrentStatus != CharacterStatus.Dead));
            Frames(90);
            Assert.True(Body.position.x < startX);
        }

        [Fact]
        public void TheLaserIsCrossedByAJump()
        {
            ToObstacleLevel();
            // A jump started 2 units before the laser must carry the character past LaserX + 2
            // within 120 frames, with no death.
            PlaceCharacter(ObstacleLevel.LaserX - 2f);
            Run("axis Move 1");
            Run("press Jump");
            Assert.True(Until(() => Body.position.x > ObstacleLevel.LaserX + 2f, 120));
            Assert.Null(_death);
        }

        [Fact]
        public void TheElectricCableKillsWhatJumpsIntoIt()
        {
            ToObstacleLevel();
            // Jumping toward the cable from 1.5 units before it must give Electrocution, unlike
            // the Burst deaths of the walking-in killers.
            PlaceCharacter(ObstacleLevel.ElectricX - 1.5f);
            Run("press Jump");
            Run("axis Move 1");
            Assert.Equal(CharacterDeath.Electrocution, DeathWithin(120));
        }

        [Fact]
        public void StandingOnTheHotAreaHeatsTheCharacterUntilItDiesAndLeavingItCools()
        {
            ToObstacleLevel();
            PlaceCharacter(ObstacleLevel.HotAreaX);
            Seconds(2f);
            // The green channel of the skeleton tint measures heat. It must drop below 0.8 after 2
            // seconds on the hot area and climb back above 0.9 after 2 seconds, 4 units away from
            // it.
            var tint = Character.CharacterTintObject.Skeleton.Skeleton;
            Assert.True(tint.G < .8f);
            Assert.Null(_death);
            PlaceCharacter(ObstacleLevel.HotAreaX - 4f);
            Seconds(2f);
            Assert.True(tint.G > .9f);
            PlaceCharacter(ObstacleLevel.HotAreaX);
            // Back on the area, the heat builds until a Heat death comes within 400 frames.
            Assert.Equal(CharacterDeath.Heat, DeathWithin(400));

            // The hot roof's loop ends with the death and starts again on the next crossing.
            System.Func<bool> hotRoofLoopPlays = () => Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip.name == "HotRoofLoop");
            // Right after the death the loop is expected to have stopped. After 1.5 seconds, a new
            // crossing must start it again.
            Assert.False(hotRoofLoopPlays());
            Seconds(1.5f);
            PlaceCharacter(ObstacleLevel.HotAreaX);
            Assert.True(hotRoofLoopPlays());
        }

        [Fact]
        public void TheCrusherFallsToTheGroundWaitsItsCooldownAndGoesBack()
        {
            ToObstacleLevel();
            var crusher = Object.FindObjectOfType<CrusherObstacleItem>();
            var top = ObstacleLevelCrusherTop;
            // The two waits catch one full fall. The collider goes from on to off, and the off
            // edge comes with the crusher more than 2.5 below its top.
            Assert.True(Until(() => crusher.GetComponent<BoxCollider2D>().enabled, 300));
            Assert.True(Until(() => !crusher.GetComponent<BoxCollider2D>().enabled, 300));
            Assert.True(crusher.transform.position.y < top - 2.5f);
            Seconds(1.5f);
            // After 1.5 seconds the collider is still off while the crusher rises above top - 1.
            // It switches back on within 60 frames, with the crusher at its top.
            Assert.False(crusher.GetComponent<BoxCollider2D>().enabled);
            Assert.True(crusher.transform.position.y > top - 1f);
            Assert.True(Until(() => crusher.GetComponent<BoxCollider2D>().enabled, 60));
            Assert.Equal(top, crusher.transform.position.y, 1);

            // While the game is paused it stands still.
            Run("click " + PauseButton);
            // Two frames let the pause take effect before the position is sampled. The 30 frames
            // after that must leave it exactly unchanged.
            Frames(2);
            var pausedY = crusher.transform.position.y;
            Frames(30);
            Assert.Equal(pausedY, crusher.transform.position.y);
            Run("click " + PauseMenu + "ContinueButton");

            // Standing under the crusher ends in a Burst death.
            PlaceCharacter(ObstacleLevel.CrusherX);
            Assert.Equal(CharacterDeath.Burst, DeathWithin(300));
        }

        [Fact]
        public void PatrollersTurnAtWalls()
        {
            ToObstacleLevel();
            var crab = Object.FindObjectOfType<CrabObstacleItem>();
            var rat = Object.FindObjectOfType<RatObstacleItem>();
            // The crab must reverse at both sides of its walk, staying within 2.5 units of CrabX.
            Assert.True(Until(() => crab.GetComponent<Rigidbody2D>().velocity.x > 0f, 400));
            Assert.True(crab.transform.position.x > ObstacleLevel.CrabX - 2.5f);
            Assert.True(Until(() => crab.GetComponent<Rigidbody2D>().velocity.x < 0f, 400));
            Assert.True(crab.transform.position.x < ObstacleLevel.CrabX + 2.5f);
            Assert.True(Until(() => rat.GetComponent<Rigidbody2D>().velocity.x > 0f, 600));

            // A rat switched off in a pause walks again once it is back.
            rat.WaitChancePercentage = 100;
            rat.WaitCheckFrequency = .1f;
            // A 30-second wait lasts far longer than the frames that follow, so any renewed motion
            // has to come from the reactivation.
            rat.MinWaitTime = rat.MaxWaitTime = 30f;
            Assert.True(Until(() => rat.GetComponent<Rigidbody2D>().velocity == Vector2.zero, 300));
            rat.WaitChancePercentage = 0;
            rat.gameObject.SetActive(false);
            Frames(1);
            rat.gameObject.SetActive(true);
            Frames(10);
            Assert.NotEqual(0f, rat.GetComponent<Rigidbody2D>().velocity.x);
        }

        [Fact]
        public void PushingAStableBoxMovesItWithItsSound()
        {
            ToObstacleLevel();
            var box = Object.FindObjectOfType<StableBoxObstacleItem>();
            // A box that had another on it when it was switched off is free again once reset.
            var unstable = Object.FindObjectOfType<UnstableBoxObstacleItem>();
            // Puts the unstable box on top of the stable one. While loaded, the stable box is
            // expected to freeze X and rotation.
            unstable.transform.position = new Vector3(ObstacleLevel.StableBoxX, 1.1f, 0f);
            Frames(30);
            Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation, box.GetComponent<Rigidbody2D>().constraints);
            // Resets the box while inactive with the load still on it, then moves the load away
            // and resets it active. The push that follows shows the frozen X was not kept.
            box.ResetBoxItem(new RegisterEnvObjArgs {ResetPos = box.transform.position, IsActive = false});
            unstable.transform.position = new Vector3(ObstacleLevel.UnstableBoxX, 0f, 0f);
            Frames(5);
            box.ResetBoxItem(new RegisterEnvObjArgs {ResetPos = box.transform.position, IsActive = true});
            Frames(5);
            var start = box.transform.position.x;
            Assert.Equal(.6f, ((Color)box.BoxAnimatorController.BaseColor).g, 2);
            // Walking into the box for 60 frames must put the character into Pushing, move the box
            // more than 0.5 units, and play the BoxPushing effect.
            Run("axis Move 1");
            Frames(60);
            Assert.Equal(CharacterStatus.Pushing, Character.CurrentStatus);
            Assert.True(box.transform.position.x > start + .5f);
            Assert.True(Assets.Scripts.Controllers.Audio.AudioController.Instance.EffectAudioSources[EffectAudioSourceTypes.BoxPushing].isPlaying);
        }

        [Fact]
        public void AHardLandingBreaksTheUnstableBoxWhichComesBackOnRespawn()
        {
            ToObstacleLevel();
            var box = Object.FindObjectOfType<UnstableBoxObstacleItem>();
            // A drop from 1.5 leaves the box whole, while a drop from 5 must break it within 120
            // frames.
            PlaceCharacter(ObstacleLevel.UnstableBoxX, 1.5f);
            Frames(10);
            Assert.True(box.IsActive);

            PlaceCharacter(ObstacleLevel.UnstableBoxX, 5f);
            Assert.True(Until(() => !box.IsActive, 120));
            // A broken box is moved to the NoCollision layer.
            Assert.Equal(LayerMask.NameToLayer("NoCollision"), box.gameObject.layer);
            // The broken box is no longer solid: the character falls through to the floor.
            Assert.True(Until(() => Body.position.y < 0f, 120));

            // A death of kind None forces a respawn, after which the box must be active again.
            Root.GameController.KillCharacter(CharacterDeath.None);
            Assert.True(Until(() => box.IsActive, 200));
        }

        [Fact]
        public void TheTentThrowsTheCharacterUpAndGivesBackItsJumps()
        {
            ToObstacleLevel();
            // Dropped on the tent from a height of 3, the character must be thrown up faster than
            // 5 and later start falling.
            PlaceCharacter(ObstacleLevel.TentX, 3f);
            Assert.True(Until(() => Body.velocity.y > 5f, 120));
            Assert.True(Until(() => Body.velocity.y < 0f, 120));
            // Each jump after the throw again gives more than 5 upward, so both jumps are
            // available once more.
            Run("press Jump");
            Assert.True(Body.velocity.y > 5f);
            Assert.True(Until(() => Body.velocity.y < 0f, 120));
            Run("press Jump");
            Assert.True(Body.velocity.y > 5f);
        }

        [Fact]
        public void TheVultureSeesTheCharacterAndSwoopsOnIt()
        {
            ToObstacleLevel();
            var vulture = Object.FindObjectOfType<Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Vulture.VultureObstacleItem>();
            var start = vulture.transform.position;
            // Seen during its cooldown and gone out of range before its end, the character is
            // not chased.
            var cooldown = vulture.Cooldown;
            // A very large cooldown keeps the vulture still while it sees the character 2 units
            // away for 5 seconds. The character then moves 13 units off before the cooldown is
            // restored.
            vulture.Cooldown = 1000;
            PlaceCharacter(ObstacleLevel.VultureX - 2f);
            Seconds(5f);
            PlaceCharacter(ObstacleLevel.VultureX - 13f);
            vulture.Cooldown = cooldown;
            Frames(120);
            Assert.Null(_death);
            // Exact equality: the vulture must not have moved at all.
            Assert.Equal(start, vulture.transform.position);

            // Back in range with the normal cooldown, the vulture must swoop, giving a Scare death
            // within 600 frames and a vulture that has left its start.
            PlaceCharacter(ObstacleLevel.VultureX - 2f);
            Assert.Equal(CharacterDeath.Scare, DeathWithin(600));
            Assert.NotEqual(start, vulture.transform.position);
        }
    }
}
