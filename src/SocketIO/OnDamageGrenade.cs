/*
 * Handles "damage_grenade" messages while registered with SocketManager, the same name the
 * grenade-damage sender uses. On turns each into ResultObject<ExportGrenadeDamageData> and pushes
 * the data as OnDamageGrenade.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDamageGrenade : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnDamageGrenade()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("damage_grenade", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("damage_grenade", this);
        }

        public void On(string data)
        {
            ResultObject<ExportGrenadeDamageData> resultObject = JsonConvert.DeserializeObject<ResultObject<ExportGrenadeDamageData>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // Every message is pushed, whatever code it carries.
            Push(ManagerEvents.OnDamageGrenade, resultObject.data);
        }
    }
}
