// Stand-in for the Unity engine's object model: Object (Unity's null semantics, Destroy,
// Instantiate, Find), GameObject (activation, components, tags, layers, messages) and Component.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class Object
    {
        private static int _nextInstanceId;

        [NonSerialized] internal bool _destroyed;
        [NonSerialized] internal bool _destroyScheduled;
        [NonSerialized] private readonly int _instanceId = ++_nextInstanceId;
        private string _name = "";

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return _name; }
        internal virtual void SetName(string value) { _name = value ?? ""; }

        public int GetInstanceID() { return _instanceId; }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }

        public static implicit operator bool(Object o) { return IsAlive(o); }

        public static bool operator ==(Object a, Object b)
        {
            var aAlive = IsAlive(a);
            var bAlive = IsAlive(b);
            if (!aAlive || !bAlive)
                return aAlive == bAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }
        public override int GetHashCode() { return _instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        #region Destroy

        /// <summary>
        /// The object goes at the end of the frame (or after t seconds), as the engine does.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsAlive(obj))
                return;
            if (t > 0f)
                PlayerLoop.Schedule(t, false, () => Destroy(obj));
            else if (!obj._destroyScheduled)
            {
                obj._destroyScheduled = true;
                PlayerLoop.PendingDestroys.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj))
                return;
            if (obj is GameObject gameObject)
                gameObject.DestroyTree(true);
            else if (obj is Transform transform)
                Debug.LogError("Can't destroy Transform component of '" + transform.name + "'.");
            else if (obj is Component component)
                component.DestroyComponent();
            else
                obj._destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObject != null)
                gameObject.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        #endregion

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, true, position, rotation);
        }

        #endregion

        #region Find

        /// <summary>
        /// Active objects only, as the engine's default.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var gameObject in GameObject.All.ToArray())
            {
                if (!IsAlive(gameObject) || !gameObject.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(gameObject))
                    found.Add(gameObject);
                foreach (var component in gameObject._components)
                    if (type.IsInstanceOfType(component) && IsAlive(component) && (!(component is Behaviour b) || b.enabled))
                        found.Add(component);
            }
            foreach (var scriptable in ScriptableObject.All)
                if (type.IsInstanceOfType(scriptable) && IsAlive(scriptable))
                    found.Add(scriptable);
            return found.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        #endregion
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> All = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            All.Add(instance);
            Messages.Send(instance, "Awake");
            Messages.Send(instance, "OnEnable");
            return instance;
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Every live game object, in creation order.
        /// </summary>
        internal static readonly List<GameObject> All = new List<GameObject>();

        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _dontDestroyOnLoad;
        [NonSerialized] internal string _sceneName;
        [NonSerialized] private Transform _transform;
        private bool _activeSelf = true;
        private string _tag = "Untagged";
        private int _layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(_transform);
            All.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
                AddComponent(type);
        }

        /// <summary>
        /// A bare object for the cloner: no lifecycle until it is placed.
        /// </summary>
        internal GameObject(string name, Transform transform, bool activeSelf)
        {
            this.name = name;
            _activeSelf = activeSelf;
            _transform = transform;
            Attach(_transform);
            All.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return _transform; } }

        public string tag
        {
            get { return _tag; }
            // Any text is accepted; Unity throws for a tag not defined in the project.
            set { _tag = value; }
        }

        public int layer
        {
            get { return _layer; }
            // Any int is kept; Unity logs an error for a layer outside 0 to 31.
            set { _layer = value; }
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// A tag not defined in the project just compares false here; Unity also logs an error for
        /// it.
        /// </summary>
        public bool CompareTag(string tag) { return _tag == tag; }

        #region Activation

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
                return;
            var wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy)
                PropagateActivation(value);
        }

        /// <summary>
        /// Sends Awake and OnEnable (or OnDisable) down the part of the tree whose state changed.
        /// </summary>
        internal void PropagateActivation(bool active)
        {
            foreach (var component in _components.ToArray())
            {
                if (_destroyed || activeInHierarchy != active)
                    return;
                if (component is MonoBehaviour behaviour && IsAlive(behaviour))
                {
                    if (active)
                        behaviour.Activate();
                    else
                        behaviour.Deactivate();
                }
            }
            foreach (var child in _transform.Children.ToArray())
                if (child.gameObject._activeSelf)
                    child.gameObject.PropagateActivation(active);
        }

        #endregion

        #region Components

        private void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (required != null && GetComponent(required) == null && !required.IsAbstract)
                        AddComponent(required);
            var component = (Component)Activator.CreateInstance(type, true);
            Cloner.InitializeSerializedFields(component);
            AttachNew(component);
            return component;
        }

        internal void AttachNew(Component component)
        {
            Attach(component);
            component.OnAttached();
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.Register(behaviour);
                if (activeInHierarchy)
                    behaviour.Activate();
            }
        }

        internal void AttachClone(Component component)
        {
            Attach(component);
            if (component is MonoBehaviour behaviour)
                PlayerLoop.Register(behaviour);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var component in _components)
                if (type.IsInstanceOfType(component) && IsAlive(component))
                    return component;
            return null;
        }

        public T[] GetComponents<T>() { return _components.Where(c => c is T && IsAlive(c)).Cast<T>().ToArray(); }

        public Component[] GetComponents(Type type) { return _components.Where(c => type.IsInstanceOfType(c) && IsAlive(c)).ToArray(); }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            return found.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            found.AddRange(GetComponents(type));
            foreach (var child in _transform.Children)
                child.gameObject.CollectInChildren(type, includeInactive, found);
        }

        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = _transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var component in _components.ToArray())
                if (component is MonoBehaviour behaviour && IsAlive(behaviour))
                    received |= Messages.Send(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
                return;
            // The options argument is never read, so nothing is logged when no object in the tree
            // receives the message, while Unity logs an error for that under RequireReceiver.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (var child in _transform.Children.ToArray())
                child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        #endregion

        #region Find

        /// <summary>
        /// An active object by name, or by a path from a root ("Root/Child").
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var trimmed = name.TrimStart('/');
                var first = trimmed.Split('/')[0];
                foreach (var root in All.Where(g => g._transform.parent == null && g.name == first && g.activeInHierarchy).ToArray())
                {
                    var found = root._transform.Find(trimmed.Substring(first.Length).TrimStart('/'));
                    if (found != null && found.gameObject.activeInHierarchy)
                        return found.gameObject;
                }
                return null;
            }
            return All.FirstOrDefault(g => IsAlive(g) && g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag not defined in the project just gives null here; Unity throws for it.
            return All.FirstOrDefault(g => IsAlive(g) && g._tag == tag && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return All.Where(g => IsAlive(g) && g._tag == tag && g.activeInHierarchy).ToArray();
        }

        #endregion

        #region Destroy

        /// <summary>
        /// OnDisable and OnDestroy for the tree, children first, then it leaves its parent.
        /// </summary>
        internal void DestroyTree(bool detach)
        {
            if (_destroyed)
                return;
            var wasActive = activeInHierarchy;
            foreach (var child in _transform.Children.ToArray())
                child.gameObject.DestroyTree(false);
            foreach (var component in _components.ToArray())
                if (component is MonoBehaviour behaviour)
                {
                    if (wasActive)
                        behaviour.Deactivate();
                    behaviour.SendDestroy();
                }
            foreach (var component in _components)
            {
                component.OnDetached();
                component._destroyed = true;
            }
            if (detach && _transform.parent != null)
                _transform.parent.Children.Remove(_transform);
            _destroyed = true;
            All.Remove(this);
        }

        #endregion
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject?.transform; } }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        internal override string GetName() { return _gameObject != null ? _gameObject.name : base.GetName(); }
        internal override void SetName(string value) { if (_gameObject != null) _gameObject.name = value; else base.SetName(value); }

        /// <summary>
        /// Called once the component sits on its object (the engine's own components set up here).
        /// </summary>
        internal virtual void OnAttached() { }

        /// <summary>
        /// Called when the component or its object goes.
        /// </summary>
        internal virtual void OnDetached() { }

        public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public bool TryGetComponent<T>(out T component) { return _gameObject.TryGetComponent(out component); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return _gameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            _gameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            _gameObject.BroadcastMessage(methodName, parameter, options);
        }

        internal void DestroyComponent()
        {
            if (_destroyed)
                return;
            if (this is MonoBehaviour behaviour)
            {
                if (_gameObject.activeInHierarchy)
                    behaviour.Deactivate();
                behaviour.SendDestroy();
            }
            OnDetached();
            _gameObject._components.Remove(this);
            _destroyed = true;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }
}
