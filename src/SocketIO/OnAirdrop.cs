/*
 * Registers this instance with SocketManager under the "airdrop" socket event and removes it
 * again. SocketSubscribe and SocketUnsubscribe use the same name so that the two calls pair up.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnAirdrop : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnAirdrop()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("airdrop", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("airdrop", this);
        }

        public void On(string data)
        {
        }
    }
}
