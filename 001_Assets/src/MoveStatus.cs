/// <summary>
/// Byte-backed movement modes: Drift is zero, which makes it the default, and Roll is 1.
/// </summary>
public enum MoveStatus : byte
{
    Drift = 0,
    Roll  = 1,
}
