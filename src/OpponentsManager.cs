/*
 * Keeps the scene's remote players in step with the server. It builds one OpponentActor per
 * opponent from the battle roster, then sends each socket event for movement, weapons, damage,
 * death, respawn, abilities and loot to the actor whose id the event names. All shared state is
 * the opponentsInBattle dictionary, keyed by player id, and the _isOpponentsInitialized flag.
 * Every socket handler is dropped until SpawnOpponentsInBattle has run, and all but the join
 * handler also need the id to be in the dictionary. On any active-scene change the manager
 * unsubscribes everything and destroys itself.
 */
using ManagerActorFramework;
using System;
using System.Collections.Generic;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    public class OpponentsManager : Manager<OpponentsManager>
    {
        #region Unity Functions

        /// <summary>
        /// False from Start until SpawnOpponentsInBattle finishes its loop. CanIGoOn and
        /// OnOpponentJoined read it, so events that arrive before the roster are ignored instead of
        /// being looked up in an empty dictionary.
        /// </summary>
        private bool _isOpponentsInitialized;

        /// <summary>
        /// Live opponents keyed by player id. Spawn inserts with Add, so a second spawn for the
        /// same id throws ArgumentException. Within this class, OnOpponentLeaved is the only code
        /// that removes entries. The roster spawn never adds the local user's id, so events about
        /// the local player fail CanIGoOn here and are handled by PlayerManager instead.
        /// </summary>
        public Dictionary<string, OpponentActor> opponentsInBattle = new Dictionary<string, OpponentActor>();

        public OpponentsManager() { }



        private void Start()
        {
            _isOpponentsInitialized = false;

            // Registers every handler. They stay registered until ChangedActiveScene calls
            // Listen(false).
            Listen(true);
        }

        #endregion



        #region Socket Events

        /// <summary>
        /// Adds (true) or removes (false) the same set of handlers: one BattleManager event,
        /// nineteen socket events and Unity's activeSceneChanged. Both branches must list the same
        /// pairs, because a handler missing from the false branch stays registered after the
        /// manager is destroyed.
        /// </summary>
        private void Listen(bool status)
        {
            if (status)
            {
                // BattleManagerEvents
                Singleton<BattleManager>.Instance.Subscribe(ManagerEvents.SpawnOpponentsInBattle, SpawnOpponentsInBattle);

                // SocketEvents
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnOpponentController, OnOpponentController);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnOpponentJump, OnOpponentJump);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnOpponentShoot, OnOpponentShoot);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnOpponentGrenade, OnOpponentGrenade);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnOpponentJoined, OnOpponentJoined);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnOpponentLeaved, OnOpponentLeaved);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDamageBullet, OnDamageBullet);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDeadBullet, OnDeadBullet);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDamageGrenade, OnDamageGrenade);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDeadGrenade, OnDeadGrenade);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnRespawn, OnRespawn);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnOpponentWeaponChanged, OnOpponentWeaponChanged);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnOpponentWeaponReload, OnOpponentWeaponReload);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDropAbility, OnDropAbility);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnTakeAbility, OnTakeAbility);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDropLoot, OnDropLoot);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnTakeLoot, OnTakeLoot);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDeadMetro, OnDeadMetro);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDeadSewer, OnDeadSewer);

                // Unity Events
                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                // BattleManagerEvents
                Singleton<BattleManager>.Instance.Unsubscribe(ManagerEvents.SpawnOpponentsInBattle, SpawnOpponentsInBattle);

                // SocketEvents
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnOpponentController, OnOpponentController);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnOpponentJump, OnOpponentJump);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnOpponentShoot, OnOpponentShoot);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnOpponentGrenade, OnOpponentGrenade);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnOpponentJoined, OnOpponentJoined);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnOpponentLeaved, OnOpponentLeaved);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDamageBullet, OnDamageBullet);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDeadBullet, OnDeadBullet);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDamageGrenade, OnDamageGrenade);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDeadGrenade, OnDeadGrenade);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnRespawn, OnRespawn);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnOpponentWeaponChanged, OnOpponentWeaponChanged);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnOpponentWeaponReload, OnOpponentWeaponReload);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDropAbility, OnDropAbility);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnTakeAbility, OnTakeAbility);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDropLoot, OnDropLoot);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnTakeLoot, OnTakeLoot);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDeadMetro, OnDeadMetro);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDeadSewer, OnDeadSewer);

                // Unity Events
                SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        /// <summary>
        /// Runs on any scene switch, whatever the next scene is. Unsubscribing before
        /// DestroyManager leaves no event pointing at the destroyed instance.
        /// </summary>
        private void ChangedActiveScene(Scene current, Scene next)
        {
            Listen(false);
            DestroyManager();
        }

        #endregion



        #region Command Functions

        /// <summary>
        /// Expects args[0] to be a Dictionary&lt;string, PlayerData&gt; of everyone in the battle,
        /// the local user included. Example: with ids A, B and the local id L, it spawns A and B
        /// and skips L. The flag is raised only after the loop, so if any Spawn throws, the flag
        /// stays false and every later event is still ignored.
        /// </summary>
        public void SpawnOpponentsInBattle(object[] args)
        {
            Dictionary<string, PlayerData> opponents = (Dictionary<string, PlayerData>)args[0];

            foreach (var item in opponents)
            {
                if (item.Key == Singleton<UserManager>.Instance.userId)
                    continue;

                Spawn(item.Key, item.Value);
            }

            _isOpponentsInitialized = true;
        }

        /// <summary>
        /// Dropped before initialization like every other event: a player who joined before the
        /// roster was taken is in the roster, and spawning them here too would throw on its Add.
        /// </summary>
        private void OnOpponentJoined(object[] args)
        {
            var value = (ExportPlayerJoined)args[0];
            if (!_isOpponentsInitialized) return;
            Spawn(value.playerId, value.player);
        }

        private void OnOpponentLeaved(object[] args)
        {
            var data = (string)args[0];

            if (!CanIGoOn(data)) return;

            opponentsInBattle[data].DestroyActor(false);
            // Once the entry is removed, later events for this id fail CanIGoOn and are dropped.
            opponentsInBattle.Remove(data);
        }

        /// <summary>
        /// The id carried inside the movement packet picks the target actor, and the whole packet
        /// is passed on to that actor's controller.
        /// </summary>
        private void OnOpponentController(object[] args)
        {
            var value = (ControllerExportData)args[0];

            if (!CanIGoOn(value.playerId)) return;

            opponentsInBattle[value.playerId].OpponentControllerActor.Controller(value);
        }

        private void OnOpponentJump(object[] args)
        {
            var data = (string)args[0];

            if (!CanIGoOn(data)) return;

            opponentsInBattle[data].OpponentControllerActor.Jump();
        }

        private void OnOpponentShoot(object[] args)
        {
            var value = (ShootExportData)args[0];

            if (!CanIGoOn(value.playerId)) return;

            opponentsInBattle[value.playerId].OpponentWeaponActor.OnFire(value);
        }

        private void OnOpponentGrenade(object[] args)
        {
            var data = (ExportGrenadeSpawnData)args[0];

            if (!CanIGoOn(data.ownerId)) return;

            opponentsInBattle[data.ownerId].OpponentWeaponActor.OnGrenade(data);
        }

        /// <summary>
        /// Bullet and grenade hits share Damage. Deaths by bullet, grenade, metro and sewer share
        /// Dead, and only bullet and grenade deaths pass an owner id as the third argument.
        /// </summary>
        private void OnDamageBullet(object[] args)
        {
            var datas = (ExportBulletDamageData)args[0];

            if (!CanIGoOn(datas.exportGetDamageData.affectedPlayerId)) return;

            Damage(datas.exportGetDamageData.affectedPlayerId, datas.exportGetDamageData);
        }

        private void OnDeadBullet(object[] args)
        {
            var datas = (ExportBulletDamageData)args[0];

            if (!CanIGoOn(datas.exportGetDamageData.affectedPlayerId)) return;

            Dead(datas.exportGetDamageData.affectedPlayerId, datas.exportGetDamageData, datas.bulletOwnerId);
        }

        private void OnDamageGrenade(object[] args)
        {
            var data = (ExportGrenadeDamageData)args[0];

            if (!CanIGoOn(data.exportGetDamageData.affectedPlayerId)) return;

            Damage(data.exportGetDamageData.affectedPlayerId, data.exportGetDamageData);
        }

        private void OnDeadGrenade(object[] args)
        {
            var data = (ExportGrenadeDamageData)args[0];

            if (!CanIGoOn(data.exportGetDamageData.affectedPlayerId)) return;

            Dead(data.exportGetDamageData.affectedPlayerId, data.exportGetDamageData, data.grenadeOwnerId);
        }

        private void OnDeadMetro(object[] args)
        {
            var data = (ExportDeadMetroData)args[0];

            if (!CanIGoOn(data.exportGetDamageData.affectedPlayerId)) return;

            Dead(data.exportGetDamageData.affectedPlayerId, data.exportGetDamageData);
        }

        private void OnDeadSewer(object[] args)
        {
            var data = (ExportDeadSewerData)args[0];

            if (!CanIGoOn(data.exportGetDamageData.affectedPlayerId)) return;

            Dead(data.exportGetDamageData.affectedPlayerId, data.exportGetDamageData);
        }

        /// <summary>
        /// Hands the server's PlayerData to Respawn, which resets both the OpponentActor and its
        /// CharacterManager with it.
        /// </summary>
        private void OnRespawn(object[] args)
        {
            var data = (ExportPlayerRespawn)args[0];

            if (!CanIGoOn(data.playerId)) return;

            Respawn(data.playerId, data.playerData);
        }

        private void OnOpponentWeaponChanged(object[] args)
        {
            var data = (ExportWeaponChange)args[0];

            if (!CanIGoOn(data.playerId)) return;

            opponentsInBattle[data.playerId].OpponentWeaponActor.OnWeaponChange(data.isPrimaryWeapon);
        }

        private void OnOpponentWeaponReload(object[] args)
        {
            var data = (string)args[0];

            if (!CanIGoOn(data)) return;

            opponentsInBattle[data].OpponentWeaponActor.OnReload();
        }

        /// <summary>
        /// The ability and loot handlers below act for the opponent who dropped or took the item;
        /// OnTakeLoot only validates the owner id.
        /// </summary>
        private void OnDropAbility(object[] args)
        {
            var data = (ExportDropAbilityData)args[0];

            if (!CanIGoOn(data.abilityItem.ownerId)) return;

            opponentsInBattle[data.abilityItem.ownerId].CharacterManager.CharacterAbilityActor.DropAbility(data);
        }

        private void OnTakeAbility(object[] args)
        {
            var data = (ExportTakeAbilityData)args[0];

            if (!CanIGoOn(data.affectedPlayerId)) return;

            opponentsInBattle[data.affectedPlayerId].CharacterManager.CharacterAbilityActor.Take(data.abilityId);
        }

        private void OnDropLoot(object[] args)
        {
            var data = (ExportDeadLootData)args[0];

            if (!CanIGoOn(data.ownerId)) return;

            opponentsInBattle[data.ownerId].CharacterManager.CharacterLootActor.ProcessLootData(data.lootData);
        }

        private void OnTakeLoot(object[] args)
        {
            var data = (ExportTakeLootData)args[0];

            if (!CanIGoOn(data.ownerId)) return;
        }

        #endregion



        #region Manager Functions

        /// <summary>
        /// Places the opponent at the server's posX/posY, not at a spawn point; the Vector2 becomes
        /// a position with z = 0. Example: id B at (4, -2) becomes a GameObject named Opponent:B at
        /// (4, -2, 0). The entry is added before Setup runs.
        /// </summary>
        private void Spawn(string opponentId, PlayerData opponentData)
        {
            var position = new Vector2(opponentData.controllerData.posX, opponentData.controllerData.posY);

            var _go = Instantiate(Singleton<AssetManager>.Instance.PrefabList.Opponent_Prefab, position, Quaternion.identity);
            _go.name = "Opponent:" + opponentId;

            var actor = _go.GetComponent<OpponentActor>();
            opponentsInBattle.Add(opponentId, actor);

            actor.Setup(opponentId, opponentData);
        }

        /// <summary>
        /// Public and unguarded: the dictionary indexer throws KeyNotFoundException for an unknown
        /// id. Callers outside this class must check the id first, as the handlers here do with
        /// CanIGoOn.
        /// </summary>
        public void Damage(string opponentId, ExportGetDamageData exportGetDamageData)
        {
            var _actor = opponentsInBattle[opponentId];

            _actor.Damage(exportGetDamageData);
        }

        /// <summary>
        /// Marks the OpponentActor dead first, then its CharacterManager. Like Damage, it throws
        /// for an unknown id.
        /// </summary>
        public void Dead(string opponentId, ExportGetDamageData exportGetDamageData, string killerId = "")
        {
            var _actor = opponentsInBattle[opponentId];

            _actor.Dead(exportGetDamageData);
            _actor.CharacterManager.Dead();
        }

        /// <summary>
        /// Resets the actor and then its CharacterManager from the same PlayerData.
        /// </summary>
        private void Respawn(string opponentId, PlayerData playerData)
        {
            var _actor = opponentsInBattle[opponentId];

            _actor.Respawn(playerData);
            _actor.CharacterManager.Respawn(playerData);
        }

        /// <summary>
        /// Returns null instead of throwing for an unknown id. PlayerManager's kill cam depends on
        /// this when the killer has left before the camera switches.
        /// </summary>
        public Transform GetOpponentTransform(string opponentId)
        {
            if (opponentsInBattle.ContainsKey(opponentId))
                return opponentsInBattle[opponentId].transform;

            return null;
        }

        /// <summary>
        /// The gate used by every handler except join. It returns true only once the roster is
        /// spawned and the id is present. Example: a jump for id B before the roster arrives
        /// returns false; after roster {A, B} it returns true; after B leaves it returns false
        /// again.
        /// </summary>
        private bool CanIGoOn(string opponentId)
        {
            if (!_isOpponentsInitialized)
                return false;

            if (!opponentsInBattle.ContainsKey(opponentId))
                return false;

            return true;
        }

        #endregion
    }
}
