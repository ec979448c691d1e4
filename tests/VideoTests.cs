/*
 * Drives the video player through text commands and the on-screen buttons. Queued videos play in
 * turn. The pause button toggles playback and swaps its sprite, and the close button hides the
 * canvas and the background blocker. "now" replaces the queue. A URL that cannot be loaded gives
 * way to the next queued clip.
 */
using Assets.Raldadex.CreaVideo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class VideoTests : EngineTest
    {
        /// <summary>
        /// Path prefix ending in a slash, so a button name can be appended directly.
        /// </summary>
        private const string VideoCanvas = "Garbebex/CommonUI/UICanvasMatchWidth/Video/VideoCanvas/";

        /// <summary>
        /// Read on each access, so the properties follow whatever instance is current.
        /// </summary>
        private static CreaVideoController Controller { get { return CreaVideoController.Instance; } }
        private static VideoPlayer Player { get { return Controller.CreaVideoPlayer.GetComponent<VideoPlayer>(); } }

        [Fact]
        public void QueuedVideosPlayInTurnPauseResumeAndCloseWithTheirCanvas()
        {
            ToMainMenu();
            Run("video intro");
            Run("video outro");
            // A few frames let the first queued clip start.
            Frames(5);
            Assert.True(Controller.VideoPlayerCanvas.gameObject.activeSelf);
            Assert.True(Controller.BackgroundBlockerTransform.gameObject.activeSelf);
            Assert.Equal("intro", Player.clip.name);
            Assert.True(Player.isPlaying);

            Run("click " + VideoCanvas + "PauseButton");
            Assert.False(Player.isPlaying);
            Assert.Same(Controller.ResumeSprite, Controller.PauseButton.GetComponent<Image>().sprite);
            // Time passes while paused before resuming, then the sprite must switch back.
            Frames(120);
            Run("click " + VideoCanvas + "PauseButton");
            Assert.True(Player.isPlaying);
            Assert.Same(Controller.PauseSprite, Controller.PauseButton.GetComponent<Image>().sprite);

            // Until gets a condition and a limit of 200. Seeing outro playing shows the queue
            // moved past intro.
            Assert.True(Until(() => Player.clip.name == "outro" && Player.isPlaying, 200));
            Run("click " + VideoCanvas + "CloseButton");
            Frames(2);
            Assert.False(Controller.VideoPlayerCanvas.gameObject.activeSelf);
            Assert.False(Controller.BackgroundBlockerTransform.gameObject.activeSelf);
        }

        [Fact]
        public void PlayingNowReplacesTheQueueAndABadUrlIsSkipped()
        {
            ToMainMenu();
            Run("video intro");
            Run("video outro");
            Frames(5);
            // Sent while intro is playing, so outro has to take over at once.
            Run("video outro now");
            Assert.True(Until(() => Player.isPlaying, 10));
            Assert.Equal("outro", Player.clip.name);
            // The canvas has to close after this single outro, showing the earlier queue was
            // dropped.
            Assert.True(Until(() => !Controller.VideoPlayerCanvas.gameObject.activeSelf, 200));

            Run("video http://nowhere.example/movie.mp4");
            Run("video intro");
            Assert.True(Until(() => Player.isPlaying, 10));
            // Source must be a clip rather than a URL, so the unreachable address was skipped and
            // intro played.
            Assert.Equal(VideoSource.VideoClip, Player.source);
            Assert.Equal("intro", Player.clip.name);
        }
    }
}
