/// <summary>
/// Byte-backed animation kinds: None is zero, Close is 1, and Open implicitly follows as 2.
/// </summary>
public enum AnimationTypes : byte {

    None  = 0,

    Close = 1,
    Open,
}
