/*
 * Relays the drop_ability socket message. This actor registers with and unregisters from the
 * SocketManager instance under that name. On deserializes each message into
 * ResultObject<ExportDropAbilityData> and pushes the data part as ManagerEvents.OnDropAbility.
 */
using BattleMedal.ManagerActorFramework;
using ManagerActorFramework;
using Newtonsoft.Json;
using UnityEngine;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnDropAbility : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        #region Implementation ISocketOn

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("drop_ability", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("drop_ability", this);
        }

        public void On(string data)
        {
            var jsonData = JsonConvert.DeserializeObject<ResultObject<ExportDropAbilityData>>(data);
            var response_code = jsonData.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnDropAbility, jsonData.data);
        }

        #endregion
    }
}
