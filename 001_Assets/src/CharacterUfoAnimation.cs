/// <summary>
/// Byte-backed UFO animation kinds: None is zero, and the two others are 120 and 121.
/// </summary>
public enum CharacterUfoAnimation : byte
{
	None = 0,

	Realization = 120,
	PullStart = 121
}
