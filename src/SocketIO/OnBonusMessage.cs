/*
 * Receives "bonus_message" while registered with SocketManager. On parses each message as
 * ResultObject<SendInfoMessage> and pushes the payload as OnBonusMessage.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnBonusMessage : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnBonusMessage()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("bonus_message", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("bonus_message", this);
        }

        public void On(string data)
        {
            ResultObject<SendInfoMessage> resultObject = JsonConvert.DeserializeObject<ResultObject<SendInfoMessage>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // Pushed unconditionally; a reply that is not Success still delivers its data, which
            // may be null.
            Push(ManagerEvents.OnBonusMessage, resultObject.data);
        }
    }
}
