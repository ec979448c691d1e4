// Stand-in for the Unity engine's video player, with no decoder: a clip carries its length; a
// URL is readable when it names a local file that exists. Preparing finishes on a later frame,
// playing lasts the clip's length (scaled by the playback speed), and the end raises
// loopPointReached; a URL that can't be read raises errorReceived.
using System;
using System.IO;

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    public enum VideoRenderMode
    {
        CameraFarPlane = 0,
        CameraNearPlane = 1,
        RenderTexture = 2,
        MaterialOverride = 3,
        APIOnly = 4
    }

    public enum VideoAspectRatio
    {
        NoScaling = 0,
        FitVertically = 1,
        FitHorizontally = 2,
        FitInside = 3,
        FitOutside = 4,
        Stretch = 5
    }

    public enum VideoAudioOutputMode
    {
        None = 0,
        AudioSource = 1,
        Direct = 2,
        APIOnly = 3
    }

    public sealed class VideoClip : Object
    {
        public double length { get; set; }
    }

    public sealed class VideoPlayer : MonoBehaviour
    {
        /// <summary>
        /// How long a readable file plays: there is no decoder to tell.
        /// </summary>
        public const double UrlVideoLength = 5.0;

        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        [NonSerialized] private bool _preparing;
        [NonSerialized] private int _prepareFrame;
        [NonSerialized] private double _time;
        [NonSerialized] private bool _playRequested;

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public VideoSource source { get; set; }
        public VideoClip clip { get; set; }
        public string url { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public VideoRenderMode renderMode { get; set; }
        public VideoAspectRatio aspectRatio { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public float targetCameraAlpha { get; set; } = 1f;
        public AudioSource TargetAudioSource { get; private set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get { return isPrepared && !isPlaying && _time > 0; } }
        public double time { get { return _time; } }
        public double length { get; private set; }

        private string SourceName { get { return source == VideoSource.VideoClip ? (clip != null ? clip.name : "no clip") : url; } }

        /// <summary>
        /// The track index is ignored here, so one audio source serves every track, while Unity
        /// keeps a target audio source per track.
        /// </summary>
        public void SetTargetAudioSource(ushort trackIndex, AudioSource audioSource) { TargetAudioSource = audioSource; }

        public void Prepare()
        {
            isPrepared = false;
            isPlaying = false;
            _time = 0;
            _preparing = true;
            _prepareFrame = Time.frameCount;
            Debug.Log("[Video] preparing " + SourceName);
        }

        public void Play()
        {
            if (!isPrepared)
            {
                _playRequested = true;
                if (!_preparing)
                    Prepare();
                return;
            }
            isPlaying = true;
            Debug.Log("[Video] playing " + SourceName);
            started?.Invoke(this);
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            isPlaying = false;
            Debug.Log("[Video] paused " + SourceName + " at " + _time.ToString("0.##") + " s");
        }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
            _preparing = false;
            _playRequested = false;
            _time = 0;
            Debug.Log("[Video] stopped " + SourceName);
        }

        private void Update()
        {
            if (_preparing && Time.frameCount > _prepareFrame)
                FinishPreparing();
            if (!isPlaying)
                return;
            _time += Time.deltaTime * playbackSpeed;
            if (_time < length)
                return;
            Debug.Log("[Video] reached the end of " + SourceName);
            if (isLooping)
                _time -= length;
            else
                isPlaying = false;
            loopPointReached?.Invoke(this);
        }

        private void FinishPreparing()
        {
            _preparing = false;
            if (source == VideoSource.VideoClip)
            {
                if (clip == null)
                {
                    Fail("no clip to play");
                    return;
                }
                length = clip.length;
            }
            else
            {
                var path = url != null && url.StartsWith("file://") ? new Uri(url).LocalPath : url;
                // Only existing local files pass here, and any other URL, http included, raises
                // errorReceived. Unity can stream from web URLs.
                if (string.IsNullOrEmpty(path) || path.Contains("://") || !File.Exists(path))
                {
                    Fail("Cannot read file " + url);
                    return;
                }
                length = UrlVideoLength;
            }
            isPrepared = true;
            prepareCompleted?.Invoke(this);
            if (_playRequested || playOnAwake)
            {
                _playRequested = false;
                Play();
            }
        }

        private void Fail(string message)
        {
            Debug.LogError("[Video] " + message);
            errorReceived?.Invoke(this, message);
        }
    }
}
