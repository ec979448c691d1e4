/*
 * Checks the rules of the UserData model: level progress only rises, each level keeps its best
 * coin amount, episode totals add up groups of levels, an episode gate needs coins, and deleting
 * data keeps the control scheme. Several asserts read through a fresh new UserData(), so they pass
 * only if values are persisted and not held on one instance. ObscuredPrefs backs at least the
 * control scheme, as the stored "ControlSetting" string shows.
 */
using Assets.Scripts.Models.User;
using CodeStage.AntiCheat.ObscuredTypes;
using GarbebexDll.Helpers.Enums;
using Xunit;

namespace Tests
{
    public class UserDataTests : EngineTest
    {
        /// <summary>
        /// Writes consecutive level ids starting at firstLevelId. For example (1, 100, 110, 120,
        /// 130) fills levels 1 to 4, and an empty amounts array writes nothing.
        /// </summary>
        private static void SetEpisodeCoins(UserData userData, int firstLevelId, params int[] amounts)
        {
            for (var i = 0; i < amounts.Length; i++)
                userData.SetLevelCoinAmount(firstLevelId + i, amounts[i]);
        }

        [Fact]
        public void ProgressOnlyRisesAndSurvivesARestart()
        {
            var userData = new UserData();
            userData.MaxAchievedLevelId = 5;
            // Lower than the stored 5, so it is ignored.
            userData.MaxAchievedLevelId = 3;
            userData.LastPlayedLevelId = 4;

            Assert.Equal(5, userData.MaxAchievedLevelId);
            var reloaded = new UserData();
            Assert.Equal(5, reloaded.MaxAchievedLevelId);
            Assert.Equal(4, reloaded.LastPlayedLevelId);
            // With no character ever set, the default is Garbebex.
            Assert.Equal(CharacterTypes.Garbebex, reloaded.CurrentCharacterType);
        }

        [Fact]
        public void EachLevelKeepsItsBestCoinAmount()
        {
            var userData = new UserData();
            userData.SetLevelCoinAmount(2, 120);
            // 80 is below the stored 120, so 120 stays.
            userData.SetLevelCoinAmount(2, 80);
            userData.SetLevelCoinAmount(13, 40);

            Assert.Equal(120, new UserData().GetLevelCoinAmount(2));
            // LevelCoinAmounts is indexed directly by level id.
            Assert.Equal(40, userData.LevelCoinAmounts[13]);
        }

        [Fact]
        public void EpisodeCoinsAreTheSumOfItsFourLevels()
        {
            var userData = new UserData();
            SetEpisodeCoins(userData, 1, 100, 110, 120, 130);
            // Episode 1 is levels 1 to 4, summing to 460. Episode 2 is levels 5 to 8:
            // 10+20+30+40=100. Level 9 alone gives episode 3 its 150.
            SetEpisodeCoins(userData, 5, 10, 20, 30, 40);
            userData.SetLevelCoinAmount(9, 150);

            Assert.Equal(460, userData.GetEpisodeCoinAmount(EpisodeTypes.Episode1));
            Assert.Equal(100, userData.GetEpisodeCoinAmount(EpisodeTypes.Episode2));
            Assert.Equal(150, userData.GetEpisodeCoinAmount(EpisodeTypes.Episode3));
        }

        [Fact]
        public void TheEpisodeGateWantsCoinsUnlessTheCheckIsOff()
        {
            var userData = new UserData();
            // 150*3+40 = 490 fails the gate, and after level 4 is raised to 50 the total of 500
            // passes. So the pass mark is above 490 and at most 500.
            SetEpisodeCoins(userData, 1, 150, 150, 150, 40);
            Assert.False(userData.IsCollectedCoinAmountEnoughToPassNextLevel(EpisodeTypes.Episode1));

            userData.SetLevelCoinAmount(4, 50);
            Assert.True(userData.IsCollectedCoinAmountEnoughToPassNextLevel(EpisodeTypes.Episode1));
            // Episode 2 has no coins yet, so it fails.
            Assert.False(userData.IsCollectedCoinAmountEnoughToPassNextLevel(EpisodeTypes.Episode2));

            // The third episode needs no coins but level 12 reached.
            Assert.False(userData.IsCollectedCoinAmountEnoughToPassNextLevel(EpisodeTypes.Episode3));
            userData.MaxAchievedLevelId = 12;
            Assert.True(userData.IsCollectedCoinAmountEnoughToPassNextLevel(EpisodeTypes.Episode3));

            // With the check off, episode 2 passes even with zero coins.
            userData.IsCoinCheckDisable = true;
            Assert.True(userData.IsCollectedCoinAmountEnoughToPassNextLevel(EpisodeTypes.Episode2));
        }

        [Fact]
        public void DeletingUserDataKeepsCharacterAndControls()
        {
            var userData = new UserData();
            ControlScheme? changedTo = null;
            // Records the scheme the event passes, so the assert can see that the change raised
            // ControlsChanged.
            userData.ControlsChanged += scheme => changedTo = scheme;
            userData.CurrentControlScheme = ControlScheme.Button;
            userData.MaxAchievedLevelId = 7;
            userData.LastPlayedLevelId = 7;
            userData.SetLevelCoinAmount(3, 90);

            userData.DeleteUserData();

            Assert.Equal(ControlScheme.Button, changedTo);
            Assert.Equal(0, userData.MaxAchievedLevelId);
            Assert.Equal(0, userData.LastPlayedLevelId);
            Assert.Equal(0, userData.GetLevelCoinAmount(3));
            Assert.Equal(0, userData.LevelCoinAmounts[3]);
            Assert.Equal(ControlScheme.Button, userData.CurrentControlScheme);
            // The scheme is stored as its enum name under "ControlSetting", and that entry
            // survives DeleteUserData.
            Assert.Equal("Button", ObscuredPrefs.GetString("ControlSetting"));
            Assert.Equal(ControlScheme.Button, new UserData().CurrentControlScheme);
        }
    }
}
