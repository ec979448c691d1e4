// Stand-in for the Unity engine's Behaviour and MonoBehaviour: enabled state, lifecycle messages
// called by name, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }

        internal virtual void OnEnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _onEnableCalled;
        [NonSerialized] internal bool _started;
        [NonSerialized] internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; }

        #region Lifecycle

        internal void Activate()
        {
            if (!_awoken)
            {
                _awoken = true;
                Messages.Send(this, "Awake");
            }
            if (enabled && !_onEnableCalled && !_destroyed && gameObject.activeInHierarchy)
            {
                _onEnableCalled = true;
                Messages.Send(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (_onEnableCalled)
            {
                _onEnableCalled = false;
                Messages.Send(this, "OnDisable");
            }
            StopAllCoroutines();
            CancelInvoke();
        }

        internal void SendDestroy()
        {
            if (_awoken)
                Messages.Send(this, "OnDestroy");
            _destroyed = true;
        }

        internal override void OnEnabledChanged()
        {
            if (gameObject == null || !gameObject.activeInHierarchy || !_awoken)
                return;
            if (enabled && !_onEnableCalled)
            {
                _onEnableCalled = true;
                Messages.Send(this, "OnEnable");
            }
            else if (!enabled && _onEnableCalled)
            {
                _onEnableCalled = false;
                Messages.Send(this, "OnDisable");
            }
        }

        #endregion

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            _coroutines.Add(coroutine);
            PlayerLoop.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            // A name with no such method leaves method null, so the Invoke below throws here;
            // Unity logs that the coroutine couldn't be started instead.
            var method = Messages.Find(GetType(), methodName);
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var coroutine in _coroutines.Where(c => c.Routine == routine).ToArray())
                coroutine.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var coroutine in _coroutines.Where(c => c.MethodName == methodName).ToArray())
                coroutine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in _coroutines.ToArray())
                coroutine.Stop();
        }

        #endregion

        #region Invoke

        [NonSerialized] private readonly List<PlayerLoop.Timer> _invokes = new List<PlayerLoop.Timer>();

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.Timer timer = null;
            timer = PlayerLoop.Schedule(time, false, () =>
            {
                if (repeatRate > 0f)
                    timer.Due = Time.time + repeatRate;
                else
                    _invokes.Remove(timer);
                Messages.Send(this, methodName);
            });
            timer.Name = methodName;
            timer.Owner = this;
            timer.Repeats = repeatRate > 0f;
            _invokes.Add(timer);
        }

        public void CancelInvoke()
        {
            foreach (var timer in _invokes)
                timer.Cancelled = true;
            _invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            foreach (var timer in _invokes.Where(t => t.Name == methodName).ToArray())
            {
                timer.Cancelled = true;
                _invokes.Remove(timer);
            }
        }

        public bool IsInvoking(string methodName) { return _invokes.Any(t => t.Name == methodName); }

        public bool IsInvoking() { return _invokes.Count > 0; }

        #endregion

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>
    /// Finds and calls a script's messages (Update, OnTriggerEnter2D ...) by name, at any access
    /// level, as the engine does.
    /// </summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, bool), MethodInfo> Cache = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>
        /// The most derived method of that name; with two, the one that takes the argument when
        /// there is one.
        /// </summary>
        public static MethodInfo Find(Type type, string name, bool withArgument = false)
        {
            if (Cache.TryGetValue((type, name, withArgument), out var cached))
                return cached;
            MethodInfo found = null;
            for (var t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length == (withArgument ? 1 : 0) ? 0 : 1)
                    .ToArray();
                found = candidates.FirstOrDefault();
            }
            Cache[(type, name, withArgument)] = found;
            return found;
        }

        /// <summary>
        /// True when the object has the message. An exception in it is logged, as the engine does.
        /// </summary>
        public static bool Send(Object target, string name, object argument = null)
        {
            var method = Find(target.GetType(), name, argument != null);
            if (method == null)
                return false;
            try
            {
                var parameters = method.GetParameters();
                var result = method.Invoke(target, parameters.Length == 1 ? new[] { argument } : null);
                if (result is IEnumerator routine && target is MonoBehaviour behaviour && behaviour.gameObject.activeInHierarchy)
                    behaviour.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }
    }
}
