/*
 * Tags a die obstacle as the nail type by setting its id, type, name and description once the base
 * Awake has run.
 */
using GarbebexDll.Helpers.Enums;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Nail
{
    /// <summary>
    /// Class that defines nail obstacle behaviours.
    /// </summary>
    public class NailObstacleItem : BaseDieObstacleItem
    {
        #region -> MonoBehaviours
        protected override void Awake()
        {
            base.Awake();

            ObstacleId = (int)ObstacleTypes.Nail;
            ObstacleType = ObstacleTypes.Nail;
            Name = "Nail";
            Description = "This is Nail";
        }
        #endregion
    }
}
