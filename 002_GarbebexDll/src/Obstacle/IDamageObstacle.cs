/*
 * Contract for an obstacle exposing an integer damage value that can be read and set.
 */
namespace GarbebexDll.Obstacle
{
    public interface IDamageObstacle
    {
        int Damage { get; set; }
    }
}
