/*
 * Relays the opponent_weapon_reload socket message. This actor registers with and unregisters from
 * the SocketManager instance under that name. On parses ResultObject<string> and pushes the string
 * payload unchanged as ManagerEvents.OnOpponentWeaponReload.
 */
using BattleMedal.ManagerActorFramework;
using Newtonsoft.Json;
using UnityEngine;
using ManagerActorFramework;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentWeaponReload : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        #region Implementation ISocketOn

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_weapon_reload", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_weapon_reload", this);
        }

        public void On(string data)
        {
            var jsonData = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            var response_code = jsonData.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnOpponentWeaponReload, jsonData.data);
        }

        #endregion
    }
}
