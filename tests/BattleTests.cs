/*
 * Checks the battle scene reached from the Menu's Battle_Btn: the spawn panel, leaderboard and
 * opponents filled from game_status, the character cards, spawning our player, refusal of a bad
 * character, leaving for the Menu and entering again. HostTest helpers log in, enter and join in
 * steps, each waiting with RunUntil. Several tests open a Peer, either to join as an opponent or
 * to watch the events the server relays about our player.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BattleMedal.Host;
using Cinemachine;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BattleMedal.Tests
{
    /// <summary>
    /// The battle scene: entering from game_status, joining, leaving and coming back.
    /// </summary>
    public class BattleTests : HostTest
    {
        public BattleTests(ServerFixture server) : base(server)
        {
        }

        [Fact]
        public void Enter_FillsSpawnPanelLeaderboardAndOpponents_AndCardsChangeCharacter()
        {
            using (var peer = new Peer("enter-peer"))
            {
                // The peer joins and waits for its result before our client enters, so the
                // game_status we receive already lists the peer.
                peer.Emit("battle_join", "{\"character\":102}");
                peer.WaitFor("battle_join_result");
                EnterBattle("enter");

                // Entering must register the peer as an opponent and on the daily leaderboard,
                // fill leaderboard items, show the default card's name, switch to the battle music
                // and set the crosshair cursor.
                Assert.True(OpponentsManager.Instance.opponentsInBattle.ContainsKey(peer.UserId));
                Assert.True(BattleManager.Instance.currentGameStatus.dailyLeaderboard.ContainsKey(peer.UserId));
                Assert.NotEmpty(Object.FindObjectsOfType<LeaderboardPlayer_Item>(false));
                Assert.Equal("Jeff", GameHost.Find("CC_Name_Txt").GetComponent<Text>().text);
                Assert.Same(AssetManager.Instance.SoundList.Battle_Music, SoundManager.Instance.GetComponent<AudioSource>().clip);
                Assert.Same(AssetManager.Instance.Cursor_crosshair.cursor, Cursor.CurrentTexture);

                // ChangeCharacter_Btn opens the cards; a card's Select_Btn, found by a path under
                // the card's name, changes the shown name at once.
                GameHost.Execute("click ChangeCharacter_Btn");
                GameHost.Execute("click Bob/Select_Btn");
                Assert.Equal("Bob", GameHost.Find("CC_Name_Txt").GetComponent<Text>().text);
            }
        }

        [Fact]
        public void Enter_AnOpponentWhoJoinsBeforeTheRosterArrives_IsSpawnedOnceAndFollowed()
        {
            using (var peer = new Peer("early-peer"))
            {
                LogIn("early");
                GameHost.Execute("click Battle_Btn");
                // Runs single frames, up to 300, until NewScene is active, so the peer joins only
                // after the battle scene has loaded.
                for (int frame = 0; Scene != "NewScene" && frame < 300; frame++)
                {
                    GameHost.Run(GameHost.FrameTime);
                }
                peer.Emit("battle_join", "{\"character\":103}");
                peer.WaitFor("battle_join_result");

                Assert.True(RunUntil(() => BattleManager.Instance.currentGameStatus != null));
                // Once the peer sends its first position, its opponent must sit within 0.1 of (3,
                // 1) and exactly one OpponentActor may exist, so the early join must not leave a
                // second copy.
                peer.Emit("player_controller", "{\"posX\":3,\"posY\":1,\"isMoving\":false,\"facingRight\":true,\"weaponAngle\":0,\"headAngle\":0}");
                Assert.True(RunUntil(() => Vector2.Distance(OpponentsManager.Instance.opponentsInBattle[peer.UserId].transform.position, new Vector2(3f, 1f)) < 0.1f));
                Assert.Single(Object.FindObjectsOfType<OpponentActor>(false));
            }
        }

        [Fact]
        public void Join_SpawnsOurPlayerWithChosenCharacter_CameraAndControls()
        {
            using (var peer = new Peer("join-peer"))
            {
                EnterBattle("join");
                GameHost.Execute("click ChangeCharacter_Btn");
                // The card picked before Spawn_Btn decides the character, so this choice must give
                // Character.NERO.
                GameHost.Execute("click Nero/Select_Btn");
                GameHost.Execute("click Spawn_Btn");
                Assert.True(RunUntil(() => PlayerManager.Instance.playerActor != null));
                GameHost.Run(0.2f);

                PlayerActor player = PlayerManager.Instance.playerActor;
                Assert.Equal(Character.NERO, player.CharacterManager.character);
                // Exactly one active virtual camera may exist, and it must follow our player.
                Assert.Same(player.transform, Object.FindObjectsOfType<CinemachineVirtualCamera>(false).Single().m_Follow);
                Assert.True(player.PlayerControllerActor.canMove);
                // The peer never emitted battle_join, yet it must receive opponent_joined with our
                // user id.
                Assert.Contains("u-join", peer.WaitFor("opponent_joined"));
            }
        }

        [Fact]
        public void Leave_BringsBackTheMenu_AndASecondEntryWorks()
        {
            using (var peer = new Peer("leave-peer"))
            {
                Join("leave");
                // Menu_Btn returns to the Menu scene and the peer is told that we left.
                GameHost.Execute("click Menu_Btn");
                Assert.True(RunUntil(() => Scene == "Menu"));
                Assert.Contains("u-leave", peer.WaitFor("opponent_leaved"));
                // Reads SocketManager's private subscriber table by reflection and fails for any
                // handler whose target is a Unity Object already destroyed, which compares equal
                // to null through Unity's equality, naming the types of those targets.
                var subscribers = (Dictionary<ManagerEvents, List<System.Action<object[]>>>)typeof(Manager<SocketManager>)
                    .GetField("_subscribers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SocketManager.Instance);
                Assert.Empty(subscribers.Values.SelectMany(list => list).Where(handler => handler.Target is Object owner && owner == null).Select(handler => handler.Target.GetType().Name));

                // A second entry must reach the spawn panel and spawn our player again, with the
                // peer told of the join once more.
                GameHost.Execute("click Battle_Btn");
                Assert.True(RunUntil(() => GameHost.Find("MainSpawn_Panel") != null));
                GameHost.Execute("click Spawn_Btn");
                Assert.True(RunUntil(() => PlayerManager.Instance.playerActor != null));
                Assert.Contains("u-leave", peer.WaitFor("opponent_joined"));
                // A game_message typed at the server must show in the single GameMessageActor, and
                // no log line of the whole run may start with Error.
                Server.Type("game_message \"Second round\"");
                Assert.True(RunUntil(() => Object.FindObjectsOfType<GameMessageActor>(false).Single().Message_Txt.text == "Second round"));
                Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));
            }
        }

        [Fact]
        public void Join_RefusedForUnknownCharacter_SpawnsNoPlayer()
        {
            EnterBattle("refused");
            var spawnPanel = Object.FindObjectsOfType<SpawnPanelActor>(false).Single();
            // Sets the spawn panel's private join data to Character.Unkown by reflection before
            // Spawn_Btn sends it.
            var joinData = (JoinBattleData)typeof(SpawnPanelActor).GetField("joinBattleData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(spawnPanel);
            joinData.character = Character.Unkown;

            GameHost.Execute("click Spawn_Btn");

            // The refusal shows as a logged BattleJoinError line, and no player actor is created.
            Assert.True(RunUntil(() => EngineHost.Log.Any(line => line.Contains("HATA: BattleJoinError"))));
            Assert.Null(PlayerManager.Instance.playerActor);
        }
    }
}
