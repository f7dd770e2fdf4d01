/*
 * Owns the local player's data and its PlayerActor. It spawns the actor when BattleManager sends
 * the player's data, moves and resets that actor on respawn, and reacts to socket events about
 * damage, death, abilities and loot. OpponentsManager subscribes to many of the same socket
 * events, so each handler here first drops any event whose player id is not the local user's. A
 * death turns the player UI off and then starts timed coroutines that may aim the camera at the
 * killer and later show the respawn panel. Like OpponentsManager, it unsubscribes and destroys
 * itself on any active-scene change.
 */
using ManagerActorFramework;
using System;
using System.Collections;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    public class PlayerManager : Manager<PlayerManager>
    {
        #region Variables

        /// <summary>
        /// Null until SpawnOurPlayer runs. SpawnOurPlayer, Spawn and Dead replace the whole object,
        /// while damage and medkits change only its health and OnPull changes its counts.
        /// </summary>
        public PlayerData playerData { get; private set; }

        /// <summary>
        /// Created once on the first Spawn and reused on every respawn.
        /// </summary>
        public PlayerActor playerActor { get; private set; }

        #endregion



        #region Unity Functions

        public PlayerManager() { }

        private void Start()
        {
            Listen(true);
        }

        #endregion



        #region Socket Events

        private void Listen(bool status)
        {
            if (status)
            {
                // BattleManagerEvents
                Singleton<BattleManager>.Instance.Subscribe(ManagerEvents.SpawnOurPlayer, SpawnOurPlayer);

                // SocketEvents
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnRespawn, OnRespawn);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDamageBullet, OnDamageBullet);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDeadBullet, OnDeadBullet);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDamageGrenade, OnDamageGrenade);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDeadGrenade, OnDeadGrenade);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDeadMetro, OnDeadMetro);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDeadSewer, OnDeadSewer);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDropAbility, OnDropAbility);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnTakeAbility, OnTakeAbility);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnDropLoot, OnDropLoot);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnTakeLoot, OnTakeLoot);

                // Unity Events
                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                // BattleManagerEvents
                Singleton<BattleManager>.Instance.Unsubscribe(ManagerEvents.SpawnOurPlayer, SpawnOurPlayer);

                // SocketEvents
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnRespawn, OnRespawn);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDamageBullet, OnDamageBullet);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDeadBullet, OnDeadBullet);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDamageGrenade, OnDamageGrenade);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDeadGrenade, OnDeadGrenade);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDeadMetro, OnDeadMetro);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDeadSewer, OnDeadSewer);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDropAbility, OnDropAbility);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnTakeAbility, OnTakeAbility);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDropLoot, OnDropLoot);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnTakeLoot, OnTakeLoot);

                // Unity Events
                SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        private void ChangedActiveScene(Scene current, Scene next)
        {
            Listen(false);
            DestroyManager();
        }

        #endregion



        #region Manager Events

        /// <summary>
        /// Returns false for the metro and sewer emits while the player is already dead, and always
        /// for the two decrement events. Every other event, including a metro or sewer emit for a
        /// living player, returns true. What the framework does with the result lies outside this
        /// class. Each case reads playerData, so SpawnOurPlayer must have run first.
        /// </summary>
        public override bool OnPull(ManagerEvents managerEvent, object[] arguments)
        {
            switch (managerEvent)
            {
                case ManagerEvents.EmitDeadMetro:
                case ManagerEvents.EmitDeadSewer:
                    {
                        if (playerData.isDead)
                        {
                            return false;
                        }
                    }
                    break;

                case ManagerEvents.Decrease_AbilityAmount:
                    {
                        // No floor is applied: an abilityAmount of 0 becomes -1. The grenade case
                        // below works the same way.
                        playerData.abilityAmount -= 1;
                        return false;
                    }

                case ManagerEvents.Decrease_GrenadeAmount:
                    {
                        playerData.grenadeAmount -= 1;
                        return false;
                    }
            }

            return true;
        }

        /// <summary>
        /// args[0] is the local PlayerData. Spawn stores it again, so both assignments hold the
        /// same object.
        /// </summary>
        private void SpawnOurPlayer(object[] args)
        {
            playerData = (PlayerData)args[0];
            Spawn(playerData, false);
        }

        /// <summary>
        /// A respawn reuses the existing actor, so SpawnOurPlayer must have created it first.
        /// </summary>
        private void OnRespawn(object[] args)
        {
            var data = (ExportPlayerRespawn)args[0];

            if (data.playerId != Singleton<UserManager>.Instance.userId)
                return;

            Spawn(data.playerData, true);
        }

        /// <summary>
        /// Bullet and grenade hits both go to Damage, which takes only the new health from the
        /// server's copy of the player.
        /// </summary>
        private void OnDamageBullet(object[] args)
        {
            var datas = (ExportBulletDamageData)args[0];

            if (datas.exportGetDamageData.affectedPlayerId != Singleton<UserManager>.Instance.userId)
                return;

            Damage(datas.exportGetDamageData);
        }

        /// <summary>
        /// Bullet and grenade deaths pass the shooter or thrower id, so Dead can start the kill
        /// cam.
        /// </summary>
        private void OnDeadBullet(object[] args)
        {
            var datas = (ExportBulletDamageData)args[0];

            if (datas.exportGetDamageData.affectedPlayerId != Singleton<UserManager>.Instance.userId)
                return;

            Dead(datas.exportGetDamageData, datas.bulletOwnerId);
        }

        private void OnDamageGrenade(object[] args)
        {
            var data = (ExportGrenadeDamageData)args[0];

            if (data.exportGetDamageData.affectedPlayerId != Singleton<UserManager>.Instance.userId)
                return;

            Damage(data.exportGetDamageData);
        }

        private void OnDeadGrenade(object[] args)
        {
            var data = (ExportGrenadeDamageData)args[0];

            if (data.exportGetDamageData.affectedPlayerId != Singleton<UserManager>.Instance.userId)
                return;

            Dead(data.exportGetDamageData, data.grenadeOwnerId);
        }

        /// <summary>
        /// No killer id is passed, so the default empty string skips the kill cam.
        /// </summary>
        private void OnDeadMetro(object[] args)
        {
            var data = (ExportDeadMetroData)args[0];

            if (data.exportGetDamageData.affectedPlayerId != Singleton<UserManager>.Instance.userId)
                return;

            Dead(data.exportGetDamageData);
        }

        private void OnDeadSewer(object[] args)
        {
            var data = (ExportDeadSewerData)args[0];

            if (data.exportGetDamageData.affectedPlayerId != Singleton<UserManager>.Instance.userId)
                return;

            Dead(data.exportGetDamageData);
        }

        private void OnDropAbility(object[] args)
        {
            var data = (ExportDropAbilityData)args[0];

            if (data.abilityItem.ownerId != Singleton<UserManager>.Instance.userId)
                return;

            // response drop ability
            playerActor.PlayerAbilityActor.ResponseDropAbility(data);
        }

        private void OnTakeAbility(object[] args)
        {
            var data = (ExportTakeAbilityData)args[0];

            if (data.affectedPlayerId != Singleton<UserManager>.Instance.userId)
                return;

            // Runs after the actor's response. A medkit then sets health to 100 locally, whatever
            // it was before.
            playerActor.PlayerAbilityActor.ResponseTakeAbility(data);

            if (data.abilityType == AbilityType.MedkitBox)
                playerData.health = 100f;
        }

        private void OnDropLoot(object[] args)
        {
            var data = (ExportDeadLootData)args[0];

            if (data.ownerId != Singleton<UserManager>.Instance.userId)
                return;

            playerActor.CharacterManager.CharacterLootActor.ProcessLootData(data.lootData);
        }

        private void OnTakeLoot(object[] args)
        {
            var data = (ExportTakeLootData)args[0];

            if (data.ownerId != Singleton<UserManager>.Instance.userId)
                return;
        }

        #endregion



        #region Manager Functions

        /// <summary>
        /// Uses a random point from SpawnPointsController on both first spawn and respawn, and
        /// ignores any position in playerData. The first call instantiates the player prefab. Later
        /// calls only move and reset the existing actor, so a respawn must never come first. Both
        /// paths end by locking the camera on the player and turning the player UI on.
        /// </summary>
        private void Spawn(PlayerData playerData, bool respawn)
        {
            // The parameter shadows the property, so this. is needed to store it.
            this.playerData = playerData;

            var randomPoint = MonoBehaviorHelper<SpawnPointsController>.Instance.GetRandomSpawnPoint();

            // first run
            if (!respawn)
            {
                var _go = Instantiate(Singleton<AssetManager>.Instance.PrefabList.Player_Prefab, randomPoint.position, Quaternion.identity);
                _go.name = "OurPlayer: " + playerData.nickname;

                // setup
                playerActor = _go.GetComponent<PlayerActor>();
                playerActor.Setup(playerData);
            }
            else
            {
                // setup
                playerActor.gameObject.transform.position = randomPoint.position;
                playerActor.Respawn(playerData);
            }

            Publish(ManagerEvents.CamLockTarget, new object[] { playerActor.gameObject.transform, false });
            Publish(ManagerEvents.PlayerUiStatus, new object[] { true });
        }

        /// <summary>
        /// Copies only health from the server's data. Other fields in playerData keep their local
        /// values, such as the counts changed through OnPull.
        /// </summary>
        private void Damage(ExportGetDamageData exportGetDamageData)
        {
            playerData.health = exportGetDamageData.affectedPlayerData.health;

            playerActor.Damage(exportGetDamageData);
        }

        /// <summary>
        /// Unlike Damage, replaces playerData with the server's copy, so locally decremented counts
        /// take the server's values. Example for a bullet death with killer K: the UI goes off at
        /// once, the camera turns to K after 2 s, and the respawn panel appears after 6 s.
        /// </summary>
        private void Dead(ExportGetDamageData exportGetDamageData, string killerId = "")
        {
            playerData = exportGetDamageData.affectedPlayerData;

            playerActor.Dead();

            Publish(ManagerEvents.PlayerUiStatus, new object[] { false });

            float time = GetDelayForRespawnPanel(exportGetDamageData.getDamageMethods);

            StartCoroutine(ShowRespawnPanel(time));

            // The kill cam runs only for the four opponent causes with a known killer. ByMe,
            // Metro, Sewer and Unkown leave the camera where it is.
            if (!string.IsNullOrEmpty(killerId))
            {
                if (exportGetDamageData.getDamageMethods == GetDamageMethods.Opponent_Bullet ||
                    exportGetDamageData.getDamageMethods == GetDamageMethods.Opponent_Grenade ||
                    exportGetDamageData.getDamageMethods == GetDamageMethods.Opponent_Mine ||
                    exportGetDamageData.getDamageMethods == GetDamageMethods.Opponent_Barrel)
                {
                    StartCoroutine(KillCam(killerId));
                }
            }
        }

        /// <summary>
        /// Seconds between death and the respawn panel: 3 for ByMe, 6 for any opponent cause, 0.25
        /// for Metro or Sewer, and 0 for Unkown or any method not listed.
        /// </summary>
        private float GetDelayForRespawnPanel(GetDamageMethods getDamageMethods)
        {
            switch (getDamageMethods)
            {
                case GetDamageMethods.ByMe: return 3f;
                case GetDamageMethods.Opponent_Bullet: return 6f;
                case GetDamageMethods.Opponent_Grenade: return 6f;
                case GetDamageMethods.Opponent_Mine: return 6f;
                case GetDamageMethods.Opponent_Barrel: return 6f;

                case GetDamageMethods.Metro: return 0.25f;
                case GetDamageMethods.Sewer: return 0.25f;

                case GetDamageMethods.Unkown: return 0f;
            }

            return 0f;
        }

        private IEnumerator ShowRespawnPanel(float delay)
        {
            yield return new WaitForSeconds(delay);
            Publish(ManagerEvents.ShowRespawnPanel, new object[0]);
        }

        /// <summary>
        /// Waits a fixed 2 s, then asks OpponentsManager for the killer's transform. If the killer
        /// has left by then, the lookup returns null and no camera event is published.
        /// </summary>
        private IEnumerator KillCam(string killerId)
        {
            yield return new WaitForSeconds(2f);

            Transform killerTransform = Singleton<OpponentsManager>.Instance.GetOpponentTransform(killerId);

            if (killerTransform != null)
                Publish(ManagerEvents.CamLockTarget, new object[] { killerTransform, false });
        }

        #endregion
    }
}
