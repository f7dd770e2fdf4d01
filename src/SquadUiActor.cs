/*
 * A squad UI actor tied to the squad manager; its empty Start does nothing.
 */
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class SquadUiActor : Actor<SquadManager>
    {
        private void Start()
        {

        }
    }
}
