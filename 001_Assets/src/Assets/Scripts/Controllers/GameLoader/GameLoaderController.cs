/*
 * Bootstraps the game by loading SceneToLoad asynchronously behind the initial loading screen. It
 * then moves the loading screen onto the shared UI canvas and destroys the loader's own hierarchy.
 */
using System.Collections;
using Assets.Scripts.Controllers.Common;
using Assets.Scripts.Controllers.Loading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Controllers.GameLoader
{
	public class GameLoaderController : MonoBehaviour
	{
		public static GameLoaderController Instance;

		public string SceneToLoad;

		private LoadingController _loadingController;
		
		private void Awake()
		{
			Instance = this;
			_loadingController = LoadingController.Instance;
		}

		void Start()
		{
			CoroutineController.StartChildCoroutine(SceneLoadOperation(SceneToLoad));
		}

		private IEnumerator SceneLoadOperation(string sceneName)
		{
			_loadingController.ShowLoading(LoadingController.LoadingType.Initial);
			// Waiting for the end of the frame lets the loading screen draw before loading starts.
			yield return new WaitForEndOfFrame();
            var asyncOperation = SceneManager.LoadSceneAsync(sceneName);
			yield return new WaitUntil(() => asyncOperation.isDone);
			yield return new WaitForEndOfFrame();
			_loadingController.HideLoading();
			// With worldPositionStays false, the loading screen takes its layout from the new
			// canvas instead of keeping its world placement.
			_loadingController.transform.SetParent(Garbebex.Instance.CommonUIController.TransformUICanvasMatchWidth,false);
			// This destroys the whole root hierarchy, not just this object.
			Destroy(transform.root.gameObject);
		}
	}
}
