/*
 * Registers this instance with SocketManager for "destroy_expiredLoots" and unregisters it again.
 * The spelling, an underscore plus camel case, must stay identical in both calls.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDestroyExpiredLoots : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnDestroyExpiredLoots()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("destroy_expiredLoots", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("destroy_expiredLoots", this);
        }

        public void On(string data)
        {
        }
    }
}
