/*
 * A rewards UI actor tied to the rewards manager; its empty Start does nothing.
 */
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class RewardsUiActor : Actor<RewardsManager>
    {
        private void Start()
        {

        }
    }
}
