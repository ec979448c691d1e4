/*
 * Marks an electric cable as a deadly obstacle and starts its looping electric animation after a
 * random delay.
 */
using Assets.Scripts.Controllers.Animator.Electric;
using Assets.Scripts.Controllers.Common;
using GarbebexDll.Helpers.Enums;
using System;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Electric
{
    public class ElectricObstacleItem : BaseDieObstacleItem
    {
        public ElectricAnimatorController ElectricAnimatorController;

        protected override void Awake()
        {
            // base.Awake caches the game controller used for kills before the identity fields are
            // set.
            base.Awake();
            ObstacleId = (int)ObstacleTypes.ElectricCable;
            ObstacleType = ObstacleTypes.ElectricCable;
            Name = "ElectricCable";
            Description = "This is ElectricCable";
        }

        private void Start()
        {
            PlayAnimationWithRandomDelay();
        }

        private void PlayAnimationWithRandomDelay()
        {
            // The float overload picks a delay between 0 and 0.5 seconds, so cables placed
            // together start out of step.
            float delay = UnityEngine.Random.Range(0, .5f);
            CoroutineController.DoAfterGivenTime(delay, () =>
            {
                ElectricAnimatorController.PlayAnimation(ElectricAnimatorController.ElectricAnimationName, true, 0, true);
            });
        }
    }
}
