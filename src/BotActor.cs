/*
 * Wires a bot's three sibling components together and switches them on and off as one unit. Setup
 * looks up the components, configures the character, then movement at speed 10 and the weapon from
 * the same PlayerData, and finally enables moving and firing. Dead disables both. Respawn
 * reconfigures the character and weapon before re-enabling them. Setup must run before Damage,
 * Dead or Respawn, because they use the fields it fills.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(BotControllerActor))]
    [RequireComponent(typeof(BotWeaponActor))]
    [RequireComponent(typeof(CharacterManager))]
    public class BotActor : Actor<BotManager>
    {
        [HideInInspector] public BotControllerActor BotControllerActor;
        [HideInInspector] public BotWeaponActor BotWeaponActor;
        [HideInInspector] public CharacterManager CharacterManager;

        /// <summary>
        /// The fields are filled here rather than in Awake, so they stay null until Setup runs;
        /// RequireComponent makes sure each lookup finds a component.
        /// </summary>
        private void InitComponents()
        {
            BotControllerActor = GetComponent<BotControllerActor>();
            BotWeaponActor = GetComponent<BotWeaponActor>();
            CharacterManager = GetComponent<CharacterManager>();
        }

        public void Setup(PlayerData playerData)
        {
            InitComponents();

            CharacterManager.Setup(playerData);
            BotControllerActor.Setup(CharacterManager, 10f);
            BotWeaponActor.Setup(CharacterManager, playerData.isPrimaryWeapon, playerData.character);

            AuthorizeStatus(true);
        }

        /// <summary>
        /// Passes on the health carried in the damage data together with the damage amount; this
        /// actor keeps no health value of its own.
        /// </summary>
        public void Damage(ExportGetDamageData exportGetDamageData)
        {
            CharacterManager.CharacterHealthActor.UpdateHealth(exportGetDamageData.affectedPlayerData.health, exportGetDamageData.damage);
        }

        public void Dead()
        {
            AuthorizeStatus(false);
        }

        public void Respawn(PlayerData playerData)
        {
            CharacterManager.Respawn(playerData);
            BotWeaponActor.Setup(CharacterManager, playerData.isPrimaryWeapon, playerData.character);
            AuthorizeStatus(true);
        }

        /// <summary>
        /// Movement and firing are always toggled together with the same flag.
        /// </summary>
        private void AuthorizeStatus(bool status)
        {
            BotControllerActor.CanMove(status);
            BotWeaponActor.CanFire(status);
        }

        public void DeadMetro(Vector2 pos)
        {

        }

        public void DeadSewer(Vector2 pos)
        {

        }
    }
}
