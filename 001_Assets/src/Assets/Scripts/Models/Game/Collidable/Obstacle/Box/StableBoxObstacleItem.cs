/*
 * Adds push audio to the base box: each game-cycle physics step compares x with the last recorded
 * position, and when it changed while the current character is pushing, the pushing effect starts
 * once until the movement stops.
 */
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.Box
{
    public class StableBoxObstacleItem : BaseBoxObstacleItem
    {
        private Vector3 _lastPos;
        private bool _isPlaying;
        private float _threshold;

        protected override void FixedUpdate()
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            var delta = transform.position - _lastPos;
            if (delta.x > _threshold || delta.x < -_threshold)
            {
                _lastPos = transform.position;
                if (!_isPlaying && Garbebex.Instance.GameController.CurrentCharacterBehaviour.CurrentStatus == CharacterStatus.Pushing)
                {
                    _isPlaying = true;
                    GarbebexAudioController.Instance.PlayBoxPushingEffect(true);
                }
            }
            else if (_isPlaying)
            {
                _isPlaying = false;
            }

            // Runs last, so the base records this step's position after the movement check.
            base.FixedUpdate();
        }
    }
}
