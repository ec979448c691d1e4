/*
 * Byte-backed list of the character's ability kinds, numbered in sequence from SuperSpeed at zero
 * to LoopRoll at 5.
 */
namespace Assets.Scripts.Behaviours.Characters.GarbebexCharacter
{
    public enum CharacterAbilityTypes : byte
    {
        SuperSpeed = 0,
        DoubleJump = 1,
        WallJump = 2,
        StickToWall = 3,
        LookAround = 4,
        LoopRoll = 5
    }
}
