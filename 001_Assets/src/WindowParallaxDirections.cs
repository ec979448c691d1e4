/// <summary>
/// Parallax directions given as signs, Left -1 and Right 1, so the default value zero has no name.
/// </summary>
public enum WindowParallaxDirections
{
    Left    = -1,
    Right   = 1
}
