/*
 * Listens for "game_message" between SocketSubscribe and SocketUnsubscribe. On reads each message
 * as ResultObject<string> and pushes the string as OnGameMessage.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnGameMessage : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnGameMessage()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("game_message", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("game_message", this);
        }

        public void On(string data)
        {
            ResultObject<string> resultObject = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // The push is unconditional, so a reply whose code is not Success still delivers its
            // data.
            Push(ManagerEvents.OnGameMessage, resultObject.data);
        }
    }
}
