/// <summary>
/// Byte-backed causes of character death, numbered in sequence from None at zero to Barrel at 5.
/// </summary>
public enum CharacterDeath : byte
{
    None = 0,
    Heat = 1,
    Burst = 2,
    Electrocution = 3,
    Scare = 4,
    Barrel = 5,
}
