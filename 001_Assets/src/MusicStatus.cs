/// <summary>
/// Music toggle states with implicit values: None is 0, On is 1 and Off is 2.
/// </summary>
public enum MusicStatus {
    None,
    On,
    Off
}
