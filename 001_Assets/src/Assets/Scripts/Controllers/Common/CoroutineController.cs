/*
 * Runs coroutines on one lazily created host object that survives scene loads, so a coroutine
 * keeps going after the object that started it is disabled or destroyed. The static helpers wrap a
 * call delayed by time or by a physics step.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.Common
{
	/// <summary>
	/// Shared coroutine host: runs coroutines for objects that may be switched off or destroyed,
	/// on an object of its own that lives across scene loads.
	/// </summary>
	public class CoroutineController : MonoBehaviour
	{
		private static CoroutineController _instance;

		public static CoroutineController Instance
		{
			get
			{
				// Unity's null check also catches a destroyed host, in which case a new one is
				// made.
				if (!_instance)
				{
					var coroutineControllerObject = new GameObject("CoroutineController");
					DontDestroyOnLoad(coroutineControllerObject);
					_instance = coroutineControllerObject.AddComponent<CoroutineController>();
				}
				return _instance;
			}
		}

		public static Coroutine StartChildCoroutine(IEnumerator routine)
		{
			return Instance.StartCoroutine(routine);
		}

		public static void StopChildCoroutine(Coroutine coroutine)
		{
			// Stopping never creates the host. With no host, there is nothing to stop.
			if (coroutine != null && _instance)
			{
				_instance.StopCoroutine(coroutine);
			}
		}

		/// <summary>
		/// WaitForSeconds uses scaled time, so the delay stalls while Time.timeScale is 0.
		/// </summary>
		public static Coroutine DoAfterGivenTime(float time, Action action)
		{
			return StartChildCoroutine(DoAfterGivenTimeCoroutine(time, action));
		}

		public static Coroutine DoAfterFixedUpdate(Action action)
		{
			return StartChildCoroutine(DoAfterFixedUpdateCoroutine(action));
		}

		private static IEnumerator DoAfterGivenTimeCoroutine(float time, Action action)
		{
			yield return new WaitForSeconds(time);
			action();
		}

		private static IEnumerator DoAfterFixedUpdateCoroutine(Action action)
		{
			yield return new WaitForFixedUpdate();
			action();
		}
	}
}
