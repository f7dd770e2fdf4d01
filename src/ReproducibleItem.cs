/*
 * Spawn-point item with health, creation and destruction times and an isDestroyed flag. Its type
 * defaults to Unkown until set.
 */
using System;

namespace TelneMex.BattleMedal
{
    public class ReproducibleItem
    {
        public string itemId { get; set; }
        public int spawnPoint { get; set; }
        public float health { get; set; }
        public DateTime createdTime { get; set; }
        public bool isDestroyed { get; set; }
        public DateTime destroyedTime { get; set; }
        public ReproducibleItemType reproducibleItemType = ReproducibleItemType.Unkown;

    }
}
