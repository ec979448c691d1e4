/// <summary>
/// Sound-effect source kinds with explicit values that run without gaps from None at zero to 23.
/// The underlying type is int, unlike the byte-backed enums beside it. Because each value is
/// written out, inserting a member does not renumber the others.
/// </summary>
public enum EffectAudioSourceTypes {
    None            = 0,
    BallRolling     = 1,
    BoxCrash        = 2,
    CoinCollect     = 3,
    DoubleJump      = 4,
    FirstJump       = 5,
    BallDrift       = 6,
    BallFall        = 7,
    BoxPushing      = 8,
    BoxImpact       = 9,
    GeneralInGame   = 10,
    Death           = 11,
    CoinCollect2    = 12,
    CoinCollect3    = 13,
    GeneralGarbebex     = 14,
    GeneralGarbebex2    = 15,
    GeneralGarbebex3    = 16,
    Trampoline      = 17,
    CheckpointPass  = 18,
    ElectricCable   = 19,
    ButtonClick     = 20,
    FranceDeepEffects = 21,
    GarbebexSlide       = 22,
    HalloweenEffect = 23,
}
