/// <summary>
/// Effect toggle states with implicit values: None is 0, On is 1 and Off is 2.
/// </summary>
public enum EffectStatus {
    None,
    On,
    Off
}
