/*
 * Opponent-side actor under OpponentsManager that exposes public drop and take ability methods to
 * callers.
 */
using UnityEngine;
using TelneMex.BattleMedal.SocketIO;
using ManagerActorFramework;
using ManagerActorFramework.Core;
namespace TelneMex.BattleMedal
{
    public class OpponentAbilityActor : Actor<OpponentsManager>
    {
        public void DropAbility()
        {
        }

        public void TakeAbility()
        {
        }
    }
}
