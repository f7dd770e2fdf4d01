/*
 * Carries a player id and a flag named isPrimaryWeapon.
 */
namespace TelneMex.BattleMedal
{
    public class ExportWeaponChange    
    {
        public string playerId { get; set; }
        public bool isPrimaryWeapon { get; set; }
    }

}
