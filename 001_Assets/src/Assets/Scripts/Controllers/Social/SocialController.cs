using Assets.Raldadex;

namespace Assets.Scripts.Controllers.Social
{
    /// <summary>
    /// Only reachable through Initialize, which builds a new instance with its own LorlaNia on
    /// every call.
    /// </summary>
    public class SocialController
    {
        public LorlaNia LorlaNia;
        private SocialController()
        {
            LorlaNia = new Assets.Raldadex.LorlaNia();
        }

        public static SocialController Initialize()
        {
            return new SocialController();
        }
    }
}
