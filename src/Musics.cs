/*
 * Two music tracks: Home is 0, the default, and Battle is 1.
 */
namespace TelneMex.BattleMedal
{
	public enum Musics
	{
		Home,
		Battle
	}

}
