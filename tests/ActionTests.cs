/*
 * Drives our player with input commands sent to GameHost, such as keys, mouse moves and mouse
 * buttons held for a number of seconds, and checks both the local result and what a Peer receives
 * from the server. Each test gets a fresh battle through HostTest.Join, which logs in, enters the
 * battle, presses Spawn_Btn and waits until the player exists. Tests that need an opponent have
 * the peer emit battle_join and player_controller, then use RunUntil to wait until that opponent
 * stands where the peer placed it.
 */
using System.Linq;
using BattleMedal.Host;
using TelneMex.BattleMedal;
using UnityEngine;
using Xunit;

namespace BattleMedal.Tests
{
    /// <summary>
    /// Our player's actions from the PC input to their result here and on the server.
    /// </summary>
    public class ActionTests : HostTest
    {
        public ActionTests(ServerFixture server) : base(server)
        {
        }

        /// <summary>
        /// Reads PlayerWeaponActor's private currentWeaponInfo by reflection; the tests also write
        /// BulletsLeft and ClipsLeft through it to set up ammo before an action.
        /// </summary>
        private static WeaponInfo Ammo(PlayerActor player) => Private<WeaponInfo>(player.PlayerWeaponActor, "currentWeaponInfo");

        [Fact]
        public void MoveAndAim_MovesFacesAndStreamsController()
        {
            // The peer exists before our player joins, and the using block disposes it at the end
            // of the test, before HostTest.Dispose resets the engine.
            using (var peer = new Peer("move-peer"))
            {
                PlayerActor player = Join("move");
                float startX = player.transform.position.x;
                // AimAt uses ScreenHeight / 2 / orthographicSize pixels per world unit, so with a
                // 1080-pixel-high screen and size 5 it uses 108, and this aim lands 540 pixels
                // right of where the camera's position projects.
                AimAt((Vector2)player.transform.position + new Vector2(5f, 0f));

                // D is held for 0.5 s and the player must gain more than 1 unit of x, an average
                // above 2 units per second.
                GameHost.Execute("key D 0.5");

                Assert.True(player.transform.position.x > startX + 1f);
                Assert.True(player.CharacterManager.isFacingRight);
                // WaitFor returns the relayed data as text, so the facing flag is matched as a
                // substring of the JSON.
                Assert.Contains("\"facingRight\":true", peer.WaitFor("opponent_controller"));

                // With no key held, moving the aim behind the player for 0.2 s must turn it to
                // face left, so facing follows the aim and not only movement.
                AimAt((Vector2)player.transform.position + new Vector2(-5f, 0f));
                GameHost.Run(0.2f);
                Assert.False(player.CharacterManager.isFacingRight);
            }
        }

        [Fact]
        public void Jump_OnlyFromTheGround()
        {
            using (var peer = new Peer("jump-peer"))
            {
                PlayerActor player = Join("jump");
                float groundY = player.transform.position.y;

                // A 0.1 s tap must already lift the player more than 0.3 units above its height
                // after joining.
                GameHost.Execute("key Space 0.1");
                Assert.True(player.transform.position.y > groundY + 0.3f);
                Assert.Contains("u-jump", peer.WaitFor("opponent_jump"));

                Rigidbody2D body = player.GetComponent<Rigidbody2D>();
                // A second press while still rising must not add upward speed, so vertical
                // velocity has to drop below the value read here.
                float rising = body.velocity.y;
                GameHost.Execute("key Space 0.05");
                Assert.True(body.velocity.y < rising);
            }
        }

        [Fact]
        public void Shoot_SpendsAmmo_HitsTheOpponent_AndReportsDamage()
        {
            using (var peer = new Peer("shoot-peer"))
            {
                // The peer joins first so our client has an opponent entry for it, which the
                // lookup below needs.
                peer.Emit("battle_join", "{\"character\":101}");
                PlayerActor player = Join("shoot");
                Vector2 target = (Vector2)player.transform.position + new Vector2(4f, 0f);
                // The peer reports itself 4 units right of our player, facing left and standing
                // still.
                peer.Emit("player_controller", $"{{\"posX\":{target.x},\"posY\":{target.y},\"isMoving\":false,\"facingRight\":false,\"weaponAngle\":0,\"headAngle\":0}}");
                Transform opponent = OpponentsManager.Instance.opponentsInBattle[peer.UserId].transform;
                // RunUntil polls in 0.1 s steps for up to 8 s, so the opponent has that long to
                // come within 0.1 units of the reported point.
                Assert.True(RunUntil(() => Vector2.Distance(opponent.position, target) < 0.1f));
                AimAt(target);
                int bullets = Ammo(player).BulletsLeft;

                // Holding the button 0.3 s may fire several shots; the test only asks for fewer
                // bullets, not a count.
                GameHost.Execute("mousebutton 0.3");

                Assert.True(Ammo(player).BulletsLeft < bullets);
                // The shot is relayed with our user id, and the damage report names the peer's id
                // as the player hit.
                Assert.Contains("\"playerId\":\"u-shoot\"", peer.WaitFor("opponent_shoot"));
                Assert.Contains("\"affectedPlayerId\":\"u-shoot-peer\"", peer.WaitFor("damage_bullet"));
                // The opponent's own health here must also fall below 100, not only the server's
                // record.
                Assert.True(RunUntil(() => OpponentsManager.Instance.opponentsInBattle[peer.UserId].CharacterManager.CharacterHealthActor.CurrentHealth < 100f));
                // Live counts only active objects, so an Effect must still be alive once health
                // has dropped.
                Assert.True(Live<Effect>() > 0);
            }
        }

