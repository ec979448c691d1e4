/// <summary>
/// Byte-backed character states in steps of ten, from Stand at 10 to Leaning at 130, so no member
/// has the value zero.
/// </summary>
public enum CharacterStatus : byte
{
    Stand   = 10,
    Bored   = 20,
    Happy   = 30, 
    Move    = 40,
    Charge  = 50,
    Jump    = 60,
    Stick   = 70,
    Slide   = 80,
    Climb   = 90,
    Dead    = 100,
    Look    = 110,
    Pushing = 120,
    Leaning = 130,
}
