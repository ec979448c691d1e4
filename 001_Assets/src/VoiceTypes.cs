/// <summary>
/// Voice channel kinds: None is zero, Effect is 1 and Music is 2.
/// </summary>
public enum VoiceTypes
{
    None = 0,
    Effect = 1,
    Music = 2,
}
