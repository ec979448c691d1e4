// Stand-in for the rest of the Unity engine the helpers use, plain: hinge joints (connections only,
// no solver), line renderers, 2D rays, edge colliders, 3D trigger colliders and the
// immediate-mode GUI's labels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray2D
    {
        private Vector2 _direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector2 origin { get; set; }
        public Vector2 direction { get { return _direction; } set { _direction = value.normalized; } }

        public Vector2 GetPoint(float distance) { return origin + _direction * distance; }
    }

    /// <summary>
    /// A joint between two bodies; there is no joint solver, so it only records the connection.
    /// </summary>
    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
        public Vector3 GetPosition(int index) { return _positions[index]; }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
        }
    }

    /// <summary>
    /// A chain of segments through its points, in its transform's space.
    /// </summary>
    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-.5f, 0f), new Vector2(.5f, 0f) };

        public Vector2[] points
        {
            get { return _points.ToArray(); }
            set { _points = value.ToArray(); }
        }

        public int pointCount { get { return _points.Length; } }

        public void Reset()
        {
            _points = new[] { new Vector2(-.5f, 0f), new Vector2(.5f, 0f) };
            offset = Vector2.zero;
            isTrigger = false;
        }

        internal Vector2[] WorldPoints { get { return _points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray(); } }

        internal override void GetBox(out Vector2 min, out Vector2 max)
        {
            var world = WorldPoints;
            min = new Vector2(world.Min(p => p.x), world.Min(p => p.y));
            max = new Vector2(world.Max(p => p.x), world.Max(p => p.y));
        }

        internal static Vector2 Closest(Vector2 a, Vector2 b, Vector2 point)
        {
            var ab = b - a;
            var t = ab.sqrMagnitude < 1e-12f ? 0f : Mathf.Clamp01(Vector2.Dot(point - a, ab) / ab.sqrMagnitude);
            return a + ab * t;
        }

        /// <summary>
        /// The segments have no thickness here, since this stub has no edgeRadius; in Unity an edge
        /// collider with a non-zero edgeRadius also touches shapes within that distance of its
        /// segments.
        /// </summary>
        internal override bool OverlapsCircle(Vector2 center, float radius)
        {
            var world = WorldPoints;
            for (var i = 1; i < world.Length; i++)
                if ((Closest(world[i - 1], world[i], center) - center).sqrMagnitude <= radius * radius)
                    return true;
            return false;
        }

        internal override bool OverlapsBox(Vector2 boxMin, Vector2 boxMax)
        {
            var world = WorldPoints;
            for (var i = 1; i < world.Length; i++)
                if (SegmentHitsBox(world[i - 1], world[i], boxMin, boxMax))
                    return true;
            return false;
        }

        private static bool SegmentHitsBox(Vector2 a, Vector2 b, Vector2 min, Vector2 max)
        {
            var t0 = 0f;
            var t1 = 1f;
            var d = b - a;
            for (var axis = 0; axis < 2; axis++)
            {
                if (Mathf.Abs(d[axis]) < 1e-9f)
                {
                    if (a[axis] < min[axis] || a[axis] > max[axis])
                        return false;
                    continue;
                }
                var ta = (min[axis] - a[axis]) / d[axis];
                var tb = (max[axis] - a[axis]) / d[axis];
                t0 = Mathf.Max(t0, Mathf.Min(ta, tb));
                t1 = Mathf.Min(t1, Mathf.Max(ta, tb));
                if (t0 > t1)
                    return false;
            }
            return true;
        }

        internal override float RayDistance(Vector2 origin, Vector2 direction, out Vector2 normal)
        {
            normal = Vector2.zero;
            var best = -1f;
            var world = WorldPoints;
            for (var i = 1; i < world.Length; i++)
            {
                var segment = world[i] - world[i - 1];
                var denominator = direction.x * segment.y - direction.y * segment.x;
                if (Mathf.Abs(denominator) < 1e-9f)
                    continue;
                var toStart = world[i - 1] - origin;
                var t = (toStart.x * segment.y - toStart.y * segment.x) / denominator;
                var u = (toStart.x * direction.y - toStart.y * direction.x) / denominator;
                if (t < 0f || u < 0f || u > 1f || best >= 0f && t >= best)
                    continue;
                best = t;
                normal = new Vector2(-segment.y, segment.x).normalized;
                if (Vector2.Dot(normal, direction) > 0f)
                    normal = -normal;
            }
            return best;
        }

        /// <summary>
        /// How far and which way a box must move to stand clear of the segments.
        /// </summary>
        internal Vector2 PushOut(Vector2 boxMin, Vector2 boxMax)
        {
            var center = (boxMin + boxMax) * .5f;
            var half = (boxMax - boxMin) * .5f;
            var push = Vector2.zero;
            var world = WorldPoints;
            for (var i = 1; i < world.Length; i++)
            {
                if (!SegmentHitsBox(world[i - 1], world[i], boxMin, boxMax))
                    continue;
                var closest = Closest(world[i - 1], world[i], center);
                var away = center - closest;
                var distance = away.magnitude;
                var direction = distance > 1e-6f ? away / distance : new Vector2(-(world[i] - world[i - 1]).y, (world[i] - world[i - 1]).x).normalized;
                var reach = Mathf.Abs(direction.x) * half.x + Mathf.Abs(direction.y) * half.y;
                var depth = reach - distance;
                if (depth > push.magnitude)
                    push = direction * depth;
            }
            return push;
        }
    }

    /// <summary>
    /// A 3D collider: a box around its transform, for triggers only.
    /// </summary>
    public class Collider : Component
    {
        internal static readonly List<Collider> All = new List<Collider>();
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public Bounds bounds
        {
            get
            {
                // The box sits on the transform's position and is scaled by lossyScale, but it
                // ignores rotation and has no centre offset. Unity's bounds is the world-space box
                // around the rotated collider, and Unity keeps size and center on BoxCollider, not
                // on Collider.
                var scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)));
            }
        }

        internal override void OnAttached() { All.Add(this); }
        internal override void OnDetached() { All.Remove(this); }

        static Collider()
        {
            PlayerLoop.PhysicsStep += step =>
            {
                var active = All.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
                var now = new HashSet<(Collider, Collider)>();
                // A trigger pair here needs only one trigger, no Rigidbody, unlike Unity, where
                // one of the two must also have a Rigidbody. This stub sends only OnTriggerEnter
                // and OnTriggerExit, never Unity's OnTriggerStay, which is sent on each physics
                // step the pair stays in contact.
                for (var i = 0; i < active.Length; i++)
                    for (var j = i + 1; j < active.Length; j++)
                        if ((active[i].isTrigger || active[j].isTrigger) && Overlap(active[i].bounds, active[j].bounds))
                            now.Add((active[i], active[j]));
                foreach (var pair in now.Where(p => !_touching.Contains(p)))
                    Send(pair, "OnTriggerEnter");
                foreach (var pair in _touching.Where(p => !now.Contains(p)).ToArray())
                    if (pair.Item1 && pair.Item2)
                        Send(pair, "OnTriggerExit");
                _touching = now;
            };
            PlayerLoop.Reseted += () =>
            {
                All.Clear();
                _touching.Clear();
            };
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
        }

        private static void Send((Collider, Collider) pair, string message)
        {
            foreach (var behaviour in pair.Item1.gameObject.GetComponents<MonoBehaviour>())
                Messages.Send(behaviour, message, pair.Item2);
            foreach (var behaviour in pair.Item2.gameObject.GetComponents<MonoBehaviour>())
                Messages.Send(behaviour, message, pair.Item1);
        }
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// The immediate-mode GUI: labels drawn in OnGUI are kept for the frame.
    /// </summary>
    public static class GUI
    {
        private static readonly List<string> FrameLabels = new List<string>();

        public static Color color { get; set; } = Color.white;

        public static IReadOnlyList<string> Labels { get { return FrameLabels; } }

        /// <summary>
        /// Only the text is kept; position and GUI.color are ignored and nothing is drawn, whereas
        /// Unity draws the label in the given rectangle.
        /// </summary>
        public static void Label(Rect position, string text) { FrameLabels.Add(text); }

        internal static void BeginFrame() { FrameLabels.Clear(); }
    }
}
