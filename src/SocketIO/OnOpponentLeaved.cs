/*
 * Handles "opponent_leaved" messages while subscribed to SocketManager. On reads each as
 * ResultObject<string> and pushes the string as OnOpponentLeaved.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentLeaved : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentLeaved()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_leaved", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_leaved", this);
        }

        public void On(string data)
        {
            ResultObject<string> resultObject = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // Every message is pushed whatever its code, so the data may come from an error reply.
            Push(ManagerEvents.OnOpponentLeaved, resultObject.data);
        }
    }
}
