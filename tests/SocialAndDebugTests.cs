/*
 * Tests of the LorlaNia social wrapper over the Facebook SDK, and of the debug options. The social
 * tests set FB.LocalAccount to a fixed test account, take LorlaNia from
 * SocialController.Initialize, subscribe to its completion events, and assert right after each
 * call, since the callbacks are expected to have run by the time the call returns. Dispose clears
 * the account and logs out so no session leaks into the next test. The debug tests enter a level
 * and run options by name through the command runner.
 */
using System.Collections.Generic;
using Assets.Raldadex;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.Social;
using Assets.Scripts.Models.Game.Collidable.Obstacle.Box;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class SocialAndDebugTests : EngineTest
    {
        /// <summary>
        /// Fixed test account. Its id, name, email, currency, minimum age and friend lists are what
        /// the login test reads back.
        /// </summary>
        private static readonly FacebookAccount Account = new FacebookAccount
        {
            Id = "42", Name = "Grace Hopper", FirstName = "Grace", Email = "grace@example.com", Gender = "female", AgeMin = 21, AgeMax = 65,
            Currency = "TRY", FriendsWhoPlay = {"Ada"}, FriendsWhoDontPlay = {"Alan", "Edsger"}
        };

        public override void Dispose()
        {
            // The account and session are cleared before the base Dispose runs.
            FB.LocalAccount = null;
            FB.LogOut();
            base.Dispose();
        }

        [Fact]
        public void LoggingInFetchesPermissionsAndTheProfile()
        {
            FB.LocalAccount = Account;
            var lorlaNia = SocialController.Initialize().LorlaNia;
            Assert.True(lorlaNia.IsInitialized());
            bool? loggedIn = null;
            lorlaNia.LoggedInCompleted += ok => loggedIn = ok;
            Texture2D profileImage = null;
            // The profile image event is static, so it is hooked on the LorlaNia type rather than
            // on the instance.
            LorlaNia.GetProfileImageResponseEvent += texture => profileImage = texture;
            lorlaNia.LogIn();

            Assert.True(loggedIn);
            Assert.Equal(128, profileImage.width);
            Assert.Same(profileImage, lorlaNia.ProfileImageTexture);
            Assert.True(lorlaNia.HasEmailPermission);
            Assert.False(lorlaNia.HasPublishPermission);
            Assert.Equal("42", lorlaNia.UserId);
            Assert.Equal("Grace Hopper", lorlaNia.FacebookName);
            Assert.Equal("grace@example.com", lorlaNia.Email);
            Assert.Equal("TRY", lorlaNia.UserCurrency);
            // The account's AgeMin of 21 comes back as the string "21".
            Assert.Equal("21", lorlaNia.AgeRangeMin);

            string players = null, others = null;
            lorlaNia.RequestFriendsForWhoPlayGameCompleted += (ok, json) => players = json;
            lorlaNia.RequestFriendsForWhoNotPlayGameCompleted += (ok, json) => others = json;
            lorlaNia.GetFriendsWhoPlayGame(lorlaNia.CompletionHandlerForFriendsWhoPlayGame);
            lorlaNia.GetFriendsWhoNotPlayGame(lorlaNia.CompletionHandlerForFriendsWhoNotPlayGame);
            Assert.Contains("Ada", players);
            Assert.Contains("Edsger", others);

            IAppRequestResult request = null;
            // The request goes to the one friend who plays. A share's post id starts with the user
            // id and an underscore, and a canvas payment reports the error "unpaid".
            lorlaNia.AppRequest("play", callback: r => request = r);
            Assert.Equal(new[] {"Ada"}, request.To);
            IShareResult share = null;
            lorlaNia.ShareLink(new System.Uri("https://game.example"), callback: r => share = r);
            Assert.StartsWith("42_", share.PostId);
            IPayResult pay = null;
            lorlaNia.CanvasPay("coins", callback: r => pay = r);
            Assert.Equal("unpaid", pay.Error);

            bool? publish = null;
            lorlaNia.ReauthorizedCompleted += ok => publish = ok;
            // Publish permission, which is missing after login, is granted by reauthorizing.
            lorlaNia.ReauthorizeWithPublishPermissions();
            Assert.True(publish);
        }

        [Fact]
        public void ACancelledLoginAndRequestsWithoutALoginFail()
        {
            var lorlaNia = SocialController.Initialize().LorlaNia;
            bool? loggedIn = null;
            lorlaNia.LoggedInCompleted += ok => loggedIn = ok;
            // Without a local account the login is cancelled and reports false. The friends
            // request and the reauthorization then fail as well.
            lorlaNia.LogIn();
            Assert.False(loggedIn);
            Assert.False(lorlaNia.IsLoggedIn());

            bool? friendsOk = null;
            lorlaNia.RequestFriendsForWhoPlayGameCompleted += (ok, json) => friendsOk = ok;
            lorlaNia.GetFriendsWhoPlayGame(lorlaNia.CompletionHandlerForFriendsWhoPlayGame);
            Assert.False(friendsOk);

            bool? publish = null;
            lorlaNia.ReauthorizedCompleted += ok => publish = ok;
            lorlaNia.ReauthorizeWithPublishPermissions();
            Assert.False(publish);

            // The account leaving the device signs it out: a new login is cancelled.
            FB.LocalAccount = Account;
            lorlaNia.LogIn();
            FB.LocalAccount = null;
            lorlaNia.LogIn();
            Assert.False(loggedIn);

            FB.LocalAccount = Account;
            lorlaNia.LogIn();
            // Logging out sets the user id to null and the email to empty, but leaves the name as
            // it was.
            lorlaNia.LogOut();
            Assert.Null(lorlaNia.UserId);
            Assert.Equal("", lorlaNia.Email);
            Assert.Equal("Grace Hopper", lorlaNia.FacebookName);
        }

        [Fact]
        public void DebugOptionsRunThroughTheActionControl()
        {
            ToLevel();
            // DoubleJump is turned off first so that the unlock option has something to change.
            Character.AbilityStates[CharacterAbilityTypes.DoubleJump].State = false;
            Run("option Unlock All Skills");
            Assert.True(Character.AbilityStates[CharacterAbilityTypes.DoubleJump].State);

            // The teleport options move the character to the X positions of the last and
            // second-to-last checkpoints in Example.Level.
            Run("option Teleport to Last Checkpoint");
            Assert.Equal(Example.Level.FinalCheckPointX, Character.transform.position.x, 2);
            Run("option Teleport to Second to Last Checkpoint");
            Assert.Equal(Example.Level.CheckPoint2X, Character.transform.position.x, 2);

            // The option writes the saved preference as well as the live user data.
            Run("option Set Max Achieved Level 5");
            Assert.Equal(5, Root.UserData.MaxAchievedLevelId);
            Assert.Equal(5, ObscuredPrefs.GetInt("MaxAchievedLevelId"));
            // DisableCoinCheck toggles, so running it twice brings it back to false.
            Run("option DisableCoinCheck");
            Assert.True(Root.UserData.IsCoinCheckDisable);
            Run("option DisableCoinCheck");
            Assert.False(Root.UserData.IsCoinCheckDisable);

            var animator = Character.Animator.gameObject;
            Run("option ToggleGarbebexRenderer");
            Assert.False(animator.activeSelf);
            Run("option DisableParallaxLayers");
            Assert.False(Object.FindObjectOfType<Assets.Scripts.Models.Level.Parallax.LevelParallaxItem>());
            Run("option DestroyParallaxLayers");
            Assert.Equal(0, GameObject.Find("Level1/LevelParallax").transform.childCount);

            // The flag is set first so that the reset can be seen. Reading it with a default of
            // true shows that the stored value is now false.
            ObscuredPrefs.SetBool("BasicTutorial", true);
            Run("option ResetBasicTutorial");
            Assert.False(ObscuredPrefs.GetBool("BasicTutorial", true));
            Run("option ResetUserAgreementPrefs");
            Assert.False(ObscuredPrefs.HasKey("ShowUserAgreement"));

            // Each log line is tagged with its type. The non-fatal test logs an Exception, and the
            // fatal one makes SRDebugger log an error about the action.
            var log = new List<string>();
            Application.LogCallback onLog = (text, stack, type) => log.Add(type + " " + text);
            Application.logMessageReceived += onLog;
            Run("option CrashNonFatalTest");
            Run("option CrashFatalTest");
            Application.logMessageReceived -= onLog;
            Assert.Contains(log, l => l.StartsWith("Exception") && l.Contains("non-fatal"));
            Assert.Contains("Error [SRDebugger] Exception thrown while executing action.", log);
        }

        [Fact]
        public void DebugOptionsDestroyBoxesAndParallaxAndTurnOffSvgRenderers()
        {
            ToLevel(levelId: 2);
            // A renderer added after the level loaded must also be switched off by the option.
            var svg = new GameObject("Svg").AddComponent<SVGImporter.SVGRenderer>();

            Run("option DestroyBoxes");
            Run("option TurnOffSvgRenderers");
            // One frame passes after the options run, before the boxes and the renderer are
            // checked.
            Frames(1);
            Assert.Empty(Object.FindObjectsOfType<BaseBoxObstacleItem>());
            Assert.False(svg.enabled);
        }
    }
}
