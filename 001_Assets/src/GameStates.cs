/// <summary>
/// Byte-backed game phases at 10, 20 and 30, so none of them has the value zero.
/// </summary>
public enum GameStates : byte
{
    BeforeGame = 10,
    GameCycle = 20,
    AfterGame = 30
}
