/*
 * Reports grenade damage to the server on the "damage_grenade" socket event and turns the reply
 * into an actor event. Start hooks BattlePrefabsManager's EmitDamageGrenade event to a handler
 * that does the same work as Emit: it casts args[0], serializes it to JSON and passes it to
 * SocketManager together with this instance. Result reads the reply's code and pushes
 * DamageGrenadeSuccess or DamageGrenadeError.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitDamageGrenade : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// Holds the JSON of the most recent send; every emit overwrites it.
        /// </summary>
        private string data;

        public EmitDamageGrenade()
        {
        }

        public void Start()
        {
            Singleton<BattlePrefabsManager>.Instance.Subscribe(ManagerEvents.EmitDamageGrenade,
                args =>
                {
                    var eventData = (GrenadeDamageData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("damage_grenade", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            var eventData = (GrenadeDamageData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("damage_grenade", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            // WrongResponseCode is the fallback handed to ToEnum; it and every other non-Success
            // code take the error branch, which pushes the code.
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.DamageGrenadeSuccess);
                return true;
            }

            Push(ManagerEvents.DamageGrenadeError, code);
            return false;
        }
    }
}
