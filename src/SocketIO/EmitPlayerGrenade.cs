/*
 * Sends a GrenadeSpawnData record to the server as "player_grenade" and turns the reply into
 * PlayerGrenadeSuccess or PlayerGrenadeError. PlayerManager's EmitPlayerGrenade event triggers a
 * lambda that mirrors Emit: it casts args[0], serializes it and passes the JSON with this instance
 * to SocketManager. Result maps the reply's code.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerGrenade : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// Last serialized payload; both send paths overwrite it.
        /// </summary>
        private string data;

        public EmitPlayerGrenade()
        {
        }

        public void Start()
        {
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerGrenade,
                args =>
                {
                    var eventData = (GrenadeSpawnData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("player_grenade", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            // An empty args array or an argument of another type throws before the emit.
            var eventData = (GrenadeSpawnData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_grenade", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            // Any code other than Success, including the WrongResponseCode fallback, leads to the
            // error push and false.
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerGrenadeSuccess);
                return true;
            }

            Push(ManagerEvents.PlayerGrenadeError, code);
            return false;
        }
    }
}
