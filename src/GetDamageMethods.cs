namespace TelneMex.BattleMedal
{
	/// <summary>
	/// It is only used when getting hit.
	/// </summary>
	public enum GetDamageMethods
	{
		Unkown = 100,
		/// <summary>
		/// The members after this count up implicitly, from Opponent_Bullet at 301 to Sewer at 306.
		/// </summary>
		ByMe = 300,
		Opponent_Bullet,
		Opponent_Grenade,
		Opponent_Mine,
		Opponent_Barrel,
		Metro,
		Sewer
	}

}
