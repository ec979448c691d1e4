/*
 * Registers a level part with the parent LevelPartController and tells it, by LevelPartId, when
 * the character enters the part's trigger. Awake can size the box collider to a bound sprite so
 * the trigger matches the drawn area. The controller switches the part and its particle contents
 * on or off, and can create and destroy the part's environment objects; the last created instance
 * is kept so DestroyEnvironmentObjects can remove it and clear the reference.
 */
using Assets.Scripts.Controllers.Level.LevelPart;
using Assets.Scripts.Helpers.Common;
using Assets.Scripts.Models.Game.Collidable;
using UnityEngine;

namespace Assets.Scripts.Models.Level.LevelPart
{
	public class LevelPartItem : MonoBehaviour
	{
		public int LevelPartId;
		public Transform TransformParticles;
		public SpriteRenderer BoundSpriteRenderer;
		public GameObject EnvironmentGameObject;

		private LevelPartController _levelPartController;
		private EnvironmentObjectsItem _currentEnvironmentObjectsItem;
		private BoxCollider2D _boxCollider2D;

		/// <summary>
		/// Called by Unity immediately when script instance loads.
		/// </summary>
		private void Awake()
		{
			_boxCollider2D = GetComponent<BoxCollider2D>();

			// Uses the renderer's world-space bounds size; without a bound sprite the collider
			// keeps its own size.
			if (BoundSpriteRenderer)
				_boxCollider2D.size = BoundSpriteRenderer.bounds.size;
			
			_levelPartController = GetComponentInParent<LevelPartController>();
			_levelPartController.RegisterLevelPartItem(this);
		}

		/// <summary>
		/// Triggers when a gameobject in same layer with this gameobject is in trigger.
		/// </summary>
		/// <param name="otherCollider2D">Collision2D object</param>
		public void OnTriggerEnter2D(Collider2D otherCollider2D)
		{
			var otherCollidable = otherCollider2D.transform.GetComponent<ICollidable>();
			if (otherCollidable == null)
				return;

			var targetObjectType = otherCollidable.ObjectType;
			switch (targetObjectType)
			{
				case ObjectTypes.Character:
					_levelPartController.SetAppropriateLevelPartItemsContentsStatus(LevelPartId);
					break;
			}
		}

		public void SetLevelPartItemStatus(bool status)
		{
			gameObject.SetActive(status);
		}

		public void SetLevelPartItemContentsStatus(bool status)
		{
			TransformParticles.gameObject.SetActive(status);
		}

		public EnvironmentObjectsItem CreateEnvironmentObjects()
		{
			// Parenting with worldPositionStays false keeps the prefab's local layout relative to
			// this part.
			var environmentObjects = Instantiate(EnvironmentGameObject);
			environmentObjects.transform.SetParent(transform, false);
			_currentEnvironmentObjectsItem = environmentObjects.GetComponent<EnvironmentObjectsItem>();
			_currentEnvironmentObjectsItem.InstantiateItem(LevelPartId, "EnvironmentObjects");
			return _currentEnvironmentObjectsItem;
		}

		public void DestroyEnvironmentObjects()
		{
			// Calling this before any creation, or twice, does nothing.
			if (_currentEnvironmentObjectsItem == null)
				return;

			Destroy(_currentEnvironmentObjectsItem.gameObject);
			_currentEnvironmentObjectsItem = null;
		}
	}
}
