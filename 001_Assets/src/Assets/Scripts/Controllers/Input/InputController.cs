/*
 * Exposes Rewired player 0 through a static instance so other code can read input from it.
 */
using Rewired;
using UnityEngine;

namespace Assets.Scripts.Controllers.Input
{
	public class InputController : MonoBehaviour
	{
		public static InputController Instance;

		[HideInInspector]
		public Player PlayerInput;

		public float Deadzone;

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			// PlayerInput stays null if Rewired is not ready at Start; it is not fetched again
			// later.
			PlayerInput = GetRewiredPlayer(0);
		}

		private Player GetRewiredPlayer(int gamePlayerId)
		{
			if (!ReInput.isReady)
			{
				return null;
			}
			return ReInput.players.GetPlayer(gamePlayerId);
		}
	}
}
