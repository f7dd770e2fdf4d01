/*
 * Handles "dead_grenade" messages while subscribed through SocketManager. On parses each as
 * ResultObject<ExportGrenadeDamageData>, the same type used for grenade damage, and pushes the
 * data as OnDeadGrenade.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDeadGrenade : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnDeadGrenade()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("dead_grenade", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("dead_grenade", this);
        }

        public void On(string data)
        {
            ResultObject<ExportGrenadeDamageData> resultObject = JsonConvert.DeserializeObject<ResultObject<ExportGrenadeDamageData>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // Every message is forwarded whatever its code.
            Push(ManagerEvents.OnDeadGrenade, resultObject.data);
        }
    }
}
