/*
 * Stores a horizontal direction as a sign, -1, 0 or +1, and None is the default.
 */
namespace GarbebexDll.Helpers.Enums
{
    public enum HorizontalRotation
    {
        Left = -1,
        None = 0,
        Right = 1
    }
}
