/*
 * Audio settings that add a mute flag, off by default, to the base audio output mode.
 */
using UnityEngine.Video;

namespace Assets.Raldadex.CreaVideo.Args
{
    public class AudioSourceArgs : BaseAudioArgs
    {
        public AudioSourceArgs()
        {
            IsMute = false;
        }

        public bool IsMute { get; set; }
    }
}
