using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: does the host's part. It builds the first scene, then runs frames and reads a
    /// command a line from standard input until it ends.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The game's own events, printed as they happen.
        /// </summary>
        private static void Watch()
        {
            Assets.Scripts.Behaviours.Characters.BaseCharacterBehaviour.CharacterStatusChangedEvent += (character, previous, current) => Console.WriteLine("[Character] " + previous + " -> " + current);
            Assets.Scripts.Controllers.Game.GameController.LevelLoaded += levelId => Console.WriteLine("[Game] level " + levelId + " loaded");
            Assets.Scripts.Controllers.Game.GameController.LevelUnloaded += levelId => Console.WriteLine("[Game] level " + levelId + " unloaded");
            Assets.Scripts.Controllers.Game.GameController.CharacterDeathStarted += (character, death) => Console.WriteLine("[Game] the character died: " + death);
            Assets.Scripts.Controllers.Game.GameController.CharacterDeathCompleted += (character, death) => Console.WriteLine("[Game] the character is back at its checkpoint");
            Assets.Raldadex.LorlaNia.InitializationCompleted += () => Console.WriteLine("[Social] initialized");
            Assets.Raldadex.LorlaNia.GetProfileImageResponseEvent += texture => Console.WriteLine("[Social] profile picture " + texture.width + "x" + texture.height);
        }

        public static void Main(string[] args)
        {
            Scenes.Start();
            Watch();
            var commands = new Commands(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line.Trim());
                commands.Run(line);
            }
        }
    }
}
