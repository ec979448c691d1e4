/// <summary>
/// Music clip identifiers with explicit, consecutive int values from None at zero to 22. They cover
/// the menu music, regional ambiance tracks and five Halloween tracks. Because each value is
/// written out, inserting a member does not renumber the others.
/// </summary>
public enum MusicAudioClipTypes
{
    None                = 0,

    MainMenu            = 1,
    Berimbau            = 2,
    Domestic            = 3,
    LaLaGarbebex            = 4,
    MelanGarbebex           = 5,
    BrazilAmbiance      = 6,
    BeachAmbiance       = 7,
    NightAmbiance       = 8,
    MexicoFest          = 9,
    MexicoHot           = 10,
    MexicoAmbiance1     = 11,
    MexicoAmbiance2     = 12,
    MexicoAmbiance3     = 13,
    FranceAmbiance1     = 14,
    FranceAmbiance2     = 15,
    FranceAmbiance3     = 16,
    FranceRain          = 17,
    Halloween1          = 18,
    Halloween2 = 19,
    Halloween3 = 20,
    Halloween4 = 21,
    Halloween5 = 22,
}
