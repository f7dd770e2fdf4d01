/*
 * Drives the battle startup sequence from server replies delivered as events. A game-data success
 * triggers a game-status request. The status reply stores the snapshot, publishes the leaderboard
 * and the opponents already in battle, marks the battle initialized and asks for character
 * selection. A join success forwards its arguments to spawn the local player, and error replies
 * only log. Leaderboard updates are merged into the stored snapshot, but only after
 * initialization.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using ManagerActorFramework;

using TelneMex.BattleMedal.SocketIO;


namespace TelneMex.BattleMedal
{
    public class BattleManager : Manager<BattleManager>
    {
        /// <summary>
        /// Set only in GetGameStatusSuccess. It gates OnUpdateDailyLeaderboard, so updates that
        /// arrive before any status snapshot exists are dropped instead of dereferencing a null
        /// currentGameStatus.
        /// </summary>
        bool _isBattleInitialized;

        /// <summary>
        /// Replaced whole on each status reply. Its dailyLeaderboard dictionary is then changed in
        /// place by later leaderboard updates.
        /// </summary>
        public GameStatus currentGameStatus { get; private set; }

        void Start()
        {
            Listen(true);
        }

        /// <summary>
        /// Each Subscribe in the true branch has a matching Unsubscribe with the same handler in
        /// the false branch, so false removes what true added.
        /// </summary>
        void Listen(bool status)
        {
            if (status)
            {
                SocketManager.Instance.Subscribe(ManagerEvents.GetGameDataSuccess, GetGameDataSuccess);
                SocketManager.Instance.Subscribe(ManagerEvents.GetGameDataError, GetGameDataError);

                SocketManager.Instance.Subscribe(ManagerEvents.GetGameStatusSuccess, GetGameStatusSuccess);
                SocketManager.Instance.Subscribe(ManagerEvents.GetGameStatusError, GetGameStatusError);

                SocketManager.Instance.Subscribe(ManagerEvents.BattleJoinSuccess, BattleJoinSuccess);
                SocketManager.Instance.Subscribe(ManagerEvents.BattleJoinError, BattleJoinError);

                SocketManager.Instance.Subscribe(ManagerEvents.BattleLeaveSuccess, BattleLeaveSuccess);
                SocketManager.Instance.Subscribe(ManagerEvents.BattleLeaveError, BattleLeaveError);

                SocketManager.Instance.Subscribe(ManagerEvents.OnUpdateDailyLeaderboard, OnUpdateDailyLeaderboard);

                // activeSceneChanged is a static Unity event and keeps a reference to this
                // instance until it is removed in the false branch.
                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                SocketManager.Instance.Unsubscribe(ManagerEvents.GetGameDataSuccess, GetGameDataSuccess);
                SocketManager.Instance.Unsubscribe(ManagerEvents.GetGameDataError, GetGameDataError);

                SocketManager.Instance.Unsubscribe(ManagerEvents.GetGameStatusSuccess, GetGameStatusSuccess);
                SocketManager.Instance.Unsubscribe(ManagerEvents.GetGameStatusError, GetGameStatusError);

                SocketManager.Instance.Unsubscribe(ManagerEvents.BattleJoinSuccess, BattleJoinSuccess);
                SocketManager.Instance.Unsubscribe(ManagerEvents.BattleJoinError, BattleJoinError);

                SocketManager.Instance.Unsubscribe(ManagerEvents.BattleLeaveSuccess, BattleLeaveSuccess);
                SocketManager.Instance.Unsubscribe(ManagerEvents.BattleLeaveError, BattleLeaveError);

                SocketManager.Instance.Unsubscribe(ManagerEvents.OnUpdateDailyLeaderboard, OnUpdateDailyLeaderboard);

                SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        /// <summary>
        /// Any active-scene change, whatever the target scene, tears the manager down.
        /// Unsubscribing first keeps SocketManager and the static scene event from calling into a
        /// destroyed manager.
        /// </summary>
        void ChangedActiveScene(Scene current, Scene next)
        {
            Listen(false);
            DestroyManager();
        }

        #region CALLBACKS

        void GetGameDataSuccess(params object[] args)
        {
            // The game-status request is sent only after game data succeeds, so the two requests
            // always run in this order.
            Publish(ManagerEvents.EmitGetGameStatus);
        }

        void GetGameDataError(params object[] args)
        {
            Debug. LogError("HATA: GetGameData!");
        }

        void GetGameStatusSuccess(params object[] args)
        {
            // args[0] must be a GameStatus or the cast throws.
            currentGameStatus = (GameStatus)args[0];

            // Passes true here, while OnUpdateDailyLeaderboard passes false, so listeners can tell
            // the status snapshot apart from a later merge.
            Publish(ManagerEvents.UpdateLeaderboard, currentGameStatus.dailyLeaderboard, true);
            Publish(ManagerEvents.SpawnOpponentsInBattle, currentGameStatus.playersInBattle);

            // Set after the leaderboard and opponents are published but before SelectCharacter, so
            // updates received from this point on are merged.
            _isBattleInitialized = true;

            Publish(ManagerEvents.SelectCharacter);
        }

        void GetGameStatusError(params object[] args)
        {
            Debug.LogError("HATA: GetGameStatus!");
        }

        void BattleJoinSuccess(params object[] args)
        {
            // The received args array is passed on to SpawnOurPlayer listeners.
            Publish(ManagerEvents.SpawnOurPlayer, args);
        }

        void BattleJoinError(params object[] args)
        {
            Debug.LogError("HATA: BattleJoinError!");
        }

        void BattleLeaveSuccess(params object[] args)
        {
            Debug.LogError("TODO: BattleLeaveSuccess!");
        }

        void BattleLeaveError(params object[] args)
        {
            Debug.LogError("HATA: BattleLeaveError!");
        }

        void OnUpdateDailyLeaderboard(params object[] args)
        {
            if (!_isBattleInitialized) return;

            // Upsert by userId: an existing key gets its player data replaced, and a new key is
            // added. The whole dictionary is then republished, not just the changed entry.
            ExportScoreData updateScoreData = (ExportScoreData)args[0];

            if (currentGameStatus.dailyLeaderboard.ContainsKey(updateScoreData.userId))
            {
                currentGameStatus.dailyLeaderboard[updateScoreData.userId] = updateScoreData.leaderboardPlayerData;
            }
            else
            {
                currentGameStatus.dailyLeaderboard.Add(updateScoreData.userId, updateScoreData.leaderboardPlayerData);
            }

            Publish(ManagerEvents.UpdateLeaderboard, currentGameStatus.dailyLeaderboard, false);
        }

        #endregion
    }
}
