/*
 * Chainable event that calls SetActive with the given value on a GameObject when begun; it
 * inherits IsOver of true, so the chainer removes it in the frame it begins.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem
{
    public class GameObjectActivenessChainableEvent : ChainableEvent
    {
        private readonly GameObject _gameObject;
        private readonly bool _active;

        public GameObjectActivenessChainableEvent(GameObject gameObject, bool active)
        {
            _gameObject = gameObject;
            _active = active;
        }

        public override void Begin()
        {
            base.Begin();

            _gameObject.SetActive(_active);
        }
    }
}
