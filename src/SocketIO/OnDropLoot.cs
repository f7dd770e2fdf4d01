/*
 * Relays the drop_loot socket message. SocketSubscribe and SocketUnsubscribe pass this actor to
 * SocketManager under that name. On reads the JSON as ResultObject<ExportDeadLootData> and pushes
 * the data payload as ManagerEvents.OnDropLoot.
 */
using BattleMedal.ManagerActorFramework;
using ManagerActorFramework;
using Newtonsoft.Json;
using UnityEngine;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDropLoot : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        #region Implementation ISocketOn

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("drop_loot", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("drop_loot", this);
        }

        public void On(string data)
        {
            var jsonData = JsonConvert.DeserializeObject<ResultObject<ExportDeadLootData>>(data);
            var response_code = jsonData.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnDropLoot, jsonData.data);
        }

        #endregion
    }
}
