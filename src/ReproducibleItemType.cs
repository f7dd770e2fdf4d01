/*
 * Item kinds: Barrel is coded 309 and Unkown is 100.
 */
namespace TelneMex.BattleMedal
{
	public enum ReproducibleItemType
	{
		Unkown = 100,
		Barrel = 309
	}
}
