/*
 * Loot pickup payload with an id, a type defaulting to Unkown and a position. ExportTakeLootData
 * wraps one with an owner id.
 */
namespace TelneMex.BattleMedal
{
    public class TakeLootData
    {
        public string lootId { get; set; }
        public LootType lootType = LootType.Unkown;
        public PosData lootPos = new PosData();
    }

    public class ExportTakeLootData
    {
        public string ownerId { get; set; }       
        public TakeLootData takeLootData = new TakeLootData();

    }
}
