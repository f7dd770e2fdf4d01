/*
 * Wires sign-in through two buses. SocketManager announces the connection and the sign-in result
 * to the handlers registered in Start. This manager publishes the sign-in request, which
 * EmitSigninWithCustomId receives because it subscribes to this manager. Start must have
 * subscribed before the connection completes, or Step2 never runs.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Boot steps: shows the loading bar and connects, signs in with the device id once the socket
    /// is connected, and leaves the menu to the bar's tap once signed in.
    /// </summary>
    public class LoginSceneManager : Manager<LoginSceneManager>
    {
        /// <summary>
        /// Loading-bar steps: 1 once the socket connects, 2 once sign-in succeeds.
        /// </summary>
        private const int MaxStep = 2;

        #region UNITY METHODS

        private void Start()
        {
            SocketManager.Instance.Subscribe(ManagerEvents.OnConnected, Step2);
            SocketManager.Instance.Subscribe(ManagerEvents.SigninWithCustomIdSuccess, SigninWithCustomIdSuccess);
            SocketManager.Instance.Subscribe(ManagerEvents.SigninWithCustomIdError, SigninWithCustomIdError);
        }

        #endregion

        #region METHODS

        public void Step1()
        {
            // The scene change is handed to the loading bar as a callback and does not run here.
            Singleton<LoadingManager>.Instance.ShowLoadingBar(() => Singleton<SceneController>.Instance.ChangeScene(Scenes.Menu), MaxStep);
            Singleton<SocketManager>.Instance.RequestConnect();
        }

        private void Step2(object[] args)
        {
            Singleton<LoadingManager>.Instance.ChangeStep(1);
            Publish(ManagerEvents.EmitSigninWithCustomId, new UserCustomIdInfo { CustomId = SystemInfo.deviceUniqueIdentifier });
        }

        #endregion

        #region CALLBACKS

        private void SigninWithCustomIdSuccess(object[] args)
        {
            Singleton<UserManager>.Instance.InitUserData((UserData)args[0]);
            Singleton<LoadingManager>.Instance.ChangeStep(MaxStep);
        }

        private void SigninWithCustomIdError(object[] args)
        {
            Debug.LogError("HATA: SigninWithCustomId! " + args[0]);
        }

        #endregion
    }
}
