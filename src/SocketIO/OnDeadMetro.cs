/*
 * Receives "dead_metro" messages, the event name the dead-metro sender also uses, while registered
 * with SocketManager. On parses each as ResultObject<ExportDeadMetroData> and pushes the data as
 * OnDeadMetro.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDeadMetro : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnDeadMetro()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("dead_metro", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("dead_metro", this);
        }

        public void On(string data)
        {
            ResultObject<ExportDeadMetroData> resultObject = JsonConvert.DeserializeObject<ResultObject<ExportDeadMetroData>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // The code does not affect the push; every message is forwarded.
            Push(ManagerEvents.OnDeadMetro, resultObject.data);
        }
    }
}
