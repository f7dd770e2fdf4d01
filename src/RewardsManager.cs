/*
 * Rewards manager singleton with an empty Start and no other behaviour.
 */
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class RewardsManager : ManagerActorFramework.Manager<RewardsManager>
    {
        #region UNITY METHODS

        private void Start()
        {
        }

        #endregion
    }
}
