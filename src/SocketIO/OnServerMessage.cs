/*
 * Listens for "server_message" between SocketSubscribe and SocketUnsubscribe. On parses each
 * message as ResultObject<string> and publishes the string as OnServerMessage.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnServerMessage : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnServerMessage()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("server_message", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("server_message", this);
        }

        public void On(string data)
        {
            ResultObject<string> resultObject = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // The push happens for every message, whatever its code.
            Push(ManagerEvents.OnServerMessage, resultObject.data);
        }
    }
}
