namespace Assets.Scripts.Behaviours.Characters.GarbebexCharacter
{
    /// <summary>
    /// The character Garbebex.
    /// </summary>
    public class GarbebexCharacterBehaviour : BaseCharacterBehaviour
    {
    }
}
