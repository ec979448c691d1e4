/*
 * Static helpers that the tests use through using static. It holds the paths of common buttons,
 * one Commands instance that runs typed commands with its output discarded, and shortcuts to the
 * Garbebex singleton, the current character, its body and Rewired's player 0. It also provides
 * navigation to the main menu or to a level.
 */
using System.IO;
using Assets.Scripts;
using Assets.Scripts.Behaviours.Characters;
using CodeStage.AntiCheat.ObscuredTypes;
using Example;
using Rewired;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Drives the example's scenes the way a player does, through the typed commands.
    /// </summary>
    public static class Play
    {
        public const string OkayButton = "Garbebex/CommonUI/UICanvasMatchWidth/Popups/UserAgreementPopup/Container/Board/OkayButton";
        public const string PlayButton = "Garbebex/Windows/MainMenuWindow/PlayButton";
        public const string PauseButton = "Garbebex/CommonUI/UICanvasMatchHeight/HUD/PauseButton";
        public const string PauseMenu = "Garbebex/CommonUI/UICanvasMatchWidth/Pause/";

        /// <summary>
        /// One instance is shared by all tests, and TextWriter.Null drops whatever the commands
        /// print.
        /// </summary>
        private static readonly Commands Commands = new Commands(TextWriter.Null);

        public static void Run(string command) { Commands.Run(command); }

        public static Garbebex Root { get { return Garbebex.Instance; } }
        public static BaseCharacterBehaviour Character { get { return Root.GameController.CurrentCharacterBehaviour; } }
        public static Rigidbody2D Body { get { return Character.GetComponent<Rigidbody2D>(); } }
        public static Player Input { get { return ReInput.players.GetPlayer(0); } }

        public static void ToMainMenu()
        {
            // Starts the scenes, runs 200 frames for loading, then dismisses the user agreement
            // popup.
            Scenes.Start();
            PlayerLoop.RunFrames(200);
            Run("click " + OkayButton);
        }

        /// <summary>
        /// From the start into level 1; the basic tutorial is skipped unless asked for.
        /// </summary>
        public static void ToLevel(bool withBasicTutorial = false, int levelId = 1)
        {
            // These preferences are written before ToMainMenu so the game reads them at startup.
            // For level N, level N-1 is saved as reached, which unlocks level N's pin; for
            // example, levelId 2 saves 1.
            if (!withBasicTutorial)
                ObscuredPrefs.SetBool("BasicTutorial", true);
            if (levelId > 1)
                ObscuredPrefs.SetInt("MaxAchievedLevelId", levelId - 1);
            ToMainMenu();
            Run("click " + PlayButton);
            Run("click Garbebex/Windows/LevelSelectWindow/LevelPins/LevelPinItem-" + levelId);
            PlayerLoop.RunFrames(120);
        }

        /// <summary>
        /// Runs frames until the condition holds, at most the given number.
        /// </summary>
        public static bool Until(System.Func<bool> condition, int maxFrames = 600)
        {
            // The condition is checked before each frame and once more after the loop. So a
            // condition that already holds costs no frames, and a maxFrames of 0 just tests it.
            for (var i = 0; i < maxFrames && !condition(); i++)
                PlayerLoop.RunFrame();
            return condition();
        }
    }
}
