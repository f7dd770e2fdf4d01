/*
 * Registers this instance with SocketManager for "destroy_expiredAbilities" and removes it again.
 * The name mixes an underscore with camel case, and both calls must use exactly this spelling to
 * stay paired.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDestroyExpiredAbilities : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnDestroyExpiredAbilities()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("destroy_expiredAbilities", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("destroy_expiredAbilities", this);
        }

        public void On(string data)
        {
        }
    }
}
