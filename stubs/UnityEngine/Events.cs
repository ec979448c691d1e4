// Stand-in for the Unity engine's UnityEvent: runtime listeners, and persistent listeners (a
// target and a method name, as a scene file sets them) with their count.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object Target;
        public string MethodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> PersistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() { return PersistentCalls.Count; }

        public Object GetPersistentTarget(int index) { return PersistentCalls[index].Target; }

        public string GetPersistentMethodName(int index) { return PersistentCalls[index].MethodName; }

        /// <summary>
        /// What a scene file holds: call this method of this object when the event is raised.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            // Public here so persistent calls can be set up in code; Unity's UnityEventBase has no
            // such method, and its persistent calls are added in the Inspector or through the
            // editor-only UnityEventTools.AddPersistentListener.
            PersistentCalls.Add(new PersistentCall { Target = target, MethodName = methodName });
        }

        protected void InvokePersistent(object[] arguments)
        {
            foreach (var call in PersistentCalls.ToArray())
            {
                if (!call.Target)
                    continue;
                var method = call.Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == call.MethodName)
                    .OrderBy(m => m.GetParameters().Length == arguments.Length ? 0 : 1)
                    .First();
                method.Invoke(call.Target, method.GetParameters().Length == arguments.Length ? arguments : null);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> _listeners = new List<UnityAction>();

        private List<UnityAction> Listeners { get { return _listeners ?? (_listeners = new List<UnityAction>()); } }

        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { Listeners.Remove(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var listener in Listeners.ToArray())
                listener();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        private List<UnityAction<T0>> Listeners { get { return _listeners ?? (_listeners = new List<UnityAction<T0>>()); } }

        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Listeners.Remove(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var listener in Listeners.ToArray())
                listener(arg0);
        }
    }
}
