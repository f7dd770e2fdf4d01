/*
 * Loot kinds coded 307 and 308, with Unkown at 100.
 */
namespace TelneMex.BattleMedal
{
	public enum LootType
	{
		Unkown = 100,
		Coin = 307,
		SoldierTag = 308
	}
}
