/*
 * Contract for an obstacle carrying an integer cooldown that implementers can read and set.
 */
namespace GarbebexDll.Obstacle
{
    public interface ICooldownObstacle
    {
        int Cooldown { get; set; }
    }
}
