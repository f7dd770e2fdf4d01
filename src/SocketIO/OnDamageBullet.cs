/*
 * Handles "damage_bullet" messages from the server once SocketSubscribe has registered this
 * instance. On deserializes each into ResultObject<ExportBulletDamageData> and pushes the damage
 * data as OnDamageBullet.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDamageBullet : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnDamageBullet()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("damage_bullet", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("damage_bullet", this);
        }

        public void On(string data)
        {
            ResultObject<ExportBulletDamageData> resultObject = JsonConvert.DeserializeObject<ResultObject<ExportBulletDamageData>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // The push does not depend on the code; every message is forwarded.
            Push(ManagerEvents.OnDamageBullet, resultObject.data);
        }
    }
}
