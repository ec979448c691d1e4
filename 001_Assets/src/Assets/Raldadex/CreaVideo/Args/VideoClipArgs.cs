/*
 * Video settings whose source is a Unity VideoClip asset; the parameterless form leaves the clip
 * null.
 */
using UnityEngine.Video;

namespace Assets.Raldadex.CreaVideo.Args
{
    public class VideoClipArgs : BaseVideoArgs
    {
        public VideoClipArgs()
        {
        }

        public VideoClipArgs(VideoClip videoClip)
        {
            VideoClip = videoClip;
        }

        public VideoClip VideoClip { get; set; }
    }
}
