/// <summary>
/// Byte-backed character particle kinds in steps of ten; the death variants start at 80, so 60 and
/// 70 are unassigned.
/// </summary>
public enum CharacterParticleTypes : byte
{
    None             = 0,

    Move             = 10,
    Jump             = 20,
    Slide            = 30,
    Push             = 40,
    Stand            = 50,


    DeadNormal       = 80,
    DeadFromHeat     = 90,
    DeadFromElectricity = 100,
    DeadFromExplosion = 110,

}
