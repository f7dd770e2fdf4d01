/*
 * A medals UI actor tied to the medals manager; its Start is empty, so it does nothing at run
 * time.
 */
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class MedalsUiActor : Actor<MedalsManager>
    {
        private void Start()
        {

        }
    }
}
