/*
 * Trigger area that forces a skill or coin tutorial the first time the player's character enters
 * it. Entry by anything on the "Character" layer asks the game's skill tutorial controller for the
 * coin tutorial when ShowCoinTutorial is set, otherwise for the tutorial of the chosen ability.
 * The trigger then deactivates its own GameObject, so it fires once unless it is turned back on.
 */
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Tutorial.SkillTutorial
{
    public class ForcedSkillTutorialShowerTrigger : MonoBehaviour
    {
        public CharacterAbilityTypes Ability;
        [Tooltip("Overrides ability parameter")]
        public bool ShowCoinTutorial;

        private int _charLayer;

        private void Start()
        {
            // The layer index is looked up once here so each trigger entry only needs an integer
            // comparison.
            _charLayer = LayerMask.NameToLayer("Character");
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.layer == _charLayer)
            {
                var skillTutorialController = Garbebex.Instance.GameController.SkillTutorialController;
                if (ShowCoinTutorial)
                {
                    skillTutorialController.ShowCoinTutorial();
                }
                else
                {
                    skillTutorialController.ShowTutorial(Ability);
                }
                gameObject.SetActive(false);
            }
        }
    }
}
