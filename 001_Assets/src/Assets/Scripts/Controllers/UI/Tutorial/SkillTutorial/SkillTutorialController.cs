/*
 * Runs a modal board that teaches a character ability or the coin pickup. Each show method hides
 * the gameplay UI and touch controls, stops the character, and fills in localized texts. It then
 * swaps the video animator's controller and uses timed callbacks to reveal the video and, after
 * the clip's length, the close button. Closing the board raises BoardClosed, which is hooked in
 * Awake and restores the hidden UI. Both show paths share the same texts, board and animator, so
 * each sets every value it depends on.
 */
using GarbebexCharacter = Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.Common;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.UI.Common.Board;
using I2.Loc;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Tutorial.SkillTutorial
{
    [RequireComponent(typeof(BoardController))]
    public class SkillTutorialController : MonoBehaviour
	{
        public UnityEngine.Animator VideoAnimator;
        /// <summary>
        /// Indexed by ability type to give the animator controller that plays that ability's video.
        /// </summary>
        [SerializeField] public SkillTutorialAnimators SkillTutorialAnimators = new SkillTutorialAnimators();

        public TMPro.TextMeshProUGUI TextTutorialTitle;
        public TMPro.TextMeshProUGUI TextTutorialSubtitle;
        public TMPro.TextMeshProUGUI TextTutorialDesc;

        public RuntimeAnimatorController CoinTutorialAnimatorController;

        private BoardController _board;
        private GameController _gameController;

        /// <summary>
        /// Fetched and cached on first use rather than at startup.
        /// </summary>
        private GameController GameController { get { return _gameController ?? (_gameController = Garbebex.Instance.GameController); } }
        private BoardController Board { get { return _board ?? (_board = GetComponent<BoardController>()); } }

        private void Awake()
        {
            // Subscribed before Start deactivates the object, so closing any tutorial board
            // re-enables the gameplay UI through HideTutorial.
            Board.BoardClosed += HideTutorial;
        }
        private void Start()
        {
            // The tutorial object starts hidden until one of the show methods runs.
            gameObject.SetActive(false);
        }

        public void ShowTutorial(GarbebexCharacter.CharacterAbilityTypes characterAbilityType)
        {
            GameController.SetUIGameObjectsStatus(false);
            GameController.TransformMobileTouchControllers.gameObject.SetActive(false);

            GameController.CurrentCharacterBehaviour.ResetVelocity();
            GameController.CurrentCharacterBehaviour.Celebrate();

            // Texts, video and board are set up two seconds after the character is stopped and
            // starts celebrating.
            CoroutineController.DoAfterGivenTime(2, () =>
            {
                SetAppropriateTutorialTexts(characterAbilityType);
                SetAppropriateTutorialAnimation(characterAbilityType);
                Board.Show(isCloseButtonVisible: false);
                // Plays layer 0 from normalized time 0 and then hides the video. It is shown again
                // one second later, so the clip starts from its beginning when it appears.
                VideoAnimator.Play(0, 0, 0);
                VideoAnimator.gameObject.SetActive(false);

                CoroutineController.DoAfterGivenTime(1, () =>
                {
                    VideoAnimator.gameObject.SetActive(true);
                    // The close button waits for the length of the first clip now on layer 0. For
                    // example, a 4-second clip makes it appear 2 + 1 + 4 = 7 seconds after
                    // ShowTutorial is called.
                    CoroutineController.DoAfterGivenTime(VideoAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length, () =>
                    {
                        Board.SetCloseButtonVisibility(true);
                    }); 
                });
            });
        }
        public void ShowCoinTutorial()
        {
            GameController.SetUIGameObjectsStatus(false);
            GameController.TransformMobileTouchControllers.gameObject.SetActive(false);

            GameController.CurrentCharacterBehaviour.ResetVelocity();

            // Title and subtitle are hidden only here. SetAppropriateTutorialTexts turns them back
            // on for skill tutorials.
            TextTutorialTitle.gameObject.SetActive(false);
            TextTutorialSubtitle.gameObject.SetActive(false);

            // The coin text uses a maximum font size of 40, while skill tutorials set 30, because
            // both share TextTutorialDesc.
            TextTutorialDesc.fontSizeMax = 40;
            TextTutorialDesc.text = ScriptLocalization.Game_Tutorial_Coin;
            TextTutorialDesc.gameObject.SetActive(true);

            VideoAnimator.runtimeAnimatorController = CoinTutorialAnimatorController;
            Board.Show(isCloseButtonVisible: false);
            VideoAnimator.Play(0, 0, 0);
            VideoAnimator.gameObject.SetActive(false);

            // Here the video appears after 1.5 seconds, and the close button after 1.5 plus the
            // clip length.
            CoroutineController.DoAfterGivenTime(1.5f, () =>
            {
                VideoAnimator.gameObject.SetActive(true);
                CoroutineController.DoAfterGivenTime(VideoAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length, () =>
                {
                    Board.SetCloseButtonVisibility(true);
                }); 
            });
        }

        /// <summary>
        /// Restores only the UI and touch controls hidden by the show methods; character velocity
        /// and the celebration are left as they are.
        /// </summary>
        public void HideTutorial()
        {
            GameController.SetUIGameObjectsStatus(true);
            GameController.TransformMobileTouchControllers.gameObject.SetActive(true);
        }

        private void SetAppropriateTutorialTexts(GarbebexCharacter.CharacterAbilityTypes characterAbilityType)
        {
            // Resets the font size and visibility that ShowCoinTutorial may have changed.
            TextTutorialDesc.fontSizeMax = 30;
            TextTutorialTitle.gameObject.SetActive(true);
            TextTutorialSubtitle.gameObject.SetActive(true);
            TextTutorialDesc.gameObject.SetActive(true);
            // Any ability type not listed leaves the texts from the previous tutorial in place.
            switch (characterAbilityType)
            {
                case GarbebexCharacter.CharacterAbilityTypes.SuperSpeed:
                    TextTutorialTitle.text = ScriptLocalization.Game_Tutorial_SuperSpeed;
                    TextTutorialSubtitle.text = ScriptLocalization.Game_Tutorial_FlashPan;
                    TextTutorialDesc.text = ScriptLocalization.Game_Tutorial_SuperSpeed_Desc;
                    break;
                case GarbebexCharacter.CharacterAbilityTypes.DoubleJump:
                    TextTutorialTitle.text = ScriptLocalization.Game_Tutorial_DoubleJump;
                    TextTutorialSubtitle.text = ScriptLocalization.Game_Tutorial_UpInTheAir;
                    TextTutorialDesc.text = ScriptLocalization.Game_Tutorial_DoubleJump_Desc;
                    break;
                case GarbebexCharacter.CharacterAbilityTypes.WallJump:
                    TextTutorialTitle.text = ScriptLocalization.Game_Tutorial_WallJump;
                    TextTutorialSubtitle.text = ScriptLocalization.Game_BouncyBoy;
                    TextTutorialDesc.text = ScriptLocalization.Game_Tutorial_WallJump_Desc;
                    break;
                case GarbebexCharacter.CharacterAbilityTypes.LookAround:
                    // This ability has no subtitle, so the subtitle enabled above is hidden again.
                    TextTutorialSubtitle.gameObject.SetActive(false);
                    TextTutorialTitle.text = ScriptLocalization.Game_Tutorial_Binocular;
                    TextTutorialDesc.text = ScriptLocalization.Game_Tutorial_Binocular_Desc;
                    break;
            }
        }

        private void SetAppropriateTutorialAnimation(GarbebexCharacter.CharacterAbilityTypes characterAbilityType)
        {
            // Only the four listed types reach the indexer; any other type keeps the previous
            // controller, such as the coin tutorial's.
            switch (characterAbilityType)
            {
                case GarbebexCharacter.CharacterAbilityTypes.SuperSpeed:
                case GarbebexCharacter.CharacterAbilityTypes.DoubleJump:
                case GarbebexCharacter.CharacterAbilityTypes.WallJump:
                case GarbebexCharacter.CharacterAbilityTypes.LookAround:
                    VideoAnimator.runtimeAnimatorController = SkillTutorialAnimators[characterAbilityType];
                    break;
            }
        }
    }
}
