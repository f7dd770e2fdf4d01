/*
 * Relays the dead_sewer socket message. SocketSubscribe and SocketUnsubscribe hand this actor to
 * the SocketManager instance under that event name. On parses the JSON text as
 * ResultObject<ExportDeadSewerData> and pushes its data payload as ManagerEvents.OnDeadSewer.
 */
using BattleMedal.ManagerActorFramework;
using ManagerActorFramework;
using Newtonsoft.Json;
using UnityEngine;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDeadSewer : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        #region Implementation ISocketOn

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("dead_sewer", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("dead_sewer", this);
        }

        public void On(string data)
        {
            var jsonData = JsonConvert.DeserializeObject<ResultObject<ExportDeadSewerData>>(data);
            var response_code = jsonData.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnDeadSewer, jsonData.data);
        }

        #endregion
    }
}
