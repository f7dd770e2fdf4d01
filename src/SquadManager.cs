/*
 * Manager whose Start does nothing; it has no state or other behaviour.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class SquadManager : Manager<SquadManager>
    {
        private void Start()
        {
        }
    }
}
