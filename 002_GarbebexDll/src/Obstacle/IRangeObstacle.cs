/*
 * Contract for an obstacle exposing an integer range value that can be read and set.
 */
namespace GarbebexDll.Obstacle
{
    public interface IRangeObstacle
    {
        int Range { get; set; }
    }
}
