/*
 * Contract for objects that report an ObjectTypes category, receive Unity's 2D collision-entry and
 * trigger-entry callbacks, and expose a raycasting hook.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable
{
    public interface ICollidable
    {
        ObjectTypes ObjectType { get; }
        void OnCollisionEnter2D(Collision2D collision2D);
        void OnTriggerEnter2D(Collider2D otherCollider2D);
        // Call raycasting every frame in update.
        void RaycastOperations();
    }
}
