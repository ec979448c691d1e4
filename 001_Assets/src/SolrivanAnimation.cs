/*
 * Static helpers run LeanTween moves and scales on objects, with Open showing the object at its
 * start value first and Close hiding it and restoring the start value when the tween ends. Each
 * helper cancels any tween already on the object, and each completion runs the caller's action
 * before raising AnimationCompleted. A screen fade coroutine, run through CoroutineController,
 * raises the alpha of an Image, snaps it to 1 at the midpoint and lowers it again, raising events
 * at start, middle and end. Only one fade runs at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Scripts.Controllers.Common;

public class SolrivanAnimation : MonoBehaviour
{
    private static SolrivanAnimation _instance;
    /// <summary>
    /// Kept so a new fade can stop the one still running.
    /// </summary>
    private static Coroutine _screenFadeCoroutine;
    public static event System.Action AnimationStarted;
    public static event System.Action<GameObject, AnimationTypes> AnimationCompleted;
    public static event System.Action ScreenFadeAnimationStarted;
    public static event System.Action ScreenFadeAnimationAtHalf;
    public static event System.Action ScreenFadeAnimationCompleted;


    public static SolrivanAnimation Instance
    {
        get
        {
            // Built on first access and kept across scene loads.
            if (_instance == null)
            {
                GameObject newAnimationController = new GameObject("_SolrivanAnimation");
                _instance = newAnimationController.AddComponent<SolrivanAnimation>();
                DontDestroyOnLoad(newAnimationController);
            }

            return _instance;
        }
    }

    /// <summary>
    /// speed is not read; moveTime alone sets the duration. Open places and activates the object
    /// before the delay starts, so it shows at from during the delay.
    /// </summary>
    public static void MoveLocal(GameObject gameObjectToMove, Vector3 from, Vector3 to, float speed, float moveTime, LeanTweenType leanTweenType, float delay = 0f, AnimationTypes screenOperation = AnimationTypes.None, System.Action actionToInvokeAfterScale = null)
    {
        if (screenOperation == AnimationTypes.Open)
        {
            gameObjectToMove.transform.localPosition = from;
            gameObjectToMove.SetActive(true);
        }

        // An overridden tween never completes, so if it was a Close the object is not hidden and
        // its callbacks do not run.
        if (LeanTween.isTweening(gameObjectToMove))
        {
            CancelTween(gameObjectToMove.gameObject);
        }


        LeanTween.moveLocal(gameObjectToMove, to, moveTime)
           .setFrom(from)
           .setDelay(delay)
           .setEase(leanTweenType)
           .setOnComplete(
               () =>
               {
                   // The object is hidden and reset before the caller's action runs, and
                   // AnimationCompleted is raised last.
                   if (screenOperation == AnimationTypes.Close)
                   {
                       gameObjectToMove.SetActive(false);
                       gameObjectToMove.transform.localPosition = from;
                   }

                   if (actionToInvokeAfterScale != null)
                       actionToInvokeAfterScale();

                   Instance.FireAnimationCompleted(gameObjectToMove, screenOperation);
               }
           );


    }
    /// <summary>
    /// Same flow as MoveLocal, but only the local x is tweened toward to; from is a whole vector
    /// that is placed on Open and restored on Close.
    /// </summary>
    public static void MoveLocalX(GameObject gameObjectToMove, Vector3 from, float to, float speed, float moveTime, LeanTweenType leanTweenType, float delay = 0f, AnimationTypes screenOperation = AnimationTypes.None, System.Action actionToInvokeAfterScale = null)
    {
        if (screenOperation == AnimationTypes.Open)
        {
            gameObjectToMove.transform.localPosition = from;
            gameObjectToMove.SetActive(true);
        }

        if (LeanTween.isTweening(gameObjectToMove))
        {
            CancelTween(gameObjectToMove.gameObject);
        }


        LeanTween.moveLocalX(gameObjectToMove, to, moveTime)
            .setFrom(from)
            .setDelay(delay)
            .setEase(leanTweenType)
            .setOnComplete(
                () =>
                {
                    if (screenOperation == AnimationTypes.Close)
                    {
                        gameObjectToMove.SetActive(false);
                        gameObjectToMove.transform.localPosition = from;
                    }

                    if (actionToInvokeAfterScale != null)
                        actionToInvokeAfterScale();

                    Instance.FireAnimationCompleted(gameObjectToMove, screenOperation);
                }
            );
    }
    /// <summary>
    /// The y counterpart of MoveLocalX, with the same Open and Close handling.
    /// </summary>
    public static void MoveLocalY(GameObject gameObjectToMove, Vector3 from, float to, float speed, float moveTime, LeanTweenType leanTweenType, float delay = 0f, AnimationTypes screenOperation = AnimationTypes.None, System.Action actionToInvokeAfterScale = null)
    {
        if (screenOperation == AnimationTypes.Open)
        {
            gameObjectToMove.transform.localPosition = from;
            gameObjectToMove.SetActive(true);
        }

        if (LeanTween.isTweening(gameObjectToMove))
        {
            CancelTween(gameObjectToMove.gameObject);
        }


        LeanTween.moveLocalY(gameObjectToMove, to, moveTime)
            .setFrom(from)
            .setDelay(delay)
            .setEase(leanTweenType)
            .setOnComplete(
                () =>
                {
                    if (screenOperation == AnimationTypes.Close)
                    {
                        gameObjectToMove.SetActive(false);
                        gameObjectToMove.transform.localPosition = from;
                    }

                    if (actionToInvokeAfterScale != null)
                        actionToInvokeAfterScale();

                    Instance.FireAnimationCompleted(gameObjectToMove, screenOperation);
                }
            );
    }

    /// <summary>
    /// Open sets localScale to from before showing the object, and Close restores localScale to
    /// from after hiding it.
    /// </summary>
    public static void Scale(GameObject gameObjectToScale, Vector3 from, Vector3 to, float scaleTime, LeanTweenType leanTweenType, float delay = 0f, AnimationTypes screenOperation = AnimationTypes.None, System.Action actionToInvokeAfterScale = null)
    {
        if (screenOperation == AnimationTypes.Open)
        {
            gameObjectToScale.transform.localScale = from;
            gameObjectToScale.SetActive(true);
        }

        if (LeanTween.isTweening(gameObjectToScale))
        {
            CancelTween(gameObjectToScale.gameObject);
        }


        LeanTween.scale(gameObjectToScale, to, scaleTime)
            .setFrom(from)
            .setDelay(delay)
            .setEase(leanTweenType)
            .setOnComplete(
                () =>
                {
                    if (screenOperation == AnimationTypes.Close)
                    {
                        gameObjectToScale.SetActive(false);
                        gameObjectToScale.transform.localScale = from;
                    }

                    if (actionToInvokeAfterScale != null)
                        actionToInvokeAfterScale();

                    Instance.FireAnimationCompleted(gameObjectToScale, screenOperation);
                }
            );
    }



    /// <summary>
    /// Stops this object's running tweens without calling their completions; other objects'
    /// tweens run on.
    /// </summary>
    private static void CancelTween(GameObject gameObjectToCancel)
    {
        LeanTween.cancel(gameObjectToCancel);
    }

    /// <summary>
    /// Covers every object. When callComplete is true, the completions run, which raises
    /// AnimationCompleted and applies any Close hiding.
    /// </summary>
    public static void CancelAllTweens(bool callComplete = false)
    {
        LeanTween.cancelAll(callComplete);
    }

    public static void ScreenFadeToBlack(Image targetImage, float animationTime = 0.4f)
    {
        // The stopped fade raises no Completed event. The new fade starts from whatever alpha the
        // image had reached.
        if (_screenFadeCoroutine != null)
        {
            CoroutineController.StopChildCoroutine(_screenFadeCoroutine);
            _screenFadeCoroutine = null;
        }

        _screenFadeCoroutine = CoroutineController.StartChildCoroutine(Instance.ScreenFadeToBlackOperations(targetImage, animationTime));
    }


    public IEnumerator ScreenFadeToBlackOperations(Image targetImage, float animationTime)
    {
        // The fade is counted in fixed-update steps; a time-to-step ratio of 20 gives 20 steps.
        int forLoopUpperBound = (int)(animationTime / Time.fixedDeltaTime);
        // Rounds up for odd counts, e.g. 21 steps give a half of 11.
        int halfOfUpperBound = forLoopUpperBound % 2 == 0 ? forLoopUpperBound / 2 : (forLoopUpperBound + 1) / 2;
        // Doubled because the rise covers only half the steps; a ratio of 20 gives 0.1 per step.
        float alphaValueUnitChangeAmount = Time.fixedDeltaTime / animationTime * 2f;
        FireScreenFadeAnimationStarted();
        Color tempColor = targetImage.color;

        // If animationTime is shorter than one fixed step, the loop runs zero times, AtHalf never
        // fires and only the final reset happens.
        for (int i = 0; i < forLoopUpperBound; i++)
        {
            if (i < halfOfUpperBound)
            {
                tempColor.a += alphaValueUnitChangeAmount;
            }
            else if (i > halfOfUpperBound)
            {
                tempColor.a -= alphaValueUnitChangeAmount;
            }
            else
            {
                // With 20 steps this comes after ten rises. The nine falls after it leave 0.1,
                // which the reset below clears.
                tempColor.a = 1f;
                FireScreenFadeAnimationAtHalf();
            }

            targetImage.color = tempColor;


            // One step per fixed update, so the fade follows physics time and stops while
            // Time.timeScale is 0.
            yield return new WaitForFixedUpdate();
        }

        tempColor.a = 0f;
        targetImage.color = tempColor;
        FireScreenFadeAnimationCompleted();
    }

    private void FireAnimationStarted()
    {
        if (AnimationStarted != null) AnimationStarted();
    }

    private void FireAnimationCompleted(GameObject go, AnimationTypes screenOperationsAfterAnimate)
    {
        if (AnimationCompleted != null) AnimationCompleted(go, screenOperationsAfterAnimate);
    }


    private void FireScreenFadeAnimationStarted()
    {
        if (ScreenFadeAnimationStarted != null) ScreenFadeAnimationStarted();
    }

    private void FireScreenFadeAnimationAtHalf()
    {
        if (ScreenFadeAnimationAtHalf != null) ScreenFadeAnimationAtHalf();
    }

    private void FireScreenFadeAnimationCompleted()
    {
        if (ScreenFadeAnimationCompleted != null) ScreenFadeAnimationCompleted();
    }
}
