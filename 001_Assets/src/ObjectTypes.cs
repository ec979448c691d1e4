/// <summary>
/// Byte-backed categories of game objects, consecutive from None at zero to SuperSpeedObject at 12.
/// </summary>
public enum ObjectTypes : byte
{
    None        = 0,

    Character   = 1,
    Ground      = 2,
    Wall        = 3,
    Ladder      = 4,
    Obstacle    = 5,
    Projectile  = 6,
    Trap        = 7,
    Coin        = 8,
    Tent        = 9,
    CheckPoint  = 10,
    DiePoint    = 11,
    SuperSpeedObject = 12,
}
