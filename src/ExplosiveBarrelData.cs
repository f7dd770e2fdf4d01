/*
 * ExplosiveBarrelData wraps a HitBarrelData. The export class adds an owner id, so the hit sits
 * two levels deep.
 */
namespace TelneMex.BattleMedal
{
    public class ExplosiveBarrelData
    {
        public HitBarrelData hitBarrelData = new HitBarrelData();
    }
    public class ExportExplosiveBarrelData 
    {
        public string ownerId { get; set; }
        public ExplosiveBarrelData explosiveBarrelData = new ExplosiveBarrelData();
    }
}
