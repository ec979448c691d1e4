/*
 * Pairs one video's settings with its audio settings; the controller queues and prepares these.
 */
namespace Assets.Raldadex.CreaVideo.Args
{
    public class PlayVideoArgs
    {
        public PlayVideoArgs()
        {
            // Both parts start as base defaults, so a caller that replaces only one still has a
            // non-null other part.
            VideoArgs = new BaseVideoArgs();
            AudioArgs = new BaseAudioArgs();
        }

        public BaseVideoArgs VideoArgs { get; set; }

        public BaseAudioArgs AudioArgs { get; set; }
    }
}
