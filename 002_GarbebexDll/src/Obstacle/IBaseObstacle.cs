/*
 * Contract for an obstacle's identity: its type, numeric id, name and description, all settable.
 */
namespace GarbebexDll.Obstacle
{
    using GarbebexDll.Helpers.Enums;

    public interface IBaseObstacle
    {
        ObstacleTypes ObstacleType { get; set; }
        int ObstacleId { get; set; }
        string Name { get; set; }
        string Description { get; set; }
    }
}
