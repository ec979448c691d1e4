/// <summary>
/// Byte-backed main window identifiers, from MainMenu at zero to Game at 3.
/// </summary>
public enum MainWindows : byte
{
    MainMenu = 0, 
    Settings = 1,
    LevelSelect = 2,
    Game = 3,
}
