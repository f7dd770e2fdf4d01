/*
 * Fills a nickname text from the user manager's combined profile whenever the home scene manager
 * raises the show-menu-profile event; the event arguments are ignored.
 */
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class ProfileUiActor : Actor<ProfileManager>
    {
        public Text Nickname_Txt;
        
        public void Start() => Listen();

        private void Listen() => Singleton<HomeSceneManager>.Instance.Subscribe(ManagerEvents.ShowMenuProfile, ShowMenuProfile);
        public void ShowMenuProfile(object[] args) => Nickname_Txt.text = Singleton<UserManager>.Instance.userCombinedInfo.Profile.Nickname;
    }
}
