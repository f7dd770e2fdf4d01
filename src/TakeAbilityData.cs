/*
 * Ability pickup payload with an id, a position and a type. The export subclass adds an owner id
 * and an affected player id.
 */
namespace TelneMex.BattleMedal
{
    public class TakeAbilityData
    {
        public string abilityId { get; set; }
        public PosData abilityPos = new PosData();
        public AbilityType abilityType { get; set; }
    }

    public class ExportTakeAbilityData : TakeAbilityData
    {
        public string ownerId { get; set; }
        public string affectedPlayerId { get; set; }
    }
}
