/*
 * Moves this object to follow the mouse, scaled by xSens and ySens, and copies its position to
 * VRInputModule every frame. It also forwards pointer enter, exit and click events to
 * VRInputModule for the trigger collider it currently overlaps.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour 
	{
		Collider currentCollider;
		public float xSens, ySens;

		private void Update()
		{
			// Example: the mouse at (100, 200) with both sensitivities at 0.01 gives (1, 1),
			// because y is offset by -1; z is kept.
			transform.position = new Vector3(Input.mousePosition.x * xSens, (Input.mousePosition.y * ySens) - 1, transform.position.z);
			VRInputModule.cursorPosition = transform.position;

			if (Input.GetMouseButtonDown(0) && currentCollider)
			{
				VRInputModule.PointerSubmit(currentCollider.gameObject);
			}
		}
		void OnTriggerEnter(Collider other){
			VRInputModule.PointerEnter(other.gameObject);
			currentCollider = other;
		}
		void OnTriggerExit(Collider other)
		{
			VRInputModule.PointerExit(other.gameObject);
			// The target is cleared only when the tracked collider exits, so leaving an older
			// overlap keeps the newer one.
			if (currentCollider == other)
				currentCollider = null;
		}
	}
}
