namespace Assets.Scripts.Models.User
{
    /// <summary>
    /// Represents the possible "roll controls" that could be selected by a user.
    /// </summary>
    public enum ControlScheme
    {
        /// <summary>
        /// Analog is 0, so an unset preference reads as Analog.
        /// </summary>
        Analog,
        Button
    }
}
