/*
 * Receives "battle_chat" messages while subscribed to SocketManager. On parses each one as
 * ResultObject<SendInfoMessage> and publishes the SendInfoMessage as OnBattleChat.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnBattleChat : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnBattleChat()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("battle_chat", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("battle_chat", this);
        }

        public void On(string data)
        {
            ResultObject<SendInfoMessage> resultObject = JsonConvert.DeserializeObject<ResultObject<SendInfoMessage>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // The code is computed but does not gate the push, so every message is forwarded,
            // including ones with a non-Success code.
            Push(ManagerEvents.OnBattleChat, resultObject.data);
        }
    }
}
