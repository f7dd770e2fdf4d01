/*
 * GrenadeDamageData holds an owner id, an amount and a nested HitDamageData. The export class
 * pairs the owner id with an ExportGetDamageData instead.
 */
namespace TelneMex.BattleMedal
{
    public class GrenadeDamageData
    {
        public string grenadeOwnerId { get; set; }
        public float damage { get; set; }
        public HitDamageData hitDamageData = new HitDamageData();

    }
    public class ExportGrenadeDamageData 
    {
        public string grenadeOwnerId { get; set; }
        public ExportGetDamageData exportGetDamageData = new ExportGetDamageData();
    }
}
