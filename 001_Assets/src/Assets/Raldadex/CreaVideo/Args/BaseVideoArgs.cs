/*
 * Default playback and presentation settings for one video. By default it renders into a
 * RenderTexture, stretches to fit, shows the blocker and both buttons, starts as soon as it is
 * prepared, and plays once at normal speed and full alpha. Subclasses add the video source.
 */
using UnityEngine;
using UnityEngine.Video;

namespace Assets.Raldadex.CreaVideo.Args
{
    public class BaseVideoArgs
    {
        #region Constructors
        public BaseVideoArgs()
        {
            VideoRenderMode = VideoRenderMode.RenderTexture;
            VideoAspectRatio = VideoAspectRatio.Stretch;
            VideoSize = new Vector2(1920, 1080); //Sample resolution size
            ShowBackgroundBlocker = true;
            ShowPauseButton = true;
            ShowCloseButton = true;
            PlayImmediateWhenReady = true;
            VideoAlpha = 1.0f;
            
            IsLoop = false;
            PlaybackSpeed = 1.0f;
        }
        #endregion

        public VideoRenderMode VideoRenderMode { get; set; }

        public VideoAspectRatio VideoAspectRatio { get; set; }

        public Vector2 VideoSize { get; set; }


        public bool ShowBackgroundBlocker { get; set; }

        public bool ShowPauseButton { get; set; }

        public bool ShowCloseButton { get; set; }

        public bool PlayImmediateWhenReady { get; set; }
        
        public bool IsLoop { get; set; }

        public float VideoAlpha { get; set; }

        public float PlaybackSpeed { get; set; }
    }
}
