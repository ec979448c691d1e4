/*
 * Configures a sibling VideoPlayer from a pair of video and audio args, prepares it, and relays
 * the player's callbacks as events of its own. Awake fetches the player and hooks those callbacks,
 * so PrepareVideoPlayer must run after it. PrepareVideoPlayer also stores whether playback should
 * begin by itself once preparation completes. The remaining methods pause, resume or stop that
 * same player, and a stop is reported through the loop-point event with true, like a finished
 * clip.
 */
using System;
using Assets.Raldadex.CreaVideo.Args;
using UnityEngine;
using UnityEngine.Video;

namespace Assets.Raldadex.CreaVideo
{
    /// <summary>
    /// Sets the video player up from the args of a clip and reports back what it does.
    /// </summary>
    [RequireComponent(typeof(VideoPlayer))]
    public class CreaVideoPlayer : MonoBehaviour
    {
        #region Fields
        /// <summary>
        /// Receives the video's audio when the audio args choose AudioSource output, and takes the
        /// mute flag of AudioSourceArgs. It is used as assigned, never fetched.
        /// </summary>
        public AudioSource AudioSource;

        private VideoPlayer _videoPlayer;
        /// <summary>
        /// Set by each PrepareVideoPlayer call and read when preparation completes. When it is
        /// false, playback waits for ResumeVideoPlayer.
        /// </summary>
        private bool _playImmediateWhenReady;
        #endregion

        #region Events
        public event Action<string> VideoPlayerErrorReceived;
        public event Action VideoPlayerPrepareCompleted;
        public event Action VideoPlayerStarted;
        /// <summary>
        /// The flag is true when playback is over, either because a non-looping clip reached its
        /// end or because StopVideoPlayer ran. It is false when a looping clip wraps round and
        /// keeps playing.
        /// </summary>
        public event Action<bool> VideoPlayerLoopPointReached;
        #endregion

        #region Unity Methods
        private void Awake()
        {
            _videoPlayer = GetComponent<VideoPlayer>();
            // Playback starts only from the prepare callback or ResumeVideoPlayer, never when the
            // component wakes with no args set.
            _videoPlayer.playOnAwake = false;
            _videoPlayer.errorReceived += (source, message) => FireVideoPlayerErrorReceived(message);
            _videoPlayer.prepareCompleted += source =>
            {
                FireVideoPlayerPrepareCompleted();
                // Listeners hear of the preparation first. Play then runs only if the last args
                // asked for immediate playback.
                if (_playImmediateWhenReady)
                {
                    _videoPlayer.Play();
                }
            };
            _videoPlayer.started += source => FireVideoPlayerStarted();
            // isLooping is read at the moment the end is reached, so a looping clip reports false
            // and a one-shot clip reports true.
            _videoPlayer.loopPointReached += source => FireVideoPlayerLoopPointReached(!source.isLooping);
        }
        #endregion

        #region Methods
        public void PrepareVideoPlayer(BaseVideoArgs videoArgs, BaseAudioArgs audioArgs)
        {
            // Clip args select the imported-clip source. Any other args are cast to VideoUrlArgs
            // and played from their URL.
            var videoClipArgs = videoArgs as VideoClipArgs;
            if (videoClipArgs != null)
            {
                _videoPlayer.source = VideoSource.VideoClip;
                _videoPlayer.clip = videoClipArgs.VideoClip;
            }
            else
            {
                _videoPlayer.source = VideoSource.Url;
                _videoPlayer.url = ((VideoUrlArgs)videoArgs).VideoUrl;
            }
            _videoPlayer.renderMode = videoArgs.VideoRenderMode;
            _videoPlayer.aspectRatio = videoArgs.VideoAspectRatio;
            _videoPlayer.isLooping = videoArgs.IsLoop;
            _videoPlayer.playbackSpeed = videoArgs.PlaybackSpeed;
            _videoPlayer.targetCameraAlpha = videoArgs.VideoAlpha;
            _playImmediateWhenReady = videoArgs.PlayImmediateWhenReady;

            _videoPlayer.audioOutputMode = audioArgs.VideoAudioOutputMode;
            // Only AudioSource output needs a target, and audio track 0 is routed to the assigned
            // AudioSource.
            if (audioArgs.VideoAudioOutputMode == VideoAudioOutputMode.AudioSource)
            {
                _videoPlayer.SetTargetAudioSource(0, AudioSource);
            }
            // Muting applies only for AudioSourceArgs. Other audio args leave the AudioSource's
            // mute flag as it was.
            var audioSourceArgs = audioArgs as AudioSourceArgs;
            if (audioSourceArgs != null)
            {
                AudioSource.mute = audioSourceArgs.IsMute;
            }

            // Prepare runs last, after every setting above is in place. Its completion fires the
            // prepareCompleted callback wired in Awake.
            _videoPlayer.Prepare();
        }

        public bool IsPlaying()
        {
            return _videoPlayer.isPlaying;
        }

        public void PauseVideoPlayer()
        {
            _videoPlayer.Pause();
        }

        public void ResumeVideoPlayer()
        {
            _videoPlayer.Play();
        }

        /// <summary>
        /// A stop ends the clip: it is reported as its end.
        /// </summary>
        public void StopVideoPlayer()
        {
            _videoPlayer.Stop();
            FireVideoPlayerLoopPointReached(true);
        }

        /// <summary>
        /// Each Fire method checks for listeners first, since raising an event with none subscribed
        /// would throw.
        /// </summary>
        private void FireVideoPlayerErrorReceived(string message)
        {
            if (VideoPlayerErrorReceived != null)
                VideoPlayerErrorReceived(message);
        }

        private void FireVideoPlayerPrepareCompleted()
        {
            if (VideoPlayerPrepareCompleted != null)
                VideoPlayerPrepareCompleted();
        }

        private void FireVideoPlayerStarted()
        {
            if (VideoPlayerStarted != null)
                VideoPlayerStarted();
        }

        private void FireVideoPlayerLoopPointReached(bool isStopped)
        {
            if (VideoPlayerLoopPointReached != null)
                VideoPlayerLoopPointReached(isStopped);
        }
        #endregion
    }
}
