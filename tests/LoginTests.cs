/*
 * Covers the game's start up to the Menu: login with a custom id, the nickname and home music, the
 * loading bar's tap-to-continue, popups, a refused empty id and the Menu buttons. Tests start the
 * game through GameHost.Start or HostTest.LogIn, which waits for the tap object, taps and waits
 * for the Menu.
 */
using System.Collections.Generic;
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

            // Login with id "login" must give user id u-login and nickname Player-login, with the
            // home music set to loop.
            Assert.Equal("u-login", UserManager.Instance.userId);
            Assert.Equal("Player-login", GameHost.Find("Nickname_Txt").GetComponent<Text>().text);
            Assert.NotNull(GameHost.Find("Home_Panel"));
            AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
            Assert.Same(AssetManager.Instance.SoundList.Home_Music, music.clip);
            Assert.True(music.loop);

            // Each bar calls back only after a tap: the first shows TapToScreen_Obj after 1.2 s,
            // the second is visible at once, and after both taps the count must be 2.
            int done = 0;
            LoadingManager.Instance.ShowLoadingBar(() => done++, 1, 1);
            GameHost.Run(1.2f);
            Assert.NotNull(GameHost.Find("TapToScreen_Obj"));
            GameHost.Execute("mousebutton 0.1");
            LoadingManager.Instance.ShowLoadingBar(() => done++, 1, 1);
            Assert.NotNull(GameHost.Find("LoadingBar_Obj"));
            GameHost.Run(1.2f);
            GameHost.Execute("mousebutton 0.1");
            Assert.Equal(2, done);
        }

        [Fact]
        public void Popups_CloseOnRequest_AndAPopupOpenedFromACallbackStaysOpen()
        {
            GameHost.Start(ServerFixture.Url, "popup");
            PopupActor popup = Object.FindObjectsOfType<PopupActor>(false).Single();
            var answers = new List<string>();
            PopupManager.Instance.Show_StandartPopup("Saved", "Your costume is saved.", "Ok",
                () => PopupManager.Instance.Show_OptionalPopup("Battle", "Join a battle?", () => answers.Add("yes"), noBtnClicked: () => answers.Add("no")));

            // Closing the standard popup runs its callback, which opens the optional popup, and
            // that new popup must stay open.
            PopupManager.Instance.ClosePopup();
            Assert.True(popup.Popup_Panel.activeSelf && popup.DoubleButton_Panel.activeSelf);
            Assert.True(PopupManager.Instance.IsActivePopup());

            // The next close answers the optional popup with its no callback; the third finds
            // nothing open and adds no answer.
            PopupManager.Instance.ClosePopup();
            PopupManager.Instance.ClosePopup();
            Assert.Equal(new[] { "no" }, answers);
            Assert.False(popup.Popup_Panel.activeSelf);
            Assert.False(PopupManager.Instance.IsActivePopup());
        }

        [Fact]
        public void EmptyCustomId_IsRefused_AndTheMenuNeverLoads()
        {
            // An empty id is refused with a logged SigninWithCustomId error; after a tap and 2 s
            // the game is still in Loading, with no user id and no tap object.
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

            // The link button must leave a logged OpenURL line, and Battle_Btn must load NewScene.
            GameHost.Execute("click JoinDiscord_Btn");
            GameHost.Execute("click Battle_Btn");

            Assert.Contains(EngineHost.Log, line => line.StartsWith("OpenURL: "));
            Assert.True(RunUntil(() => Scene == "NewScene"));
        }
    }
}
