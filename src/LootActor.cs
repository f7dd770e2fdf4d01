/*
 * A loot pickup that stores a LootItem given through InitLootItem and removes itself on colliding
 * with an object tagged Player or Opponent; other collisions leave it in place.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class LootActor : Actor<BattlePrefabsManager>
    {
        private LootItem lootItem = new LootItem();

        public void InitLootItem(LootItem lootItem) => this.lootItem = lootItem;

        private void OnCollisionEnter2D(Collision2D obj)
        {
            if (obj.gameObject.tag == "Player")
            {
                DestroyActor(false);
            }
            else if (obj.gameObject.tag == "Opponent")
            {
                DestroyActor(false);
            }
        }
    }
}
