/// <summary>
/// Byte-backed parallax screens that start with Settings at 1, so no member is zero; the episodes
/// run from 3 to 9.
/// </summary>
public enum ParallaxWindows : byte
{
    Settings        = 1,


    MainMenu        = 2, 
    Episode1        = 3,
    Episode2        = 4,
    Episode3        = 5,
    Episode4        = 6,
    Episode5        = 7,
    Episode6        = 8,
    Episode7        = 9,
}
