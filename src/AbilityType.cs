/*
 * Ability kinds, each with an explicit value; Unkown is 100.
 */
namespace TelneMex.BattleMedal
{
	public enum AbilityType
	{
		Unkown = 100,
		EnergyDrink = 200,
		MedkitBox = 201,
		Mine = 202,
		AmmoBox = 203
	}
}
