using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Game.LineItem
{
    /// <summary>
    /// Class that define circle-shaped colliders.
    /// </summary>
    [RequireComponent(typeof(ColliderLineItem))]
    public class DrawCircleCollider : MonoBehaviour
    {
        /// <summary>
        /// Radius value of circle collider.
        /// </summary>
        public float DrawRange;

        /// <summary>
        /// Number of points to draw circle.
        /// </summary>
        public int DrawNumPoints;

        /// <summary>
        /// ColliderLineItem instance.
        /// </summary>
        private ColliderLineItem _colliderLineItem;

        #region -> MonoBehaviours
        /// <summary>
        /// The component is guaranteed by RequireComponent.
        /// </summary>
        private void Awake()
        {
            _colliderLineItem = GetComponent<ColliderLineItem>();
        }

        /// <summary>
        /// The circle is rebuilt whenever the object is enabled, so inspector changes apply on
        /// re-enable.
        /// </summary>
        private void OnEnable() => DrawCollider();
        #endregion

        /// <summary>
        /// Draw circle-shaped collider.
        /// </summary>
        private void DrawCollider()
        {
            var points = new List<Vector2>();

            // Uses DrawNumPoints + 1 points, so the last point repeats the first and closes the
            // loop. Example: 4 points give 5, at 0°, 90°, 180°, 270° and 360°.
            // The point count is capped at 156, the closing point included.
            var angleStep = Mathf.PI * 2 / Mathf.Min(DrawNumPoints, 155);
            var angle = 0f;

            for (var i = 0; i < Mathf.Min(DrawNumPoints, 155) + 1; i++)
            {
                if (i >= 156) break;

                // The points are local to the collider's transform and centred on it.
                var pointX = Mathf.Cos(angle) * DrawRange;
                var pointY = Mathf.Sin(angle) * DrawRange;

                angle += angleStep;

                var point = new Vector2(pointX, pointY);

                points.Add(point);
            }

            _colliderLineItem.SetColliderPoints(points.ToArray());
        }
    }
}
