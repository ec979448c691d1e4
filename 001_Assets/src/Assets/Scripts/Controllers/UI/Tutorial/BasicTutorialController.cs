/*
 * Runs the first-time movement and jump tutorial after a level loads. Start hooks the level-loaded
 * event, and one second after each load the controls selector is shown if the "BasicTutorial" flag
 * is not yet saved. Picking a scheme calls BeginTutorial, which resets the tutorial objects and
 * animator and starts the BasicTutorial coroutine. The coroutine moves the Stage value, which the
 * Animator mirrors, forward as the player meets each input goal. At the end it hides everything,
 * brings back the pause and look-around buttons and saves the flag, so the tutorial is not offered
 * again.
 */
using Assets.Scripts.Controllers.Common;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Models.User;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using Rewired;
using Rewired.ComponentControls;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Tutorial
{
    public class BasicTutorialController : MonoBehaviour
    {
        public UnityEngine.Animator Animator;
        public ControlsSelectorController ControlsSelector;
        public TextMeshProUGUI TextTutorialLeft, TextTutorialRight;

        private int _stage;

        /// <summary>
        /// Every write also pushes the value to the Animator's "Stage" integer, so the animator's
        /// state always follows the coroutine's progress.
        /// </summary>
        private int Stage
        {
            get { return _stage; }
            set
            {
                _stage = value;
                Animator.SetInteger("Stage", value);
            }
        }


        /// <summary>
        /// Starts with the selector and tutorial visuals hidden; only BeginTutorial turns them on
        /// again.
        /// </summary>
        private void OnEnable()
        {
            ControlsSelector.gameObject.SetActive(false);
            SetGameObjectsActiveness(false);
        }

        private void Start()
        {
            // Each level load schedules its own one-second check, so the prompt can appear after
            // any level until the tutorial has been completed once.
            GameController.LevelLoaded += id =>
                CoroutineController.DoAfterGivenTime(1f, () =>
                {
                    if (!ObscuredPrefs.GetBool("BasicTutorial", false))
                    {
                        ControlsSelector.Show(BeginTutorial);
                    }
                });
        }

        /// <summary>
        /// Stopping here abandons a tutorial in progress before the flag is written, so it is
        /// offered again on the next level load.
        /// </summary>
        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private void SetGameObjectsActiveness(bool isActive)
        {
            Animator.gameObject.SetActive(isActive);
            TextTutorialLeft.gameObject.SetActive(isActive);
            TextTutorialRight.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Passed to the controls selector as its callback, so it runs only after the player has
        /// chosen a control scheme.
        /// </summary>
        private void BeginTutorial()
        {
            TextTutorialRight.gameObject.SetActive(false);
            TextTutorialLeft.gameObject.SetActive(false);
            TextTutorialLeft.text = string.Empty;
            TextTutorialRight.text = string.Empty;
            SetGameObjectsActiveness(true);
            // The chosen scheme picks the branch in the coroutine and the animator's IsButton
            // variant.
            var isButton = Garbebex.Instance.UserData.CurrentControlScheme == ControlScheme.Button;
            Stage = 0;
            // Restarts animator layer 0 at the "None" state from time zero, so a rerun does not
            // resume mid-animation.
            Animator.Play("None", 0, 0f);
            Animator.SetBool("IsButton", isButton);
            // Stops any earlier tutorial coroutine so two loops never drive Stage at once.
            StopAllCoroutines();
            StartCoroutine(BasicTutorial(isButton));
        }

        private System.Collections.IEnumerator BasicTutorial(bool isButtonTutorial)
        {
            TextTutorialRight.gameObject.SetActive(false);
            TextTutorialLeft.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.25f);
            // The pause and look-around buttons stay hidden for the whole tutorial and come back
            // only at its end.
            Garbebex.Instance.GameController.ButtonPause.gameObject.SetActive(false);
            Garbebex.Instance.GameController.ButtonLookAround.gameObject.SetActive(false);
            var input = Garbebex.Instance.InputController.PlayerInput;
            if (isButtonTutorial)
            {
                TextTutorialRight.gameObject.SetActive(false);
                TextTutorialLeft.gameObject.SetActive(false);
                // Button path: Stage 1 waits for a Move axis of at least 0.8 (right), Stage 2 for
                // at most -0.8 (left), and the path ends at Stage 3.
                Stage++;
                while (input.GetAxis("Move") < 0.8f)
                {
                    yield return null;
                }
                Stage++;
                while (input.GetAxis("Move") > -0.8f)
                {
                    yield return null;
                }
                Stage += 1;
            }
            else
            {
                TextTutorialRight.gameObject.SetActive(false);
                TextTutorialLeft.text = ScriptLocalization.Game_Tutorial_LeftThumb;
                TextTutorialLeft.gameObject.SetActive(true);
                // Touch path: Stage 1 waits until a finger is on the on-screen joystick.
                Stage++;
                TouchJoystick joystick = Garbebex.Instance.GameController.Joystick.Joystick;
                while (!joystick.hasPointer)
                {
                    yield return null;
                }
                // The hint changes from touching to sliding the left thumb.
                TextTutorialLeft.text = ScriptLocalization.Game_Tutorial_LeftTumb_Slide;
                Stage++;
                // Two increments in one frame take Stage from 1 to 3, so the animator sees 3
                // directly; Stage 3 waits for right and Stage 4 for left.
                Stage++;
                while (input.GetAxis("Move") < 0.8f)
                {
                    yield return null;
                }
                Stage++;
                while (input.GetAxis("Move") > -0.8f)
                {
                    yield return null;
                }
                Stage++;
                // After the left move, Stage 5 holds for a quarter second before the left hint
                // hides and Stage reaches 6.
                yield return new WaitForSeconds(0.25f);
                TextTutorialLeft.gameObject.SetActive(false);
                Stage += 1;
            }
            // Both paths end here, showing the right-thumb hint and polling every frame until Jump
            // is held.
            TextTutorialRight.text = ScriptLocalization.Game_Tutorial_RightTumb_Slide;
            TextTutorialRight.gameObject.SetActive(true);
            while (!input.GetButton("Jump"))
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.1f);
            TextTutorialLeft.gameObject.SetActive(false);
            TextTutorialRight.gameObject.SetActive(false);
            // Resetting Stage to 0 returns the animator to its idle value before the objects are
            // hidden.
            Stage = 0;
            SetGameObjectsActiveness(false);
            Garbebex.Instance.GameController.ButtonPause.gameObject.SetActive(true);
            Garbebex.Instance.GameController.ButtonLookAround.gameObject.SetActive(true);
            // Saved only after a full run, which the level-load check reads to skip the tutorial
            // from then on.
            ObscuredPrefs.SetBool("BasicTutorial", true);
        }
    }
}
