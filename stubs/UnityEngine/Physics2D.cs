// Stand-in for the Unity engine's 2D physics, plain and not a physics engine: bodies move by
// velocity and gravity each fixed step, colliders are axis-aligned boxes and circles, a moving
// body is pushed out of solid colliders on the shallow axis, and overlapping pairs raise the
// trigger and collision messages. Queries answer from the same shapes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    public enum RigidbodySleepMode2D
    {
        NeverSleep = 0,
        StartAwake = 1,
        StartAsleep = 2
    }

    public enum CollisionDetectionMode2D
    {
        Discrete = 0,
        Continuous = 1
    }

    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
        /// <summary>
        /// Nothing in this stub reads friction or bounciness, so contacts only stop motion into a
        /// surface and never bounce or slide with drag. Unity applies both material values in its
        /// contact solver.
        /// </summary>
        public float bounciness { get; set; }
    }

    public sealed class Rigidbody2D : Component
    {
        private RigidbodyType2D _bodyType;
        [NonSerialized] internal Vector2 _force;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        /// <summary>
        /// Angular drag is stored, but the step turns the body by angularVelocity without ever
        /// reducing it. Unity uses angular drag to slow rotation over time.
        /// </summary>
        public float angularDrag { get; set; } = 0.05f;
        public bool simulated { get; set; } = true;
        public RigidbodyConstraints2D constraints { get; set; }
        /// <summary>
        /// The sleep mode, collision detection mode and interpolation are only stored. The step
        /// always moves the body in one discrete jump and never interpolates the transform. In
        /// Unity, Continuous detection sweeps fast bodies to stop tunneling, and interpolation
        /// smooths rendering between physics steps.
        /// </summary>
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public RigidbodyType2D bodyType
        {
            get { return _bodyType; }
            set
            {
                _bodyType = value;
                if (value == RigidbodyType2D.Static)
                    velocity = Vector2.zero;
            }
        }

        public bool isKinematic
        {
            get { return _bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        internal bool IsActive { get { return simulated && gameObject.activeInHierarchy && !_destroyed; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force / mass;
            else
                _force += force;
        }

        /// <summary>
        /// Both moves set the transform at once, with no sweep. Unity instead applies MovePosition
        /// and MoveRotation during the next physics update, and a kinematic body there still makes
        /// contacts along the way.
        /// </summary>
        public void MovePosition(Vector2 target) { position = target; }
        public void MoveRotation(float angle) { rotation = angle; }
        public void WakeUp() { }
        public void Sleep() { velocity = Vector2.zero; }
        /// <summary>
        /// Both answers are fixed, and WakeUp does nothing, so a body in this stub never reports
        /// sleeping. Unity returns the body's real sleep state, which changes as it comes to rest
        /// or is woken.
        /// </summary>
        public bool IsAwake() { return true; }
        public bool IsSleeping() { return false; }

        internal override void OnAttached() { Physics2D.Bodies.Add(this); }
        internal override void OnDetached() { Physics2D.Bodies.Remove(this); }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public bool usedByEffector { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        internal bool IsActive { get { return enabled && !_destroyed && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>
        /// The world box around the shape.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                GetBox(out var min, out var max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal abstract void GetBox(out Vector2 min, out Vector2 max);

        internal virtual bool OverlapsCircle(Vector2 center, float radius)
        {
            GetBox(out var min, out var max);
            var closest = new Vector2(Mathf.Clamp(center.x, min.x, max.x), Mathf.Clamp(center.y, min.y, max.y));
            return (closest - center).sqrMagnitude <= radius * radius;
        }

        internal virtual bool OverlapsBox(Vector2 boxMin, Vector2 boxMax)
        {
            GetBox(out var min, out var max);
            return min.x <= boxMax.x && max.x >= boxMin.x && min.y <= boxMax.y && max.y >= boxMin.y;
        }

        public bool OverlapPoint(Vector2 point) { return OverlapsCircle(point, 0f); }

        /// <summary>
        /// Distance along the ray to the shape, or -1; the normal faces the ray.
        /// </summary>
        internal virtual float RayDistance(Vector2 origin, Vector2 direction, out Vector2 normal)
        {
            GetBox(out var min, out var max);
            normal = Vector2.zero;
            var tMin = float.NegativeInfinity;
            var tMax = float.PositiveInfinity;
            for (var axis = 0; axis < 2; axis++)
            {
                if (Mathf.Abs(direction[axis]) < 1e-8f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                        return -1f;
                    continue;
                }
                var t1 = (min[axis] - origin[axis]) / direction[axis];
                var t2 = (max[axis] - origin[axis]) / direction[axis];
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = Vector2.zero;
                    normal[axis] = -Mathf.Sign(direction[axis]);
                }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                    return -1f;
            }
            if (tMax < 0f)
                return -1f;
            return Mathf.Max(tMin, 0f);
        }

        public bool IsTouching(Collider2D collider) { return Physics2D.IsTouching(this, collider); }

        public bool IsTouchingLayers(int layerMask = -1) { return Physics2D.IsTouchingLayers(this, layerMask); }

        internal override void OnAttached() { Physics2D.Colliders.Add(this); }
        internal override void OnDetached() { Physics2D.Colliders.Remove(this); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public float edgeRadius { get; set; }

        /// <summary>
        /// The result is the axis-aligned box around the four transformed corners, so a rotated box
        /// collides and answers queries as its larger bounding box. edgeRadius is also ignored.
        /// Unity keeps the box oriented, and edgeRadius rounds its corners and grows it by that
        /// radius.
        /// </summary>
        internal override void GetBox(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            var half = size * 0.5f;
            for (var i = 0; i < 4; i++)
            {
                var corner = (Vector2)transform.TransformPoint(offset + new Vector2(i % 2 == 0 ? -half.x : half.x, i < 2 ? -half.y : half.y));
                min = new Vector2(Mathf.Min(min.x, corner.x), Mathf.Min(min.y, corner.y));
                max = new Vector2(Mathf.Max(max.x, corner.x), Mathf.Max(max.y, corner.y));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal Vector2 Center { get { return transform.TransformPoint(offset); } }

        internal float WorldRadius
        {
            get { var scale = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)); }
        }

        internal override void GetBox(out Vector2 min, out Vector2 max)
        {
            var r = WorldRadius;
            min = Center - new Vector2(r, r);
            max = Center + new Vector2(r, r);
        }

        internal override bool OverlapsCircle(Vector2 center, float radius)
        {
            var distance = WorldRadius + radius;
            return (center - Center).sqrMagnitude <= distance * distance;
        }

        internal override bool OverlapsBox(Vector2 boxMin, Vector2 boxMax)
        {
            var c = Center;
            var closest = new Vector2(Mathf.Clamp(c.x, boxMin.x, boxMax.x), Mathf.Clamp(c.y, boxMin.y, boxMax.y));
            return (closest - c).sqrMagnitude <= WorldRadius * WorldRadius;
        }

        internal override float RayDistance(Vector2 origin, Vector2 direction, out Vector2 normal)
        {
            normal = Vector2.zero;
            var toOrigin = origin - Center;
            var r = WorldRadius;
            var b = Vector2.Dot(toOrigin, direction);
            var c = toOrigin.sqrMagnitude - r * r;
            if (c <= 0f)
                return 0f;
            var discriminant = b * b - c;
            if (discriminant < 0f || b > 0f)
                return -1f;
            var t = -b - Mathf.Sqrt(discriminant);
            normal = (origin + direction * t - Center).normalized;
            return t;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public float separation { get; internal set; }
    }

    /// <summary>
    /// A collision as one of its two colliders sees it: collider is the other one.
    /// </summary>
    public class Collision2D
    {
        internal ContactPoint2D[] _contacts;

        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public Rigidbody2D otherRigidbody { get { return otherCollider.attachedRigidbody; } }
        public GameObject gameObject { get { return transform.gameObject; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
        public Vector2 relativeVelocity { get; internal set; }
        /// <summary>
        /// The value here is always true. In Unity it tells whether the collision response is
        /// enabled, and it can be false, for example when an effector turns the contact off.
        /// </summary>
        public bool enabled { get { return true; } }
        public ContactPoint2D[] contacts { get { return _contacts.ToArray(); } }
        public int contactCount { get { return _contacts.Length; } }

        public ContactPoint2D GetContact(int index) { return _contacts[index]; }

        public int GetContacts(ContactPoint2D[] contacts)
        {
            var count = Math.Min(contacts.Length, _contacts.Length);
            Array.Copy(_contacts, contacts, count);
            return count;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        private const float ContactTolerance = 0.01f;

        internal static readonly List<Rigidbody2D> Bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> Colliders = new List<Collider2D>();
        private static readonly HashSet<(int, int)> IgnoredLayers = new HashSet<(int, int)>();
        private static readonly HashSet<(Collider2D, Collider2D)> IgnoredPairs = new HashSet<(Collider2D, Collider2D)>();
        private static Dictionary<(Collider2D, Collider2D), Contact> _contacts = new Dictionary<(Collider2D, Collider2D), Contact>();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        private sealed class Contact
        {
            public bool Trigger;
            public Vector2 Normal;
            public Vector2 Point;
            public Vector2 RelativeVelocity;
        }

        static Physics2D()
        {
            PlayerLoop.PhysicsStep += Simulate;
            PlayerLoop.Reseted += () =>
            {
                Bodies.Clear();
                Colliders.Clear();
                IgnoredPairs.Clear();
                _contacts.Clear();
            };
        }

        #region Settings

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
                IgnoredLayers.Add(key);
            else
                IgnoredLayers.Remove(key);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return IgnoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
            {
                IgnoredPairs.Add((collider1, collider2));
                IgnoredPairs.Add((collider2, collider1));
            }
            else
            {
                IgnoredPairs.Remove((collider1, collider2));
                IgnoredPairs.Remove((collider2, collider1));
            }
        }

        private static bool CanCollide(Collider2D a, Collider2D b)
        {
            return !GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) && !IgnoredPairs.Contains((a, b));
        }

        #endregion

        #region Simulation

        /// <summary>
        /// One fixed step: move the bodies, push them out of solids, then raise the messages.
        /// </summary>
        public static void Simulate(float step)
        {
            var bodies = Bodies.Where(b => b.IsActive && b.bodyType != RigidbodyType2D.Static).ToArray();
            var preVelocities = new Dictionary<Rigidbody2D, Vector2>();
            foreach (var body in bodies)
            {
                var velocity = body.velocity;
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    velocity += (gravity * body.gravityScale + body._force / body.mass) * step;
                    velocity *= 1f / (1f + body.drag * step);
                }
                body._force = Vector2.zero;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                    velocity.x = 0f;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                    velocity.y = 0f;
                body.velocity = velocity;
                preVelocities[body] = velocity;
                body.position += velocity * step;
                if (!body.freezeRotation && body.angularVelocity != 0f)
                    body.rotation += body.angularVelocity * step;
            }
            for (var iteration = 0; iteration < 3; iteration++)
                foreach (var body in bodies.Where(b => b.bodyType == RigidbodyType2D.Dynamic))
                    PushOut(body);
            RaiseMessages(bodies, preVelocities);
        }

        private static IEnumerable<Collider2D> SolidCollidersOf(Rigidbody2D body)
        {
            return Colliders.Where(c => c.IsActive && !c.isTrigger && c.attachedRigidbody == body).ToArray();
        }

        private static void PushOut(Rigidbody2D body)
        {
            foreach (var own in SolidCollidersOf(body))
                foreach (var other in Colliders.ToArray())
                {
                    if (!other.IsActive || other.isTrigger || !CanCollide(own, other))
                        continue;
                    var otherBody = other.attachedRigidbody;
                    if (otherBody == body)
                        continue;
                    own.GetBox(out var minA, out var maxA);
                    if (other is EdgeCollider2D edge)
                    {
                        var push = edge.PushOut(minA, maxA);
                        if (push.sqrMagnitude > 0f)
                        {
                            body.position += push;
                            var normal = push.normalized;
                            var into = Vector2.Dot(body.velocity, normal);
                            if (into < 0f)
                                body.velocity -= normal * into;
                        }
                        continue;
                    }
                    other.GetBox(out var minB, out var maxB);
                    var overlapX = Mathf.Min(maxA.x, maxB.x) - Mathf.Max(minA.x, minB.x);
                    var overlapY = Mathf.Min(maxA.y, maxB.y) - Mathf.Max(minA.y, minB.y);
                    if (overlapX <= 0f || overlapY <= 0f || !own.OverlapsBox(minB, maxB) || !other.OverlapsBox(minA, maxA))
                        continue;
                    var axis = overlapX < overlapY ? 0 : 1;
                    var direction = Mathf.Sign((minA + maxA)[axis] - (minB + maxB)[axis]);
                    var depth = axis == 0 ? overlapX : overlapY;
                    // A body frozen on the axis holds like a static one there.
                    var frozen = axis == 0 ? RigidbodyConstraints2D.FreezePositionX : RigidbodyConstraints2D.FreezePositionY;
                    var ownFrozen = (body.constraints & frozen) != 0;
                    var dynamicOther = otherBody != null && otherBody.IsActive && otherBody.bodyType == RigidbodyType2D.Dynamic && (otherBody.constraints & frozen) == 0;
                    var share = dynamicOther ? ownFrozen ? 0f : otherBody.mass / (body.mass + otherBody.mass) : 1f;
                    var move = Vector2.zero;
                    move[axis] = direction * depth;
                    body.position += move * share;
                    var velocity = body.velocity;
                    if (dynamicOther)
                    {
                        otherBody.position -= move * (1f - share);
                        var otherVelocity = otherBody.velocity;
                        if ((velocity[axis] - otherVelocity[axis]) * direction < 0f)
                        {
                            var shared = ownFrozen ? 0f : (velocity[axis] * body.mass + otherVelocity[axis] * otherBody.mass) / (body.mass + otherBody.mass);
                            velocity[axis] = shared;
                            otherVelocity[axis] = shared;
                            otherBody.velocity = otherVelocity;
                        }
                    }
                    else if (velocity[axis] * direction < 0f)
                    {
                        var otherVelocity = otherBody != null ? otherBody.velocity : Vector2.zero;
                        velocity[axis] = otherVelocity[axis];
                    }
                    body.velocity = velocity;
                }
        }

        private static void RaiseMessages(Rigidbody2D[] bodies, Dictionary<Rigidbody2D, Vector2> preVelocities)
        {
            var current = new Dictionary<(Collider2D, Collider2D), Contact>();
            var moving = Colliders.Where(c => c.IsActive && c.attachedRigidbody != null && c.attachedRigidbody.IsActive).ToArray();
            foreach (var a in moving)
                foreach (var b in Colliders.ToArray())
                {
                    if (a == b || !b.IsActive || !CanCollide(a, b))
                        continue;
                    var bodyA = a.attachedRigidbody;
                    var bodyB = b.attachedRigidbody;
                    if (bodyA == bodyB)
                        continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (current.ContainsKey(key))
                        continue;
                    var trigger = a.isTrigger || b.isTrigger;
                    var dynamicPair = bodyA.bodyType == RigidbodyType2D.Dynamic || bodyB != null && bodyB.IsActive && bodyB.bodyType == RigidbodyType2D.Dynamic;
                    if (!trigger && !dynamicPair)
                        continue;
                    a.GetBox(out var minA, out var maxA);
                    b.GetBox(out var minB, out var maxB);
                    var tolerance = trigger ? 0f : ContactTolerance;
                    var touchMin = minB - new Vector2(tolerance, tolerance);
                    var touchMax = maxB + new Vector2(tolerance, tolerance);
                    if (!a.OverlapsBox(touchMin, touchMax) || !b.OverlapsBox(minA - new Vector2(tolerance, tolerance), maxA + new Vector2(tolerance, tolerance)))
                        continue;
                    var first = key.Item1;
                    first.GetBox(out var minFirst, out var maxFirst);
                    var second = key.Item2;
                    second.GetBox(out var minSecond, out var maxSecond);
                    var overlapX = Mathf.Min(maxFirst.x, maxSecond.x) - Mathf.Max(minFirst.x, minSecond.x);
                    var overlapY = Mathf.Min(maxFirst.y, maxSecond.y) - Mathf.Max(minFirst.y, minSecond.y);
                    var normal = overlapX < overlapY
                        ? new Vector2(Mathf.Sign((minFirst.x + maxFirst.x) - (minSecond.x + maxSecond.x)), 0f)
                        : new Vector2(0f, Mathf.Sign((minFirst.y + maxFirst.y) - (minSecond.y + maxSecond.y)));
                    var point = new Vector2((Mathf.Max(minFirst.x, minSecond.x) + Mathf.Min(maxFirst.x, maxSecond.x)) * 0.5f,
                        (Mathf.Max(minFirst.y, minSecond.y) + Mathf.Min(maxFirst.y, maxSecond.y)) * 0.5f);
                    current[key] = new Contact
                    {
                        Trigger = trigger,
                        Normal = normal,
                        Point = point,
                        RelativeVelocity = VelocityOf(second.attachedRigidbody, preVelocities) - VelocityOf(first.attachedRigidbody, preVelocities)
                    };
                }
            var previous = _contacts;
            _contacts = current;
            foreach (var pair in current)
                Send(pair.Key, pair.Value, previous.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in previous.Where(p => !current.ContainsKey(p.Key)))
                if (pair.Key.Item1 && pair.Key.Item2)
                    Send(pair.Key, pair.Value, "Exit");
        }

        private static Vector2 VelocityOf(Rigidbody2D body, Dictionary<Rigidbody2D, Vector2> preVelocities)
        {
            return body == null ? Vector2.zero : preVelocities.TryGetValue(body, out var v) ? v : body.velocity;
        }

        private static void Send((Collider2D, Collider2D) pair, Contact contact, string stage)
        {
            var (first, second) = pair;
            if (contact.Trigger)
            {
                SendTo(first, "OnTrigger" + stage + "2D", second);
                SendTo(second, "OnTrigger" + stage + "2D", first);
                return;
            }
            SendTo(first, "OnCollision" + stage + "2D", MakeCollision(first, second, contact.Normal, contact.Point, contact.RelativeVelocity));
            SendTo(second, "OnCollision" + stage + "2D", MakeCollision(second, first, -contact.Normal, contact.Point, -contact.RelativeVelocity));
        }

        private static Collision2D MakeCollision(Collider2D own, Collider2D other, Vector2 normal, Vector2 point, Vector2 relativeVelocity)
        {
            var contact = new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = own, relativeVelocity = relativeVelocity };
            // Each collision carries a single contact point at the middle of the two boxes'
            // overlap, and its separation is left at zero. Unity reports the solver's own contact
            // points together with their actual separation.
            return new Collision2D { collider = other, otherCollider = own, relativeVelocity = relativeVelocity, _contacts = new[] { contact } };
        }

        /// <summary>
        /// To the collider's object, and to its body's object when that is another one.
        /// </summary>
        private static void SendTo(Collider2D collider, string message, object argument)
        {
            if (!collider)
                return;
            var targets = new List<GameObject> { collider.gameObject };
            var body = collider.attachedRigidbody;
            if (body != null && body.gameObject != collider.gameObject)
                targets.Add(body.gameObject);
            foreach (var target in targets)
                foreach (var behaviour in target.GetComponents<MonoBehaviour>())
                    if (behaviour.isActiveAndEnabled)
                        Messages.Send(behaviour, message, argument);
        }

        internal static bool IsTouching(Collider2D a, Collider2D b)
        {
            return _contacts.ContainsKey(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
        }

        internal static bool IsTouchingLayers(Collider2D collider, int layerMask)
        {
            return _contacts.Keys.Any(k => k.Item1 == collider && (layerMask & 1 << k.Item2.gameObject.layer) != 0
                || k.Item2 == collider && (layerMask & 1 << k.Item1.gameObject.layer) != 0);
        }

        #endregion

        #region Queries

        private static IEnumerable<Collider2D> Queryable(int layerMask)
        {
            return Colliders.Where(c => c.IsActive && (layerMask & 1 << c.gameObject.layer) != 0 && (queriesHitTriggers || !c.isTrigger)).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Queryable(layerMask).Where(c => c.OverlapsCircle(point, radius)).ToArray();
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            return OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
        }

        /// <summary>
        /// The angle argument is never read, so the query always tests an unrotated box around
        /// point. Unity rotates the box by angle degrees before testing for overlaps.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var half = new Vector2(Mathf.Abs(size.x), Mathf.Abs(size.y)) * 0.5f;
            return Queryable(layerMask).Where(c => c.OverlapsBox(point - half, point + half)).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return Queryable(layerMask).FirstOrDefault(c => c.OverlapPoint(point));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D();
            var bestDistance = float.PositiveInfinity;
            foreach (var collider in Queryable(layerMask))
            {
                var d = collider.RayDistance(origin, dir, out var normal);
                if (d < 0f || d > distance || d >= bestDistance || d == 0f && !queriesStartInColliders)
                    continue;
                bestDistance = d;
                best = new RaycastHit2D
                {
                    collider = collider,
                    distance = d,
                    point = origin + dir * d,
                    normal = d == 0f ? -dir : normal,
                    fraction = float.IsInfinity(distance) ? 0f : d / distance
                };
            }
            return best;
        }

        #endregion
    }
}