        [Fact]
        public void EmptyClip_ReloadsInsteadOfFiring()
        {
            PlayerActor player = Join("empty");
            // The clip is emptied through the weapon info first, and the clip count is read after
            // that, as the value before any reload.
            Ammo(player).BulletsLeft = 0;
            int clips = Ammo(player).ClipsLeft;

            GameHost.Execute("mousebutton 0.1");

            // The press must create no bullet and leave the count at zero right after it, because
            // the refill comes later.
            Assert.Equal(0, Live<BulletActor>());
            Assert.Equal(0, Ammo(player).BulletsLeft);
            // The refill arrives after some frames and uses exactly one clip, for example 3 clips
            // become 2.
            Assert.True(RunUntil(() => Ammo(player).BulletsLeft > 0));
            Assert.Equal(clips - 1, Ammo(player).ClipsLeft);
        }

        [Fact]
        public void Reload_RefillsAfterTheServer_UntilTheServerRefuses()
        {
            PlayerActor player = Join("reload");
            int perClip = player.PlayerWeaponActor.currentWeaponData.WeaponStatistic.BulletsPerClip;
            // One reload per remaining clip: with 3 clips the loop runs for 2, 1 and 0, each time
            // dropping to 1 bullet, pressing R and waiting for a full clip of perClip bullets and
            // one clip fewer.
            for (int clips = Ammo(player).ClipsLeft - 1; clips >= 0; clips--)
            {
                Ammo(player).BulletsLeft = 1;
                GameHost.Execute("key R 0.1");
                Assert.True(RunUntil(() => Ammo(player).BulletsLeft == perClip));
                Assert.Equal(clips, Ammo(player).ClipsLeft);
            }

            Ammo(player).BulletsLeft = 1;
            GameHost.Execute("key R 0.1");

            // With no clips left the server refuses: the error line is logged and the count must
            // still be 1, so the client does not refill before the server's answer.
            Assert.True(RunUntil(() => EngineHost.Log.Any(line => line.Contains("HATA: PlayerWeaponReloadError"))));
            Assert.Equal(1, Ammo(player).BulletsLeft);
        }

        [Fact]
        public void ChangeWeapon_PutsTheOtherWeaponInHand_AndBackWithItsAmmo()
        {
            PlayerActor player = Join("change");
            string primary = player.PlayerWeaponActor.primaryWeaponId;
            string secondary = player.PlayerWeaponActor.secondaryWeaponId;
            // The compound assignments lower the live values and keep the results, so the primary
            // leaves with 5 bullets and 1 clip fewer.
            int bullets = Ammo(player).BulletsLeft -= 5;
            int clips = Ammo(player).ClipsLeft -= 1;

            GameHost.Execute("key Q 0.1");

            // RunUntil waits, rather than a fixed time, for the data of the weapon in hand to
            // change to the secondary.
            Assert.True(RunUntil(() => player.PlayerWeaponActor.currentWeaponData.Id == secondary));
            Assert.False(player.PlayerWeaponActor.isPrimaryWeapon);
            GameHost.Execute("key Q 0.1");
            Assert.True(RunUntil(() => player.PlayerWeaponActor.currentWeaponData.Id == primary));
            // Switching back must restore the primary's lowered counts, and the ammo text shows
            // them as bullets / clips, for example "10 / 2".
            Assert.Equal(bullets, Ammo(player).BulletsLeft);
            Assert.Equal(clips, Ammo(player).ClipsLeft);
            Assert.Equal($"{bullets} / {clips}", PlayerControllerManager.Instance.Ammo_Txt.text);
        }

