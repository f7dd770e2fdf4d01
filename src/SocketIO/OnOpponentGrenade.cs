/*
 * Relays the opponent_grenade socket message. This actor is handed to the SocketManager instance
 * on subscribe and removed on unsubscribe under that name. On parses
 * ResultObject<ExportGrenadeSpawnData> and pushes the data as ManagerEvents.OnOpponentGrenade.
 */
using BattleMedal.ManagerActorFramework;
using ManagerActorFramework;
using Newtonsoft.Json;
using UnityEngine;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentGrenade : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        #region Implementation ISocketOn

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_grenade", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_grenade", this);
        }

        public void On(string data)
        {
            var jsonData = JsonConvert.DeserializeObject<ResultObject<ExportGrenadeSpawnData>>(data);
            var response_code = jsonData.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnOpponentGrenade, jsonData.data);
        }

        #endregion
    }
}
