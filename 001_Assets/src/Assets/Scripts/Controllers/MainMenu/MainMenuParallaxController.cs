using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainMenu
{
	/// <summary>
	/// The main menu's parallax background: the camera x of each window, window id 1 first.
	/// </summary>
	public class MainMenuParallaxController : MonoBehaviour
	{
		public List<float> ParallaxSlidePositions;
	}
}
