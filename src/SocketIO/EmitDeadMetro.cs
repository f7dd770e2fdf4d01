/*
 * Sends a hit-damage record to the server as "dead_metro" and turns the reply into
 * DeadMetroSuccess or DeadMetroError. The trigger is PlayerManager's EmitDeadMetro event. Its
 * handler matches Emit: it casts args[0] to HitDamageData, serializes it and hands the JSON to
 * SocketManager with this instance.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitDeadMetro : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// Last payload sent, replaced on each emit.
        /// </summary>
        private string data;

        public EmitDeadMetro()
        {
        }

        public void Start()
        {
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitDeadMetro,
                args =>
                {
                    var eventData = (HitDamageData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("dead_metro", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            // An empty args array throws IndexOutOfRangeException here, before anything is sent.
            var eventData = (HitDamageData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("dead_metro", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            // Inside Result, data is the reply parameter, which shadows the field of the same
            // name.
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.DeadMetroSuccess);
                return true;
            }

            Push(ManagerEvents.DeadMetroError, code);
            return false;
        }
    }
}
