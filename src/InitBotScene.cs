/*
 * Spawns one bot from a prefab at world point (10, 10) when the scene starts, and publishes a
 * CamLockTarget event carrying the bot's transform and false.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class InitBotScene : Manager<InitBotScene>
    {
        public GameObject Bot_Prefab;

        // Start is called before the first frame update
        void Start()
        {
            SpawnBOT();
        }

        void SpawnBOT()
        {
            Vector2 spawnPos = new Vector2(10, 10);

            GameObject bot = Instantiate(Bot_Prefab, spawnPos, Quaternion.identity);

            bot.name = "BOT";
            Publish(ManagerEvents.CamLockTarget, new object[] { bot.transform, false});
        }
    }
}
