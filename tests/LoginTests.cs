using System.Linq;
using BattleMedal.Host;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BattleMedal.Tests
{
    /// <summary>
    /// The start: sign-in through LoginSceneManager, the loading bar, the menu and its music.
    /// </summary>
    public class LoginTests : HostTest
    {
        public LoginTests(ServerFixture server) : base(server)
        {
        }

        [Fact]
        public void LogIn_ReachesMenuWithUserAndNickname()
        {
            LogIn("login");

            Assert.Equal("u-login", UserManager.Instance.userId);
            Assert.Equal("Player-login", GameHost.Find("Nickname_Txt").GetComponent<Text>().text);
            Assert.NotNull(GameHost.Find("Home_Panel"));
            AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
            Assert.Same(AssetManager.Instance.SoundList.Home_Music, music.clip);
            Assert.True(music.loop);
        }

        [Fact]
        public void EmptyCustomId_IsRefused_AndTheMenuNeverLoads()
        {
            GameHost.Start(ServerFixture.Url, "");
            Assert.True(RunUntil(() => EngineHost.Log.Any(line => line.Contains("HATA: SigninWithCustomId"))));
            GameHost.Execute("mousebutton 0.1");
            GameHost.Run(2f);

            Assert.Equal("Loading", Scene);
            Assert.Null(UserManager.Instance.userId);
            Assert.Null(GameHost.Find("TapToScreen_Obj"));
        }

        [Fact]
        public void MenuButtons_OpenTheInventoryAndLinks_AndLoadTheBattle()
        {
            LogIn("menu");
            GameHost.Execute("click Jeff_Btn");
            Assert.NotNull(GameHost.Find("Inventory_Panel"));
            GameHost.Execute("click Back_Btn");
            Assert.Null(GameHost.Find("Inventory_Panel"));

            GameHost.Execute("click JoinDiscord_Btn");
            GameHost.Execute("click Battle_Btn");

            Assert.Contains(EngineHost.Log, line => line.StartsWith("OpenURL: "));
            Assert.True(RunUntil(() => Scene == "NewScene"));
        }
    }
}
