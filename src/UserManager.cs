/*
 * Holds the signed-in user's id and combined info. InitUserData must run first, since every setter
 * writes into the nested profile or account info of userCombinedInfo.
 */
using System;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class UserManager : Manager<UserManager>
    {
        /// <summary>
        /// Returns true when the stored nickname is null or empty, so a true result means the user
        /// has no nickname set.
        /// </summary>
        public bool InitUserData(UserData userData)
        {
            this.userId = userData.userId;
            this.userCombinedInfo = userData.userInfo;
            return String.IsNullOrEmpty(this.userCombinedInfo.Profile.Nickname);
        }

        public string userId { get; private set; }

        public UserCombinedInfo userCombinedInfo { get; private set; }

        /// <summary>
        /// Edits the shared object in place, so anything holding userCombinedInfo sees the change.
        /// </summary>
        public void SetUserNickname(string nickname)
        {
            this.userCombinedInfo.Profile.Nickname = nickname;
        }

        public void SetAndroidDeviceInfo(UserAndroidDeviceInfo androidDeviceInfo)
        {
            this.userCombinedInfo.AccountInfo.AndroidDeviceInfo = androidDeviceInfo;
        }

        public void SetIosDeviceInfo(UserIosDeviceInfo iosDeviceInfo)
        {
            this.userCombinedInfo.AccountInfo.IosDeviceInfo = iosDeviceInfo;
        }

        public void SetCustomIdInfo(UserCustomIdInfo customIdInfo)
        {
            this.userCombinedInfo.AccountInfo.CustomDeviceInfo = customIdInfo;
        }
    }
}
