/// <summary>
/// Byte-backed pop-up kinds that start at 1, so the default value zero has no name.
/// </summary>
public enum PopUpTypes : byte
{
    GeneralInfo     = 1,
    Pause           = 2,
}
