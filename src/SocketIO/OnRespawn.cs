/*
 * Relays the respawn socket message. SocketSubscribe and SocketUnsubscribe pass this actor to the
 * SocketManager instance under that event name. On reads the JSON as
 * ResultObject<ExportPlayerRespawn> and pushes its data payload as ManagerEvents.OnRespawn.
 */
using BattleMedal.ManagerActorFramework;
using ManagerActorFramework;
using Newtonsoft.Json;
using UnityEngine;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnRespawn : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        #region Implementation ISocketOn

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("respawn", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("respawn", this);
        }

        public void On(string data)
        {
            var jsonData = JsonConvert.DeserializeObject<ResultObject<ExportPlayerRespawn>>(data);
            var response_code = jsonData.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnRespawn, jsonData.data);
        }

        #endregion
    }
}
