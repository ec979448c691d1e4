/*
 * Numbers episodes 1 to 4, so zero, the enum default, has no name.
 */
namespace GarbebexDll.Helpers.Enums
{
    public enum EpisodeTypes
    {
        Episode1 = 1,
        Episode2 = 2,
        Episode3 = 3,
        FinalEpisode = 4
    }
}
