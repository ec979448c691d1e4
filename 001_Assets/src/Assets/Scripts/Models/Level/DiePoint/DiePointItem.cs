using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Models.Game.Collidable;
using UnityEngine;

namespace Assets.Scripts.Models.Level.DiePoint
{
	/// <summary>
	/// Kill zone: any character entering its trigger during the game cycle is killed.
	/// </summary>
	public class DiePointItem : CollidableObject
	{
		private GameController _gameController;

		public override ObjectTypes ObjectType
		{
			get { return ObjectTypes.DiePoint; }
		}

		/// <summary>
		/// Called by Unity immediately when script instance loads.
		/// </summary>
		private void Awake()
		{
			_gameController = Garbebex.Instance.GameController;
		}

		/// <summary>
		/// Triggers when a gameobject in same layer with this gameobject has collision.
		/// </summary>
		/// <param name="collision2D">Collision2D object.</param>
		public override void OnCollisionEnter2D(Collision2D collision2D)
		{
		}

		/// <summary>
		/// Triggers when a gameobject in same layer with this gameobject is in trigger.
		/// </summary>
		/// <param name="otherCollider2D">Collision2D object</param>
		public override void OnTriggerEnter2D(Collider2D otherCollider2D)
		{
			if (GameController.CurrentGameState != GameStates.GameCycle)
				return;
			
			var otherCollidable = otherCollider2D.transform.GetComponent<ICollidable>();
			if (otherCollidable == null)
				return;

			var targetObjectType = otherCollidable.ObjectType;
			switch (targetObjectType)
			{
				case ObjectTypes.Character:
					// CharacterDeath.None is passed regardless of the kind of zone.
					_gameController.KillCharacter(CharacterDeath.None);
					break;
			}
		}

		/// <summary>
		/// Handles raycast operations for the gameobject.
		/// </summary>
		public override void RaycastOperations()
		{
		}
	}
}
