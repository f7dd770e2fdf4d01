using System;
using System.Reflection;
using BattleMedal.Host;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BattleMedal.Tests
{
    /// <summary>
    /// Drives the game as the host builds it, against the server stand-in.
    /// </summary>
    [Collection("server")]
    public abstract class HostTest : IDisposable
    {
        protected readonly ServerFixture Server;

        protected HostTest(ServerFixture server)
        {
            Server = server;
        }

        /// <summary>
        /// Runs frames until the condition holds or the time is up, and returns the condition.
        /// </summary>
        protected static bool RunUntil(Func<bool> condition, float seconds = 8f)
        {
            for (float waited = 0f; !condition() && waited < seconds; waited += 0.1f)
            {
                GameHost.Run(0.1f);
            }
            return condition();
        }

        protected static string Scene => SceneManager.GetActiveScene().name;

        protected static int Live<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>(false).Length;

        protected static T Private<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>
        /// The damage the server relayed in a damage_* or dead_* event.
        /// </summary>
        protected static float Damage(string data)
        {
            return System.Text.Json.JsonDocument.Parse(data).RootElement.GetProperty("data").GetProperty("exportGetDamageData").GetProperty("damage").GetSingle();
        }

        /// <summary>
        /// Puts the mouse on the screen point over this world position.
        /// </summary>
        protected static void AimAt(Vector2 world)
        {
            Camera camera = Camera.main;
            float pixels = EngineHost.ScreenHeight / 2f / camera.orthographicSize;
            Vector2 screen = (world - (Vector2)camera.transform.position) * pixels;
            GameHost.Execute($"mouse {EngineHost.ScreenWidth / 2f + screen.x} {EngineHost.ScreenHeight / 2f + screen.y}");
        }

        /// <summary>
        /// From GameManager's start through the loading bar's tap to the Menu.
        /// </summary>
        protected static void LogIn(string id)
        {
            GameHost.Start(ServerFixture.Url, id);
            Assert.True(RunUntil(() => UserManager.Instance.userId != null && GameHost.Find("TapToScreen_Obj") != null));
            GameHost.Execute("mousebutton 0.1");
            Assert.True(RunUntil(() => Scene == "Menu" && HomeSceneManager.Instance != null));
            GameHost.Run(0.5f);
        }

        /// <summary>
        /// Menu, Battle_Btn, then the spawn panel filled from game_status.
        /// </summary>
        protected static void EnterBattle(string id)
        {
            LogIn(id);
            GameHost.Execute("click Battle_Btn");
            Assert.True(RunUntil(() => GameHost.Find("MainSpawn_Panel") != null && BattleManager.Instance.currentGameStatus != null));
        }

        protected static PlayerActor Join(string id)
        {
            EnterBattle(id);
            GameHost.Execute("click Spawn_Btn");
            Assert.True(RunUntil(() => PlayerManager.Instance.playerActor != null));
            GameHost.Run(0.5f);
            return PlayerManager.Instance.playerActor;
        }

        public void Dispose()
        {
            EngineHost.Reset();
            GameHost.Run(0.2f);
        }
    }
}
