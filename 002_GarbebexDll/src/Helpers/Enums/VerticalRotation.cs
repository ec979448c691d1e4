/*
 * Stores a vertical direction as a sign, -1, 0 or +1, and None is the default.
 */
namespace GarbebexDll.Helpers.Enums
{
    public enum VerticalRotation
    {
        Down = -1,
        None = 0,
        Up = 1
    }
}
