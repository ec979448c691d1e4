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
        /// The game's static fields as a run of the program starts.
        /// </summary>
        private static readonly (FieldInfo Field, object Value)[] InitialStatics = typeof(Garbebex).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, f.GetValue(null)))
            .ToArray();

        /// <summary>
        /// A new run of the program: no objects, and the game's static state as at its start.
        /// </summary>
        protected static void Restart()
        {
            PlayerLoop.Reset();
            foreach (var (field, value) in InitialStatics)
                field.SetValue(null, value);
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
