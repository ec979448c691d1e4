/*
 * Exposes each English UI and tutorial line as a static read-only property whose getter returns
 * the same literal on every call. Callers read text by property name, and nothing is looked up or
 * cached.
 */
namespace I2.Loc
{
	/// <summary>
	/// The game's text terms, in English.
	/// </summary>
	public static class ScriptLocalization
	{
		/// <summary>
		/// Plain titles like this one carry no format slot and can be shown as they are returned.
		/// </summary>
		public static string Game_BouncyBoy { get { return "Bouncy Boy"; } }
		/// <summary>
		/// The {0} slot needs string.Format with one argument: passing 12 gives "Collect 12 more
		/// coins to open the next episode!".
		/// </summary>
		public static string Game_CoinAmount_Requirement { get { return "Collect {0} more coins to open the next episode!"; } }
		public static string Game_Congratulations { get { return "Congratulations!"; } }
		public static string Game_Finish_Desc { get { return "You have finished every level. Thank you for playing!"; } }
		public static string Game_Loading_Title { get { return "Loading..."; } }
		public static string Game_Reset_Progress { get { return "Do you want to reset your progress?"; } }
		public static string Game_Reset_Progress_ExtraCheck { get { return "Are you sure? All of your progress will be lost!"; } }
		/// <summary>
		/// Most tutorial terms come as a title and a matching _Desc line. Coin, FlashPan,
		/// UpInTheAir and the thumb lines have no partner here.
		/// </summary>
		public static string Game_Tutorial_Binocular { get { return "Binocular"; } }
		public static string Game_Tutorial_Binocular_Desc { get { return "Hold the binocular button to look around."; } }
		public static string Game_Tutorial_Coin { get { return "Collect the coins to open new episodes!"; } }
		public static string Game_Tutorial_DoubleJump { get { return "Double Jump"; } }
		public static string Game_Tutorial_DoubleJump_Desc { get { return "Jump again in the air to jump higher."; } }
		public static string Game_Tutorial_FlashPan { get { return "Flash Pan"; } }
		public static string Game_Tutorial_LeftThumb { get { return "Use your left thumb to move."; } }
		public static string Game_Tutorial_LeftTumb_Slide { get { return "Slide your left thumb to move."; } }
		public static string Game_Tutorial_RightTumb_Slide { get { return "Tap with your right thumb to jump."; } }
		public static string Game_Tutorial_SuperSpeed { get { return "Super Speed"; } }
		public static string Game_Tutorial_SuperSpeed_Desc { get { return "Hold the super speed button to charge, then let go to dash."; } }
		public static string Game_Tutorial_UpInTheAir { get { return "Up In The Air"; } }
		public static string Game_Tutorial_WallJump { get { return "Wall Jump"; } }
		public static string Game_Tutorial_WallJump_Desc { get { return "Jump onto a wall, then jump again to bounce off it."; } }
	}
}
