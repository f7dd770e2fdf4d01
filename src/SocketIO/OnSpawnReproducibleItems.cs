/*
 * Registers this instance with SocketManager for "spawn_reproducibleItems" and removes it again.
 * The name must be spelled the same way in both calls for them to pair up.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnSpawnReproducibleItems : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnSpawnReproducibleItems()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("spawn_reproducibleItems", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("spawn_reproducibleItems", this);
        }

        public void On(string data)
        {
        }
    }
}
