/*
 * Rebuilds a leaderboard list whenever the battle manager raises an update event carrying a player
 * dictionary and a show flag. Players are sorted by score, highest first, and the top five rows
 * are drawn. The local player's row is drawn wherever they rank, using the special item prefab
 * below fifth place. Old rows are destroyed before each rebuild, but an empty dictionary returns
 * early and leaves them in place.
 */
using System.Collections.Generic;
using System.Linq;
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class LeaderboardUiActor : Actor<BattleManager>
    {

        [Header("# Leaderboard #")]
        public GameObject LeaderboardPanel_Obj;
        public Animator LeaderboardPanel_Anim;

        [Space(10)]
        public GameObject LeaderboardPlayerItem_Obj;
        public GameObject LeaderboardPlayerSpecialItem_Obj;
        public Transform LeaderboardPlayerItem_SpawnPoint;

        [Header("# Color #")]
        public Color OpponentColor;
        public Color OurPlayerColor;

        private List<GameObject> spawnedItems = new List<GameObject>();
        private void Start() => Listen(true);
        private void Listen(bool status)
        {
            if (status)
                Singleton<BattleManager>.Instance.Subscribe(ManagerEvents.UpdateLeaderboard, UpdateLeaderboard);
            else
                Singleton<BattleManager>.Instance.Unsubscribe(ManagerEvents.UpdateLeaderboard, UpdateLeaderboard);
        }
        private void UpdateLeaderboard(object[] args)
        {
            // args[1] is the show flag and args[0] the players keyed by id; the show trigger fires
            // before the empty check, so the panel can appear even when nothing is rebuilt.
            var showStatus = (bool)args[1];

            if (showStatus)
                LeaderboardPanel_Anim.SetTrigger(AnimatorEvents.AnimShow);

            Dictionary<string, Leaderboard_PlayerData> _players = (Dictionary<string, Leaderboard_PlayerData>)args[0];

            if (_players.Count < 1) return;

            DestroySpawnedItems();


            string ourId = Singleton<UserManager>.Instance.userId;

            int _order = 0;
            bool ourCheck = false;

            // OrderByDescending is stable, so players with equal scores keep the dictionary's
            // enumeration order.
            foreach (var player in _players.OrderByDescending(key => key.Value.score))
            {
                _order++;
                // After rank five the loop keeps going only to find the local player. With 8
                // players and the local one sixth, ranks 1 to 5 are drawn, rank 6 uses the special
                // prefab, and rank 7 stops the loop.
                if (_order > 5 && ourCheck) break;

                if (player.Key == ourId)
                {
                    ShowPlayer(_order, player.Value.nickname, player.Value.score, true);
                    ourCheck = true;
                }
                else
                {
                    if (_order <= 5)
                        ShowPlayer(_order, player.Value.nickname, player.Value.score);
                }
            }
        }
        private void ShowPlayer(int order, string nickname, int score, bool isOurPlayer = false)
        {
            // The special prefab is used only for the local player placed below fifth.
            var newPlayerItemObj = (isOurPlayer && order > 5) ? Instantiate(LeaderboardPlayerSpecialItem_Obj, LeaderboardPlayerItem_SpawnPoint.position, Quaternion.identity) : Instantiate(LeaderboardPlayerItem_Obj, LeaderboardPlayerItem_SpawnPoint.position, Quaternion.identity);
            newPlayerItemObj.transform.SetParent(LeaderboardPlayerItem_SpawnPoint, false);
            spawnedItems.Add(newPlayerItemObj);
            Color newColor = isOurPlayer ? OurPlayerColor : OpponentColor;
            LeaderboardPlayer_Item _item = newPlayerItemObj.GetComponent<LeaderboardPlayer_Item>();
            _item.InitItem(order.ToString(),
                            nickname,
                            score.ToString(),
                            newColor);
        }
        private void DestroySpawnedItems()
        {
            foreach (var item in spawnedItems)
            {
                Destroy(item);
            }
        }
    }
}
