using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable
{
    /// <summary>
    /// Base of every object that takes part in the game's collisions and tells what it is.
    /// </summary>
    public abstract class CollidableObject : MonoBehaviour, ICollidable
    {
        public abstract ObjectTypes ObjectType { get; }

        public abstract void OnCollisionEnter2D(Collision2D collision2D);

        public abstract void OnTriggerEnter2D(Collider2D otherCollider2D);

        public abstract void RaycastOperations();
    }
}
