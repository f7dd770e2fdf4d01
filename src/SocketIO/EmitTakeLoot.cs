/*
 * Sends a TakeLootData record to the server as "take_loot". The send is triggered either by
 * PlayerManager's EmitTakeLoot event or by a direct Emit call; both paths cast args[0], serialize
 * it with JsonConvert and pass the JSON with this instance to SocketManager.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitTakeLoot : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// JSON of the most recent loot record sent.
        /// </summary>
        private string data;

        public EmitTakeLoot()
        {
        }

        public void Start()
        {
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitTakeLoot,
                args =>
                {
                    // args[0] must be a TakeLootData, or the cast throws before the emit.
                    var eventData = (TakeLootData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("take_loot", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            var eventData = (TakeLootData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("take_loot", this, data);
        }

        public bool Result(string data)
        {
            return false;
        }
    }
}
