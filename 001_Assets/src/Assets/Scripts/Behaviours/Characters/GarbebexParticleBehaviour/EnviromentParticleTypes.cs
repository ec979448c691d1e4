/*
 * Byte-backed kinds of environment particle, spaced in steps of ten, with None as zero.
 */
namespace Assets.Scripts.Behaviours.Characters.GarbebexParticleBehaviour
{
    public enum EnviromentParticleTypes : byte
    {
        None = 0,
        Coin = 10,
        CheckPoint = 20
    }
}
