using System;
using System.IO;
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
            PlayerLoop.Reset();
            PlayerPrefs.Folder = PrefsFolder;
        }

        public virtual void Dispose()
        {
            PlayerLoop.Reset();
            if (Directory.Exists(PrefsFolder))
                Directory.Delete(PrefsFolder, true);
        }

        protected static void Frames(int count) { PlayerLoop.RunFrames(count); }

        protected static void Seconds(float seconds) { PlayerLoop.RunFrames(Mathf.RoundToInt(seconds / Time.FrameLength)); }
    }
}
