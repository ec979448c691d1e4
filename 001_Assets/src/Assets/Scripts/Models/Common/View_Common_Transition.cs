using UnityEngine;

namespace Assets.Scripts.Models.Common
{
	/// <summary>
	/// The shared transition overlay of the common UI.
	/// </summary>
	public class View_Common_Transition : MonoBehaviour
	{
		public CanvasGroup CanvasGroup;

		/// <summary>
		/// The initial state: see-through, letting input pass.
		/// </summary>
		public void PrepareForInitial()
		{
			CanvasGroup.alpha = 0f;
			CanvasGroup.blocksRaycasts = false;
		}
	}
}
