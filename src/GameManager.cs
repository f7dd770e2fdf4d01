/*
 * Starts login after a 0.1 second delay by invoking Authentication, which calls Step1 on the
 * LoginSceneManager singleton.
 */
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class GameManager : ManagerActorFramework.Manager<GameManager>
    {
        #region UNITY METHODS

        private void Start()
        {
            Invoke(nameof(Authentication), 0.1f);
        }

        #endregion

        #region METHODS

        private void Authentication()
        {
            Singleton<LoginSceneManager>.Instance.Step1();
        }

        #endregion
    }
}
