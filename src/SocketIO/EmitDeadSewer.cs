/*
 * Sends a HitDamageData record on "dead_sewer" whenever PlayerManager raises EmitDeadSewer, or
 * when Emit is called directly. Result maps the reply's code and pushes DeadSewerSuccess or
 * DeadSewerError. The payload type is the same one the dead_metro sender uses; only the socket
 * event name and the pushed events differ.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitDeadSewer : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// Serialized form of the last record sent.
        /// </summary>
        private string data;

        public EmitDeadSewer()
        {
        }

        public void Start()
        {
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitDeadSewer,
                args =>
                {
                    // If args[0] is not a HitDamageData, the cast throws InvalidCastException and
                    // no emit happens.
                    var eventData = (HitDamageData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("dead_sewer", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            var eventData = (HitDamageData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("dead_sewer", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.DeadSewerSuccess);
                return true;
            }

            // Only the error path carries a payload, the mapped code; success pushes the bare
            // event.
            Push(ManagerEvents.DeadSewerError, code);
            return false;
        }
    }
}
