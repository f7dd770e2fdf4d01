/*
 * Grenade throw parameters, with spawnPos null until set. ExportGrenadeSpawnData adds an ownerId.
 */
namespace TelneMex.BattleMedal
{
    public class GrenadeSpawnData
    {
        public PosData spawnPos;
        public float angle;
        public float throwForce;
        public bool isFacingRight;
    }
    public class ExportGrenadeSpawnData : GrenadeSpawnData
    {
        public string ownerId { get; set; }
    }
}
