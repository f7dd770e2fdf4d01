/*
 * Spawns one bot five seconds after the scene starts. SpawnBOT instantiates Bot_Prefab at (10,
 * 10), publishes a camera lock event with the bot's transform, then calls BotActor.Setup with a
 * fixed starting PlayerData.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class BotManager : Manager<BotManager>
    {
        public GameObject Bot_Prefab;
        
        private void Start()
        {
            // Invoke finds the method by its name string, so renaming SpawnBOT without updating
            // this string stops the spawn.
            Invoke("SpawnBOT", 5f);
        }

        /// <summary>
        /// Every bot starts from the same values: 100 health, one grenade, one ability, primary
        /// weapon and facing right.
        /// </summary>
        private PlayerData StartBotPlayerData()
        {
            PlayerData playerData = new PlayerData();
            playerData.nickname = "BOT CALISIYOR";
            playerData.currentTitle = "BOT";
            playerData.character = Character.OZY;
            playerData.health = 100f;
            playerData.isDead = false;
            playerData.grenadeAmount = 1;
            playerData.abilityAmount = 1;
            playerData.kill = 0;
            playerData.gold = 0;
            playerData.exp = 0;
            playerData.isPrimaryWeapon = true;
            playerData.controllerData.facingRight = true;

            return playerData;
        }


        private void SpawnBOT()
        {
            Vector2 pos = new Vector2(10, 10);

            GameObject bot = Instantiate(Bot_Prefab, pos, Quaternion.identity);
            bot.name = "BOT";
            Publish(ManagerEvents.CamLockTarget, bot.transform, false);
            BotActor botActor = bot.GetComponent<BotActor>();
            botActor.Setup(StartBotPlayerData());
        }

    }
}
