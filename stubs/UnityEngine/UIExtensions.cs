// Stand-in for the UI Extensions plug-in's VR input module: a cursor position and the pointer
// events a VR cursor hands on to what it touches.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : BaseInputModule
    {
        public static Vector3 cursorPosition { get; set; }

        private static PointerEventData EventData(GameObject target)
        {
            return new PointerEventData(EventSystem.current) { position = cursorPosition, pointerEnter = target, pointerPress = target };
        }

        public static void PointerEnter(GameObject target)
        {
            foreach (var handler in target.GetComponents<IPointerEnterHandler>())
                handler.OnPointerEnter(EventData(target));
        }

        public static void PointerExit(GameObject target)
        {
            foreach (var handler in target.GetComponents<IPointerExitHandler>())
                handler.OnPointerExit(EventData(target));
        }

        /// <summary>
        /// A press on what the cursor is over: a click.
        /// </summary>
        public static void PointerSubmit(GameObject target)
        {
            foreach (var handler in target.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(EventData(target));
        }
    }
}
