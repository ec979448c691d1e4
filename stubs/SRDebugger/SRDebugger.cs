// Stand-in for SRDebugger and its SRF library, plain: the options control base, the required
// field marker and a method reference that calls its method on its target.
using System;
using System.Reflection;
using UnityEngine;

namespace SRF
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute
    {
    }

    public abstract class SRMonoBehaviourEx : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void Start() { }
    }
}

namespace SRF.Helpers
{
    public class MethodReference
    {
        private readonly object _target;
        private readonly MethodInfo _method;

        public MethodReference(object target, MethodInfo method)
        {
            _target = target;
            _method = method;
        }

        public string MethodName { get { return _method.Name; } }

        public object Invoke(object[] parameters)
        {
            try
            {
                return _method.Invoke(_target, parameters);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }
    }
}

namespace SRDebugger.UI.Controls
{
    public abstract class OptionsControlBase : SRF.SRMonoBehaviourEx
    {
        public bool IsSelected { get; set; }
    }
}
