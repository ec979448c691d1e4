/*
 * Inspector component that creates a new event calling SetActive(Boolean) on GameObject each time
 * the chain is built.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ChainableEventSystem.Holders
{
    public class GameObjectActivenessChainableEventHolder : ChainableEventHolder
    {
        public GameObject GameObject;
        public bool Boolean;

        public override IChainableEvent GetChainableEvent()
        {
            return new GameObjectActivenessChainableEvent(GameObject, Boolean);
        }
    }
}
