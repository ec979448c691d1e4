/*
 * A laser that also kills the character with the Scare death when its beam first hits it, testing
 * layers 9 through 14 and 20.
 */
using Assets.Scripts.Controllers.Game;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Laser
{
    public class KillingLaser : Laser
    {
        protected override int LayerMask => 1 << 9 | 1 << 10 | 1 << 11 | 1 << 12 | 1 << 13 | 1 << 14 | 1 << 20;

        protected override void ObjectHitEnter(ICollidable collidable)
        {
            base.ObjectHitEnter(collidable);
            if (collidable.ObjectType == ObjectTypes.Character)
            {
                Garbebex.Instance.GameController.KillCharacter(CharacterDeath.Scare);
            }
        }
    }
}
