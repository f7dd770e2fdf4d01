/*
 * Registers and unregisters this actor with the SocketManager instance under the take_loot event
 * name. Its On method receives the message text but has an empty body, so nothing is parsed or
 * pushed.
 */
using BattleMedal.ManagerActorFramework;
using ManagerActorFramework;
using Newtonsoft.Json;
using UnityEngine;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnTakeLoot : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        #region Implementation ISocketOn

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("take_loot", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("take_loot", this);
        }

        public void On(string data)
        {

        }

        #endregion
    }
}
