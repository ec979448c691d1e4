/*
 * Adds a Vector3-to-Vector2 conversion as an extension method, called as position.ToVector2().
 */
namespace GarbebexDll.Helpers.Extensions
{
    using UnityEngine;

    public static class VectorExtensions
    {
        /// <summary>
        /// Drops the z component.
        /// </summary>
        public static Vector2 ToVector2(this Vector3 vector3)
        {
            return new Vector2(vector3.x, vector3.y);
        }
    }
}
