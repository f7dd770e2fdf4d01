/*
 * LootData is a LootItem list that starts empty, and ExportDeadLootData pairs it with an ownerId.
 * Each LootItem holds ids, a creation time, an angle, a force and a LootType that defaults to
 * Unkown.
 */
using System;
using System.Collections.Generic;

namespace TelneMex.BattleMedal
{
    public class LootData
    {
        public List<LootItem> lootItems = new List<LootItem>();
    }

    public class ExportDeadLootData 
    {
        public string ownerId { get; set; }
        public LootData lootData = new LootData();
    }
    public class LootItem
    {
        public string itemId { get; set; }
        public string ownerId { get; set; }
        public DateTime createdTime { get; set; }
        public float angle { get; set; }
        public float force { get; set; }
        public LootType lootType = LootType.Unkown;
    }
}
