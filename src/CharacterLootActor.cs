/*
 * Spawns the loot a character drops. ProcessLootData ignores a null or empty list; otherwise it
 * starts a coroutine that waits one second and spawns every item. SpawnItem picks the coin or
 * soldier tag prefab, initialises its LootActor, and launches it with force along the item's angle
 * plus a spin.
 */
using BattleMedal.ManagerActorFramework;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CharacterLootActor : Actor<CharacterManager>
    {
        public CharacterLootActor()
        {
        }

        public void ProcessLootData(LootData lootData)
        {
            if (lootData.lootItems == null || lootData.lootItems.Count < 1)
            {
                return;
            }

            StartCoroutine(SpawnLootItems(lootData));
        }

        private IEnumerator SpawnLootItems(LootData lootData)
        {
            // The wait runs only while this object stays active; disabling or destroying it first
            // stops the coroutine, and no loot appears.
            yield return new WaitForSeconds(1);
            foreach (LootItem item in lootData.lootItems)
            {
                SpawnItem(item);
            }

            yield return new WaitForSeconds(0.01F);
        }

        private void SpawnItem(LootItem lootItem)
        {
            GameObject lootPrefab;
            if (lootItem.lootType == LootType.Coin)
            {
                lootPrefab = Singleton<AssetManager>.Instance.PrefabList.Coin_Prefab;
            }
            else if (lootItem.lootType == LootType.SoldierTag)
            {
                lootPrefab = Singleton<AssetManager>.Instance.PrefabList.SoldierTag_Prefab;
            }
            else
            {
                // Loot types other than Coin and SoldierTag spawn nothing.
                return;
            }

            var lootGameObject = Instantiate(lootPrefab, transform.position, Quaternion.identity);
            lootGameObject.name = "Loot-ownerId:" + lootItem.ownerId;
            var lootActor = lootGameObject.GetComponent<LootActor>();
            lootActor.InitLootItem(lootItem);

            var rb = lootGameObject.GetComponent<Rigidbody2D>();
            rb.AddForce(GetDirection(lootItem.angle) * lootItem.force);
            rb.AddTorque(15);
        }

        private Vector2 GetDirection(float angle)
        {
            // The angle is in degrees, counterclockwise from +x: 90 gives (0, 1) and 180 gives
            // (-1, 0).
            float _angle = angle * Mathf.Deg2Rad;
            float x = Mathf.Cos(_angle);
            float y = Mathf.Sin(_angle);
            Vector2 direction = new Vector2(x, y);
            return direction;
        }
    }
}
