using UnityEngine;

namespace Assets.Scripts.Models.Window
{
	/// <summary>
	/// A main menu window; WindowController opens and closes it by its Window value.
	/// </summary>
	public class GarbebexWindow : MonoBehaviour
	{
		public MainWindows Window;
	}
}
