namespace Assets.Scripts.Behaviours.Characters.Abilities
{
    /// <summary>
    /// This interface defines an ability that can be conditionally based on a priority system. 
    /// This means that a "conditional ability" is only actived when it pertinent to the current 
    /// situation. For example, the ability for jumping is strictly conditional on the player's 
    /// proximity to the ground. It would not be desirable to permit a user to continuously execute 
    /// the jump command without any constraints whatsoever.
    /// </summary>
    public interface IConditionalAbility
    {
        /// <summary>
        /// Determines if an ability can be executed based on the current state of the character.
        /// If this condition is not met, execute should have no effect. This is a lazy property
        /// and is recomputed upon each retrieval.
        /// </summary>
        bool CanPerform { get; }
    }
}
