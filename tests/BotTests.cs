/*
 * Starts the game directly in the Bot scene with GameHost.Start and checks path finding, a bot's
 * patrol and fire, and the Bot follower. FindPath runs 0.3 s before asking PathRequestManager,
 * whose answer arrives through a callback that RunUntil polls for up to 2 s. StartBot waits until
 * exactly one BotControllerActor is active and returns it.
 */
using System.Linq;
using BattleMedal.Host;
using TelneMex.BattleMedal;
using UnityEngine;
using Xunit;

namespace BattleMedal.Tests
{
    /// <summary>
    /// The bot scene: A* over the Platform boxes, the patrol, the attack and the Bot.cs follower.
    /// </summary>
    public class BotTests : HostTest
    {
        public BotTests(ServerFixture server) : base(server)
        {
        }

        private static BotControllerActor StartBot()
        {
            GameHost.Start(ServerFixture.Url, "bot", "Bot");
            Assert.True(RunUntil(() => Object.FindObjectsOfType<BotControllerActor>(false).Length == 1));
            return Object.FindObjectsOfType<BotControllerActor>(false).Single();
        }

        /// <summary>
        /// Asks PathRequestManager for a path once the grid is built, and runs until the answer.
        /// </summary>
        private static (Vector2[] path, bool success) FindPath(Vector2 start, Vector2 target)
        {
            GameHost.Start(ServerFixture.Url, "path", "Bot");
            GameHost.Run(0.3f);
            (Vector2[] path, bool success)? found = null;
            PathRequestManager.RequestPath(start, target, (path, success) => found = (path, success));
            Assert.True(RunUntil(() => found != null, 2f));
            return found.Value;
        }

        [Fact]
        public void PathFinding_FindsAPathUpARise()
        {
            // From (10, 2.4) to (18, 4.5) the path must start within 0.5 of the start, end within
            // 0.5 of (18, 4.2), and contain at least one step whose y rises more than 1 above the
            // previous point.
            var (path, success) = FindPath(new Vector2(10f, 2.4f), new Vector2(18f, 4.5f));

            Assert.True(success);
            Assert.True(Vector2.Distance(path.First(), new Vector2(10f, 2.4f)) < 0.5f);
            Assert.True(Vector2.Distance(path.Last(), new Vector2(18f, 4.2f)) < 0.5f);
            Assert.Contains(Enumerable.Range(1, path.Length - 1), i => path[i].y > path[i - 1].y + 1f);
        }

        [Fact]
        public void PathFinding_ReportsFailureForATargetNoPathReaches()
        {
            // No path reaches (10, 1) from the start: the answer must be failure with an empty
            // array, and no Error line is logged.
            var (path, success) = FindPath(new Vector2(10f, 2.4f), new Vector2(10f, 1f));

            Assert.False(success);
            Assert.Empty(path);
            Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));
        }

        [Fact]
        public void Bot_WalksItsPathToAPatrolPoint()
        {
            BotControllerActor bot = StartBot();
            // Waits for the private isTargetSelected flag, then the bot's nodeCheck point must
            // come within 0.6 of currentTarget inside 20 s.
            Assert.True(RunUntil(() => Private<bool>(bot, "isTargetSelected")));
            Vector2 target = Private<Vector2>(bot, "currentTarget");

            Assert.True(RunUntil(() => Vector2.Distance(bot.nodeCheck.position, target) < 0.6f, 20f));
        }

        [Fact]
        public void Bot_FiresRealBulletsAtAnOpponentInRange()
        {
            BotControllerActor bot = StartBot();
            // Puts the bot 6 units left of the object named Opponent; it must set isFiring and
            // real BulletActor objects must appear.
            bot.transform.position = GameHost.Find("Opponent").transform.position + new Vector3(-6f, 0f, 0f);

            Assert.True(RunUntil(() => Private<bool>(bot, "isFiring") && Object.FindObjectsOfType<BulletActor>(false).Length > 0));
        }

        [Fact]
        public void Follower_ReachesItsTarget()
        {
            GameHost.Start(ServerFixture.Url, "follower", "Bot");
            Bot follower = Object.FindObjectsOfType<Bot>(false).Single();

            // The follower has up to 20 s to come within 1 unit of its target transform.
            Assert.True(RunUntil(() => Vector2.Distance(follower.transform.position, follower.target.position) < 1f, 20f));
        }
    }
}
