/*
 * Reports when this object's renderer starts or stops being seen by any camera, through Unity's
 * OnBecameVisible and OnBecameInvisible messages, which arrive only if the object has a Renderer.
 * Each change sets IsVisible first, then notifies code subscribers, then Inspector listeners.
 * IsVisible is false until the first message.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Helpers.Common
{
    public class RendererVisibilityDetector : MonoBehaviour
    {
        /// <summary>
        /// A concrete non-generic subclass lets Unity serialize the event so listeners can be wired
        /// in the Inspector.
        /// </summary>
        [Serializable]
        public class RendererVisibilityChangedUnityEvent : UnityEvent<bool> {}
        
        [SerializeField]
        private RendererVisibilityChangedUnityEvent _onChange;

        public event Action<bool> VisibilityChanged;

        public bool IsVisible { get; private set; }

        private void OnBecameVisible()
        {
            IsVisible = true;

            if(VisibilityChanged != null)
                VisibilityChanged(true);

            if(_onChange != null)
                _onChange.Invoke(true);
        }

        private void OnBecameInvisible()
        {
            IsVisible = false;

            if(VisibilityChanged != null)
                VisibilityChanged(false);

            if (_onChange != null)
                _onChange.Invoke(false);
        }
    }
}
