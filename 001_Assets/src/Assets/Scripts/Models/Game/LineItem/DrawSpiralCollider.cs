using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Game.LineItem
{
    /// <summary>
    /// Class that define spiral-shaped colliders.
    /// </summary>
    [RequireComponent(typeof(ColliderLineItem))]
    public class DrawSpiralCollider : MonoBehaviour
    {
        /// <summary>
        /// Radius value of spiral collider.
        /// </summary>
        public float DrawRange;

        /// <summary>
        /// Number of points to draw spiral.
        /// </summary>
        public int DrawNumPoints;

        /// <summary>
        /// ColliderLineItem instance.
        /// </summary>
        private ColliderLineItem _colliderLineItem;

        #region -> MonoBehaviours
        private void Awake()
        {
            _colliderLineItem = GetComponent<ColliderLineItem>();
        }

        private void OnEnable() => DrawCollider();
        #endregion

        /// <summary>
        /// Draw spiral-shaped collider.
        /// </summary>
        private void DrawCollider()
        {
            var points = new List<Vector2>();

            // Covers three quarters of a turn across DrawNumPoints + 1 points. Example: 6 points
            // step by 45° from 0° to 270°.
            var angleStep = 1.5f * Mathf.PI / DrawNumPoints;
            var angle = 0f;

            for (var i = 0; i < DrawNumPoints + 1; i++)
            {
                // Stretching x by 1.05 makes the curve slightly wider than tall.
                var pointX = Mathf.Cos(angle) * DrawRange * 1.05f;
                var pointY = Mathf.Sin(angle) * DrawRange;

                angle += angleStep;

                var point = new Vector2(pointX, pointY);

                points.Add(point);
            }

            _colliderLineItem.SetColliderPoints(points.ToArray());
        }
    }
}
