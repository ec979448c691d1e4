namespace Assets.Scripts.Helpers.Common
{
    /// <summary>
    /// Represents the three possible states of a level completion result:
    /// 1) None, at the start.
    /// 2) Failure, if GarbebexStatus is DEAD.
    /// 3) Success, if the character passes the train station event.
    /// </summary>
    public enum LevelResults
    {
        /// <summary>
        /// None is 0, so a fresh field starts out unresolved; Failed is 1 and Succeeded is 2.
        /// </summary>
        None,
        Failed,
        Succeeded
    }
}
