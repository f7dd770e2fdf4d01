/*
 * Settings manager singleton with an empty Start and no other behaviour.
 */
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class SettingsManager : ManagerActorFramework.Manager<SettingsManager>
    {
        #region UNITY METHODS

        private void Start()
        {
        }

        #endregion
    }
}
