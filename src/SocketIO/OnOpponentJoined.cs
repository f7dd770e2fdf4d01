/*
 * Handles "opponent_joined" messages while subscribed. On deserializes each into
 * ResultObject<ExportPlayerJoined> and publishes the joined-player data as OnOpponentJoined.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentJoined : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentJoined()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_joined", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_joined", this);
        }

        public void On(string data)
        {
            ResultObject<ExportPlayerJoined> resultObject = JsonConvert.DeserializeObject<ResultObject<ExportPlayerJoined>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // Not gated by the code; every message is forwarded, error replies included.
            Push(ManagerEvents.OnOpponentJoined, resultObject.data);
        }
    }
}
