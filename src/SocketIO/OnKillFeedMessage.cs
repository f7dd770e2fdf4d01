/*
 * Receives "killFeed_message" while registered with SocketManager; the name must keep its exact
 * camel-case spelling. On parses each message as ResultObject<SendInfoMessage> and pushes the
 * payload as OnKillFeedMessage.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnKillFeedMessage : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnKillFeedMessage()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("killFeed_message", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("killFeed_message", this);
        }

        public void On(string data)
        {
            ResultObject<SendInfoMessage> resultObject = JsonConvert.DeserializeObject<ResultObject<SendInfoMessage>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // Every message is pushed whatever its code.
            Push(ManagerEvents.OnKillFeedMessage, resultObject.data);
        }
    }
}
