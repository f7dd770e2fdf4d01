/*
 * Registers this instance with SocketManager for the "elevator_moved" socket event and removes it
 * again. Both calls use the same name so that they pair up.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnElevatorMoved : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnElevatorMoved()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("elevator_moved", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("elevator_moved", this);
        }

        public void On(string data)
        {
        }
    }
}
