/*
 * Handles "dead_bullet" messages while subscribed. On reuses the bullet-damage payload type,
 * ExportBulletDamageData, and pushes the parsed data as OnDeadBullet.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDeadBullet : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnDeadBullet()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("dead_bullet", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("dead_bullet", this);
        }

        public void On(string data)
        {
            ResultObject<ExportBulletDamageData> resultObject = JsonConvert.DeserializeObject<ResultObject<ExportBulletDamageData>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // The push is not gated by the code, so error replies still forward their data.
            Push(ManagerEvents.OnDeadBullet, resultObject.data);
        }
    }
}
