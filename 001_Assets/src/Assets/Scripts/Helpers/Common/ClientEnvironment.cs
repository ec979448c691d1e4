namespace Assets.Scripts.Helpers.Common
{
    /// <summary>
    /// Represents the possible enviroments a client could be running its apps on.
    /// </summary>
    public enum ClientEnvironment
    {
        /// <summary>
        /// Development is 0 and is therefore the default environment.
        /// </summary>
        Development,
        Release,
        Local
    }
}
