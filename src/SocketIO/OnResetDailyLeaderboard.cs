/*
 * Registers this instance with SocketManager for "reset_dailyLeaderboard" and unregisters it
 * again. Both calls must use this exact mixed-case name to stay paired.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnResetDailyLeaderboard : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnResetDailyLeaderboard()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("reset_dailyLeaderboard", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("reset_dailyLeaderboard", this);
        }

        public void On(string data)
        {
        }
    }
}
