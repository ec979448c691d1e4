using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts a fresh run of the engine with its own, empty prefs folder.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string PrefsFolder = Path.Combine(Path.GetTempPath(), "garbebex-tests", Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Restart();
            PlayerPrefs.Folder = PrefsFolder;
        }

        /// <summary>
        /// A new run of the program: no objects, and no handlers left on the game's static events.
        /// </summary>
        protected static void Restart()
        {
            PlayerLoop.Reset();
            foreach (var field in typeof(Garbebex).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
        }

        public virtual void Dispose()
        {
            Restart();
            if (Directory.Exists(PrefsFolder))
                Directory.Delete(PrefsFolder, true);
        }

        protected static void Frames(int count) { PlayerLoop.RunFrames(count); }

        protected static void Seconds(float seconds) { PlayerLoop.RunFrames(Mathf.RoundToInt(seconds / Time.FrameLength)); }
    }
}
