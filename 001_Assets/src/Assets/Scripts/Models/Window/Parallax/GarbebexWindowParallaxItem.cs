using UnityEngine;

namespace Assets.Scripts.Models.Window.Parallax
{
	/// <summary>
	/// One screen of the window parallax, which WindowParallaxController arranges.
	/// </summary>
	public class GarbebexWindowParallaxItem : MonoBehaviour
	{
	}
}
