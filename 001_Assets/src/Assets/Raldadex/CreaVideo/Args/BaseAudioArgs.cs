/*
 * Holds the audio output mode for a video, which starts as AudioSource output unless the caller
 * changes it.
 */
using UnityEngine.Video;

namespace Assets.Raldadex.CreaVideo.Args
{
    public class BaseAudioArgs
    {
        public BaseAudioArgs()
        {
            VideoAudioOutputMode = VideoAudioOutputMode.AudioSource;
        }

        public VideoAudioOutputMode VideoAudioOutputMode { get; set; }
    }
}
