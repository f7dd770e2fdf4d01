/*
 * Checks how the host's client reacts to server events. A Peer acts as a second signed-in player,
 * and Join brings our own player into the battle. Events come either from the peer or from lines
 * typed into the server's input through Server.Type. RunUntil then polls the game state until the
 * expected effect appears. Each test uses its own custom ids, so players from one test do not
 * match ids asserted in another.
 */
using System.Linq;
using BattleMedal.Host;
using Cinemachine;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BattleMedal.Tests
{
    /// <summary>
    /// What the server tells: opponents, damage and death, respawn, loot, messages, leaderboard.
    /// </summary>
    public class ServerEventTests : HostTest
    {
        public ServerEventTests(ServerFixture server) : base(server)
        {
        }

        /// <summary>
        /// Builds a damage_bullet payload; doubled braces in the interpolated string become literal
        /// braces. For example, Bullet("u-victim", 30) puts "u-victim" in hitDamageData.opponentId
        /// and 30 in BulletStatistic.Damage.
        /// </summary>
        private static string Bullet(string victimId, int damage) =>
            $"{{\"bulletData\":{{\"BulletType\":1,\"BulletStatistic\":{{\"Damage\":{damage},\"Speed\":40}}}},\"hitDamageData\":{{\"opponentId\":\"{victimId}\",\"getDamageMethods\":301,\"damagePos\":{{\"posX\":0,\"posY\":0}}}},\"bodyPart\":51}}";

        private static OpponentActor Opponent(Peer peer)
        {
            // Waits until our client has registered the peer's user id as an opponent, then
            // returns that actor.
            Assert.True(RunUntil(() => OpponentsManager.Instance.opponentsInBattle.ContainsKey(peer.UserId)));
            return OpponentsManager.Instance.opponentsInBattle[peer.UserId];
        }

        [Fact]
        public void Opponent_IsMirroredFromJoinToLeave()
        {
            using (var peer = new Peer("mirror-peer"))
            {
                // Here our player joins before the peer does; the damage test below joins in the
                // opposite order.
                Join("mirror");
                peer.Emit("battle_join", "{\"character\":103}");
                OpponentActor opponent = Opponent(peer);

                peer.Emit("player_controller", "{\"posX\":3,\"posY\":1,\"isMoving\":true,\"facingRight\":false,\"weaponAngle\":10,\"headAngle\":5}");
                // Waits until the opponent is within 0.1 of the position the peer sent, (3, 1).
                Assert.True(RunUntil(() => Vector2.Distance(opponent.transform.position, new Vector2(3f, 1f)) < 0.1f));
                Assert.False(opponent.CharacterManager.isFacingRight);
                peer.Emit("player_shoot", "{\"bullets\":[{\"spawnPos\":{\"posX\":3,\"posY\":1},\"angle\":0}],\"shellSpawnPos\":{\"posX\":3,\"posY\":1},\"shellAngle\":45,\"shellAddForce\":100,\"shellTorque\":10,\"facingRight\":false,\"bulletData\":{\"BulletType\":5,\"BulletStatistic\":{\"Damage\":1,\"Speed\":40}}}");
                Assert.True(RunUntil(() => Live<BulletActor>() > 0, 3f));
                peer.Emit("player_grenade", "{\"spawnPos\":{\"posX\":3,\"posY\":2},\"angle\":30,\"throwForce\":300,\"isFacingRight\":false}");
                Assert.True(RunUntil(() => Live<GrenadeActor>() > 0, 3f));
                // The primary weapon's id is recorded, so the check below passes on any id that
                // differs from it.
                string primary = opponent.OpponentWeaponActor.currentWeaponData.Id;
                peer.Emit("player_weapon_change");
                Assert.True(RunUntil(() => opponent.OpponentWeaponActor.currentWeaponData.Id != primary, 3f));

                peer.Emit("battle_leave");
                Assert.True(RunUntil(() => !OpponentsManager.Instance.opponentsInBattle.ContainsKey(peer.UserId)));
                // Unity's overloaded == treats a destroyed object as null, so this checks that the
                // actor was destroyed and not only removed from the dictionary.
                Assert.True(opponent == null);
            }
        }

        [Fact]
        public void DamageThenDeath_LowersHealth_TurnsTheCameraAndOpensTheRespawnPanel()
        {
            using (var peer = new Peer("killer-peer"))
            {
                peer.Emit("battle_join", "{\"character\":101}");
                PlayerActor player = Join("victim");
                OpponentActor killer = Opponent(peer);

                // Health goes from 100 to 70 after 30 damage. The next 100 damage is more than the
                // 70 left, so the player dies.
                peer.Emit("damage_bullet", Bullet("u-victim", 30));
                Assert.True(RunUntil(() => PlayerManager.Instance.playerData.health == 70f));
                peer.Emit("damage_bullet", Bullet("u-victim", 100));

                Assert.True(RunUntil(() => PlayerManager.Instance.playerData.isDead));
                Assert.False(player.PlayerWeaponActor.canFire);
                Assert.False(player.PlayerControllerActor.canMove);
                // Single asserts that exactly one virtual camera is active; passing false leaves
                // inactive objects out of the search.
                CinemachineVirtualCamera camera = Object.FindObjectsOfType<CinemachineVirtualCamera>(false).Single();
                Assert.True(RunUntil(() => camera.m_Follow == killer.transform, 3f));
                // Gets a longer timeout than the other checks, seven seconds.
                Assert.True(RunUntil(() => GameHost.Find("RespawnSection") != null, 7f));
            }
        }

        [Fact]
        public void FallingIntoTheSewer_KillsOurPlayer_AndRespawnBringsItBack()
        {
            using (var peer = new Peer("sewer-peer"))
            {
                PlayerActor player = Join("sewer");
                // Places the player two units above the Sewer object so that it falls in.
                player.transform.position = GameHost.Find("Sewer").transform.position + new Vector3(0f, 2f, 0f);

                Assert.True(RunUntil(() => PlayerManager.Instance.playerData.isDead));
                Assert.True(RunUntil(() => GameHost.Find("RespawnSection") != null));
                GameHost.Execute("click Respawn_Btn");

                Assert.True(RunUntil(() => !PlayerManager.Instance.playerData.isDead));
                Assert.Equal(100f, PlayerManager.Instance.playerData.health);
                // The peer only passes if the server broadcasts a respawn event whose data
                // contains our user id.
                Assert.Contains("u-sewer", peer.WaitFor("respawn"));
            }
        }

        [Fact]
        public void BarrelHitByABullet_Blasts_AndOurPlayerReportsItsDamage()
        {
            using (var peer = new Peer("barrel-peer"))
            {
                PlayerActor player = Join("barrel");
                Transform barrel = GameHost.Find("Barrel").transform;
                // Stands three units left of the barrel and half a unit up. The game then runs
                // half a second before aiming.
                player.transform.position = barrel.position + new Vector3(-3f, 0.5f, 0f);
                GameHost.Run(0.5f);
                AimAt(barrel.position);

                GameHost.Execute("mousebutton 0.2");

                Assert.True(RunUntil(() => barrel == null, 3f));
                // Either event name is accepted, so the check holds whether the blast only damaged
                // our player or killed it.
                string blast = peer.WaitFor("damage_grenade", "dead_grenade");
                Assert.Contains("\"affectedPlayerId\":\"u-barrel\"", blast);
                // The damage reported for our player must be 100.
                Assert.Equal(100f, Damage(blast));
            }
        }

        [Fact]
        public void OpponentDeathAndRespawn_ShowLootAndBringItBack()
        {
            using (var peer = new Peer("loot-peer"))
            {
                Join("loot");
                peer.Emit("battle_join", "{\"character\":104}");
                OpponentActor opponent = Opponent(peer);

                // The peer reports its own death in the sewer, naming its own id.
                peer.Emit("dead_sewer", "{\"opponentId\":\"u-loot-peer\",\"getDamageMethods\":306,\"damagePos\":{\"posX\":0,\"posY\":0}}");
                Assert.True(RunUntil(() => Live<LootActor>() > 0));
                Assert.True(opponent.CharacterManager.CharacterHealthActor.CurrentHealth <= 0f);

                // Respawning must bring the same opponent actor back to full health, 100.
                peer.Emit("player_respawn", "{\"character\":104}");
                Assert.True(RunUntil(() => opponent.CharacterManager.CharacterHealthActor.CurrentHealth == 100f));
            }
        }

        [Fact]
        public void PickupsThatAnOpponentTakes_LeaveOurScreen()
        {
            using (var peer = new Peer("taker-peer"))
            {
                peer.Emit("battle_join", "{\"character\":101}");
                PlayerActor player = Join("dropper");
                Opponent(peer);
                // Moves our player to (-8, 1) before the pickups appear.
                player.transform.position = new Vector3(-8f, 1f, 0f);
                // Run twice, once for each drink. It waits for exactly one ability on screen, lets
                // one second pass, and reads that ability's id. The peer then takes it by that id,
                // and the drink must disappear from our screen.
                void PeerTakesTheDrink()
                {
                    Assert.True(RunUntil(() => Live<AbilityActor>() == 1));
                    GameHost.Run(1f);
                    string id = Object.FindObjectsOfType<AbilityActor>(false).Single().abilityId;
                    peer.Emit("take_ability", $"{{\"abilityId\":\"{id}\",\"abilityPos\":{{\"posX\":0,\"posY\":0}},\"abilityType\":200}}");
                    Assert.True(RunUntil(() => Live<AbilityActor>() == 0));
                }

                // The first drink comes from our own input; the second comes from the peer's
                // drop_ability.
                GameHost.Execute("key E 0.1");
                PeerTakesTheDrink();
                peer.Emit("drop_ability", "{\"throwForce\":300,\"isFacingRight\":true,\"abilityType\":200,\"playerPos\":{\"posX\":0,\"posY\":0}}");
                PeerTakesTheDrink();
            }
        }

        [Fact]
        public void Messages_AreShownInTheirActors()
        {
            Join("messages");

            Server.Type("bonus_message {\"ownerId\":\"u-messages\",\"message\":\"Bonus +1\"}");
            Server.Type("killFeed_message {\"ownerId\":\"u-messages\",\"message\":\"You killed Bob\"}");
            Server.Type("game_message \"Round two\"");
            Server.Type("attention_message \"Metro coming\"");
            Server.Type("server_message \"Server restarts soon\"");

            // Only the last message typed is polled for. The four earlier ones are asserted
            // straight away, which relies on them having been handled by the time it arrives.
            Assert.True(RunUntil(() => Object.FindObjectsOfType<ServerMessageActor>(false).Single().Message_Txt.text == "Server restarts soon"));
            Assert.Equal("Bonus +1", Object.FindObjectsOfType<BonusMessageActor>(false).Single().Message_Txt.text);
            Assert.Equal("You killed Bob", Object.FindObjectsOfType<KillFeedMessageActor>(false).Single().Message_Txt.text);
            Assert.Equal("Round two", Object.FindObjectsOfType<GameMessageActor>(false).Single().Message_Txt.text);
            Assert.Equal("Metro coming", Object.FindObjectsOfType<AttentionMessageActor>(false).Single().Message_Txt.text);
        }

        [Fact]
        public void LeaderboardUpdate_ChangesTheRows()
        {
            Join("leader");

            Server.Type("update_dailyLeaderboard {\"userId\":\"u-leader\",\"leaderboardPlayerData\":{\"nickname\":\"Player-leader\",\"score\":42}}");

            // The test passes if any row shows the nickname and score sent in the update.
            Assert.True(RunUntil(() => Object.FindObjectsOfType<LeaderboardPlayer_Item>(false).Any(row => row.Nickname_Txt.text == "Player-leader" && row.Score_Txt.text == "42")));
        }

        [Fact]
        public void EventsAboutAnUnknownPlayer_AreIgnored()
        {
            Join("unknown");

            // Each of these lines names "nobody", an id that no player in this test has.
            Server.Type("opponent_jump \"nobody\"");
            Server.Type("opponent_controller {\"playerId\":\"nobody\",\"posX\":1,\"posY\":1}");
            Server.Type("opponent_leaved \"nobody\"");
            // Gives the client one second to handle the three events before the checks below.
            GameHost.Run(1f);

            Assert.Empty(OpponentsManager.Instance.opponentsInBattle);
            // Besides the opponent list staying empty, no log line may start with "Error".
            Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));
        }
    }
}
