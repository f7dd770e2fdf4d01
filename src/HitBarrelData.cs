/*
 * HitBarrelData holds an item id, a damage amount and a position. ExportHitBarrelData nests one
 * under an owner id.
 */
namespace TelneMex.BattleMedal
{
    public class HitBarrelData
    {
        public string itemId { get; set; }
        public float damage { get; set; }
        public PosData damagePos = new PosData();
    }

    public class ExportHitBarrelData 
    {
        public string ownerId { get; set; }
        public HitBarrelData hitBarrelData = new HitBarrelData();
    }
}
