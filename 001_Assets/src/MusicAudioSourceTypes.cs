/// <summary>
/// Music source slots: None is zero, then the main menu and the front and back in-game ambiance.
/// </summary>
public enum MusicAudioSourceTypes
{
    None = 0,
    MainMenu = 1,
    InGameFrontAmbiance = 2,
    InGameBackAmbiance = 3
}
