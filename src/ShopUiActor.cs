/*
 * A shop UI actor tied to the shop manager; its empty Start does nothing.
 */
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class ShopUiActor : Actor<ShopManager>
    {
        private void Start()
        {

        }
    }
}
