namespace Assets.Scripts.Behaviours.Characters.Abilities
{
    /// <summary>
    /// Represents an interface whose properties can be locked.
    /// </summary>
    public interface IControlLockable
    {
        // Determines if the associated ability can "take over" control of a player. 
        // For example, a "Look Ability" could wrench control away from the user if 
        // they were performing input (e.g. distracting bunnies). In this sense, this
        // method is designed to be used as a sort of mutex.
        bool ControlLock { get; set; }
    }
}
