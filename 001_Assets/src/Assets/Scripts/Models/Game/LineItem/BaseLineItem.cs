using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Models.Game.LineItem
{
    /// <summary>
    /// Wraps a LineRenderer and keeps its own copy of the points, because the renderer stores z
    /// while callers work in 2D.
    /// </summary>
    public class BaseLineItem : MonoBehaviour
    {
        /// <summary>
        /// LineRenderer instance.
        /// </summary>
        public LineRenderer LineRenderer;

        /// <summary>
        /// Hold the z value of line rendered points to sort object layer order by depth.
        /// </summary>
        [Range(-5, 5)]
        public int LineRendererZ;

        /// <summary>
        /// Mirrors the rendered positions in 2D.
        /// </summary>
        private List<Vector2> _rendererPoints = new List<Vector2>();

        /// <summary>
        /// Set line rendered on/off.
        /// </summary>
        /// <param name="status">Is on.</param>
        public void SetStatus(bool status)
        {
            LineRenderer.enabled = status;
        }

        /// <summary>
        /// Set material of line rendered gameobject.
        /// </summary>
        /// <param name="rendererMaterial">Material.</param>
        public void SetRendererMaterial(Material rendererMaterial)
        {
            LineRenderer.material = rendererMaterial;
        }

        /// <summary>
        /// Rendered operations to remove points and disable.
        /// </summary>
        public void ResetRenderer()
        {
            // Clears both the renderer and the copy of the points so they stay in sync.
            LineRenderer.positionCount = 0;
            LineRenderer.startColor = Color.white;
            LineRenderer.endColor = Color.white;

            _rendererPoints.Clear();
        }

        /// <summary>
        /// Set a point in line rendererer.
        /// </summary>
        /// <param name="currentIndex">Current index.</param>
        /// <param name="position">Position.</param>
        public void SetRendererPoint(int currentIndex, Vector2 position)
        {
            // Meant to be called with increasing indices starting at 0. The point is appended to
            // the list regardless of the index.
            LineRenderer.positionCount = currentIndex + 1;

            // The z value only controls depth ordering. The x and y values come from the position.
            var linePosition = new Vector3(position.x, position.y, LineRendererZ);
            LineRenderer.SetPosition(currentIndex, linePosition);

            _rendererPoints.Add(position);
        }

        /// <summary>
        /// Set group of points in line rendered.
        /// </summary>
        /// <param name="positions">Positions.</param>
        public void SetRendererPoints(List<Vector2> positions)
        {
            LineRenderer.positionCount = positions.Count;

            var linePositions = new List<Vector3>();

            foreach (var position in positions)
            {
                linePositions.Add(new Vector3(position.x, position.y, LineRendererZ));
            }

            LineRenderer.SetPositions(linePositions.ToArray());

            // The copy is taken so that later changes to the caller's list do not affect the
            // stored points.
            _rendererPoints = positions.ToList();
        }

        /// <summary>
        /// Get renderer points.
        /// </summary>
        /// <returns>Renderer points.</returns>
        public Vector2[] GetRendererPoints()
        {
            return _rendererPoints.ToArray();
        }
    }

    /// <summary>
    /// Class that defines collider line items, enumerator behaviours.
    /// </summary>
    public class ColliderLineItem : BaseLineItem
    {
        /// <summary>
        /// Collider instance.
        /// </summary>
        public EdgeCollider2D LineEdgeCollider;

        /// <summary>
        /// Whether if the collider is trigger.
        /// </summary>
        public bool IsColliderTrigger;

        /// <summary>
        /// Resets the collider and disables it.
        /// </summary>
        public void ResetCollider()
        {
            // Reset restores the collider defaults, so the trigger flag is reapplied. The collider
            // stays off until points are set.
            LineEdgeCollider.Reset();
            LineEdgeCollider.isTrigger = IsColliderTrigger;
            LineEdgeCollider.enabled = false;
        }

        /// <summary>
        /// Set point values of collider.
        /// </summary>
        /// <param name="points">Point values.</param>
        public void SetColliderPoints(Vector2[] points)
        {
            // An edge collider needs at least two points. Fewer points leave the collider
            // unchanged and disabled.
            if (points.Length < 2)
            {
                return;
            }

            LineEdgeCollider.points = points;
            LineEdgeCollider.enabled = true;
        }
    }
}