        [Fact]
        public void Grenade_IsThrownOnce_ExplodesAndReportsOurDamage()
        {
            using (var peer = new Peer("grenade-peer"))
            {
                PlayerActor player = Join("grenade");
                // Aims 1.5 units ahead and 1 unit down, then runs 0.2 s before the throw.
                AimAt((Vector2)player.transform.position + new Vector2(1.5f, -1f));
                GameHost.Run(0.2f);

                GameHost.Execute("key F 0.05");

                // A 0.05 s press throws one grenade and leaves grenadeAmount at 0.
                Assert.Equal(1, Live<GrenadeActor>());
                Assert.Equal(0, PlayerManager.Instance.playerData.grenadeAmount);
                Assert.Contains("\"ownerId\":\"u-grenade\"", peer.WaitFor("opponent_grenade"));
                Assert.True(RunUntil(() => Live<GrenadeActor>() == 0));
                Assert.True(Live<Effect>() > 0);
                // The grenade may hurt or kill our own player; WaitFor takes either event name and
                // the relayed data must name our id.
                Assert.Contains("\"affectedPlayerId\":\"u-grenade\"", peer.WaitFor("damage_grenade", "dead_grenade"));

                // With no grenades left, a second press throws nothing.
                GameHost.Execute("key F 0.05");
                Assert.Equal(0, Live<GrenadeActor>());

                peer.Emit("battle_join", "{\"character\":101}");
                Vector2 beside = (Vector2)player.transform.position + new Vector2(2.5f, 0f);
                peer.Emit("player_controller", $"{{\"posX\":{beside.x},\"posY\":{beside.y},\"isMoving\":false,\"facingRight\":false,\"weaponAngle\":0,\"headAngle\":0}}");
                // The wait checks for the entry before its position, since the opponent may not
                // exist yet when the loop starts.
                Assert.True(RunUntil(() => OpponentsManager.Instance.opponentsInBattle.ContainsKey(peer.UserId)
                    && Vector2.Distance(OpponentsManager.Instance.opponentsInBattle[peer.UserId].transform.position, beside) < 0.1f));
                // The peer throws from the origin with zero force; the test waits for the grenade
                // to appear here and then to be gone.
                peer.Emit("player_grenade", "{\"spawnPos\":{\"posX\":0,\"posY\":0},\"angle\":0,\"throwForce\":0,\"isFacingRight\":false}");
                Assert.True(RunUntil(() => Live<GrenadeActor>() == 1) && RunUntil(() => Live<GrenadeActor>() == 0));
                // Damage reads data.exportGetDamageData.damage from the relayed JSON, and 100 is
                // expected.
                Assert.Equal(100f, Damage(peer.WaitFor("damage_grenade", "dead_grenade")));
            }
        }

        [Fact]
        public void Ability_DropCostsOne_AndTakingTheEnergyDrinkSpeedsUp()
        {
            PlayerActor player = Join("ability");
            // Moves the player to (-8, 1) and lets it settle 0.3 s before reading the private
            // finalPlayerSpeed as the baseline.
            player.transform.position = new Vector3(-8f, 1f, 0f);
            GameHost.Run(0.3f);
            float speed = Private<float>(player.PlayerControllerActor, "finalPlayerSpeed");

            // E drops the item, which must show as one AbilityActor and leave abilityAmount at 0.
            GameHost.Execute("key E 0.1");

            Assert.True(RunUntil(() => Live<AbilityActor>() == 1));
            Assert.Equal(0, PlayerManager.Instance.playerData.abilityAmount);
            GameHost.Run(1f);
            // Walks toward the drink in 0.2 s presses of D or A, chosen by the side it lies on,
            // for at most 20 steps or 4 s.
            for (int step = 0; step < 20 && Live<AbilityActor>() > 0; step++)
            {
                Transform drink = Object.FindObjectsOfType<AbilityActor>(false).Single().transform;
                GameHost.Execute(drink.position.x > player.transform.position.x ? "key D 0.2" : "key A 0.2");
            }
            // Taking the drink must raise finalPlayerSpeed above the baseline and remove the item.
            Assert.True(RunUntil(() => Private<float>(player.PlayerControllerActor, "finalPlayerSpeed") > speed));
            Assert.Equal(0, Live<AbilityActor>());
        }

        [Fact]
        public void AfterRespawn_OnePressThrowsOneGrenade()
        {
            PlayerActor player = Join("respawn-press");
            // Kills the player where it stands, waits for RespawnSection, clicks Respawn_Btn and
            // waits until playerData says alive.
            player.DeadSewer(player.transform.position);
            Assert.True(RunUntil(() => GameHost.Find("RespawnSection") != null));
            GameHost.Execute("click Respawn_Btn");
            Assert.True(RunUntil(() => !PlayerManager.Instance.playerData.isDead));
            GameHost.Run(0.5f);

            GameHost.Execute("key F 0.05");

            // One short press after respawn must leave exactly one grenade in the scene.
            Assert.Equal(1, Live<GrenadeActor>());
        }
    }
}
