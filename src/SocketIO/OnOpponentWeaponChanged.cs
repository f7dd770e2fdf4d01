/*
 * Relays the opponent_weapon_changed socket message. SocketSubscribe and SocketUnsubscribe hand
 * this actor to the SocketManager instance under that name. On parses the JSON as
 * ResultObject<ExportWeaponChange> and pushes the data as ManagerEvents.OnOpponentWeaponChanged.
 */
using BattleMedal.ManagerActorFramework;
using ManagerActorFramework;
using Newtonsoft.Json;
using UnityEngine;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentWeaponChanged : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        #region Implementation ISocketOn

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_weapon_changed", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_weapon_changed", this);
        }

        public void On(string data)
        {
            var jsonData = JsonConvert.DeserializeObject<ResultObject<ExportWeaponChange>>(data);
            var response_code = jsonData.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnOpponentWeaponChanged, jsonData.data);
        }

        #endregion
    }
}
