/// <summary>
/// Ways to chain items, with explicit values: None is zero, Queue is 1 and Random is 2.
/// </summary>
public enum ChainMode
{
    None      = 0,

    Queue     = 1,
    Random    = 2,
}
