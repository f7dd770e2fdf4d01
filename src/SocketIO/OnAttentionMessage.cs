/*
 * Listens for "attention_message" through SocketManager between SocketSubscribe and
 * SocketUnsubscribe. On deserializes each message as ResultObject<string> and pushes its string
 * data as OnAttentionMessage.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnAttentionMessage : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnAttentionMessage()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("attention_message", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("attention_message", this);
        }

        public void On(string data)
        {
            ResultObject<string> resultObject = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // The push happens for every message whatever its code, so an error reply still
            // forwards its data.
            Push(ManagerEvents.OnAttentionMessage, resultObject.data);
        }
    }
}
