/*
 * DropAbilityData holds throw force, facing, an ability type defaulting to Unkown and the player
 * position. ExportDropAbilityData wraps an AbilityItem.
 */
namespace TelneMex.BattleMedal
{

    public class DropAbilityData
    {
        public float throwForce { get; set; }
        public bool isFacingRight { get; set; }
        public AbilityType abilityType = AbilityType.Unkown;
        public PosData playerPos = new PosData();
    }

    public class ExportDropAbilityData 
    {
        public AbilityItem abilityItem = new AbilityItem();
    }

}
