/*
 * A byte-sized character type whose only member, Garbebex, takes Episode1's value, 1.
 */
namespace GarbebexDll.Helpers.Enums
{
    public enum CharacterTypes : byte
    {
        Garbebex = (byte) EpisodeTypes.Episode1,
    }
}
