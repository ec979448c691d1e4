using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.Loading
{
	/// <summary>
	/// The loading screen: fades in over what is there, and out again once the work behind it is
	/// done. It lives across scene loads.
	/// </summary>
	public class LoadingController : MonoBehaviour
	{
		public enum LoadingType
		{
			Initial,
			Common,
			OpenLevel
		}

		public static LoadingController Instance;

		public CanvasGroup LoadingCanvasGroup;
		public GameObject InitialLoadingView;
		public GameObject CommonLoadingView;
		public float FadeTime = .3f;

		public bool IsShowing { get; private set; }
		public LoadingType CurrentLoadingType { get; private set; }

		private void Awake()
		{
			Instance = this;
			DontDestroyOnLoad(transform.root.gameObject);
		}

		/// <summary>
		/// Without the animation the screen covers everything at once.
		/// </summary>
		public void ShowLoading(LoadingType loadingType, bool isAnimated = true)
		{
			CurrentLoadingType = loadingType;
			IsShowing = true;
			InitialLoadingView.SetActive(loadingType == LoadingType.Initial);
			CommonLoadingView.SetActive(loadingType != LoadingType.Initial);
			LeanTween.cancel(LoadingCanvasGroup.gameObject);
			LoadingCanvasGroup.gameObject.SetActive(true);
			LoadingCanvasGroup.blocksRaycasts = true;
			if (isAnimated)
			{
				LeanTween.alphaCanvas(LoadingCanvasGroup, 1f, FadeTime);
			}
			else
			{
				LoadingCanvasGroup.alpha = 1f;
			}
			Debug.Log("LoadingController >> loading shown: " + loadingType);
		}

		public void HideLoading(Action onHidden = null)
		{
			HideLoading(0f, onHidden);
		}

		/// <summary>
		/// Waits the delay, fades out, then switches the screen off and calls onHidden.
		/// </summary>
		public void HideLoading(float delay, Action onHidden = null)
		{
			LeanTween.cancel(LoadingCanvasGroup.gameObject);
			LeanTween.alphaCanvas(LoadingCanvasGroup, 0f, FadeTime).setDelay(delay).setOnComplete(() =>
			{
				IsShowing = false;
				LoadingCanvasGroup.blocksRaycasts = false;
				LoadingCanvasGroup.gameObject.SetActive(false);
				Debug.Log("LoadingController >> loading hidden");
				if (onHidden != null)
				{
					onHidden();
				}
			});
		}
	}
}
