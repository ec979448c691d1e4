/*
 * Video settings whose source is a URL string, which is null when built without one.
 */
namespace Assets.Raldadex.CreaVideo.Args
{
    public class VideoUrlArgs : BaseVideoArgs
    {
        public VideoUrlArgs()
        {
        }

        public VideoUrlArgs(string videoUrl)
        {
            VideoUrl = videoUrl;
        }

        public string VideoUrl { get; set; }
    }
}
