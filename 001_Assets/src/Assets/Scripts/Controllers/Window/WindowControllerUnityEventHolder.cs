/*
 * Re-raises the sibling WindowController's WindowOpening and WindowChanged events through
 * serialized UnityEvents, so listeners wired in the inspector receive them.
 */
using Assets.Scripts.Controllers.Window;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Controllers.Window
{
    [RequireComponent(typeof(WindowController))]
	public class WindowControllerUnityEventHolder : MonoBehaviour
	{
	    [SerializeField]
	    private WindowEvent _windowOpening;
	    [SerializeField] 
	    private ParallaxWindowEvent _windowChanged;
	
		private void Awake()
		{
			var windowController = GetComponent<WindowController>();
		
	        // Subscribed in Awake, so window changes made from WindowController.Start already
	        // reach these listeners.
	        windowController.WindowOpening += _windowOpening.Invoke;
            windowController.WindowChanged += _windowChanged.Invoke;
		}
	
	    /// <summary>
	    /// Concrete Serializable subclasses are declared because Unity serializes a generic
	    /// UnityEvent only through a non-generic subclass.
	    /// </summary>
	    [System.Serializable]
	    private class WindowEvent : UnityEvent<MainWindows>
	    {}

        [System.Serializable]
        private class ParallaxWindowEvent : UnityEvent<ParallaxWindows>
        { }
	}
}
