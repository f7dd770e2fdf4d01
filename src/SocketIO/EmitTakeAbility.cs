/*
 * Sends a TakeAbilityData record on "take_ability" when PlayerManager raises EmitTakeAbility, or
 * when Emit is called. Both paths cast args[0], serialize it and hand the JSON with this instance
 * to SocketManager. Result reads the reply's code, pushes TakeAbilitySuccess and returns true on
 * Success, and otherwise pushes TakeAbilityError with the code and returns false.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitTakeAbility : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// Serialized payload of the last send.
        /// </summary>
        private string data;

        public EmitTakeAbility()
        {
        }

        public void Start()
        {
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitTakeAbility,
                args =>
                {
                    // A non-TakeAbilityData argument makes this cast throw, and nothing is sent.
                    var eventData = (TakeAbilityData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("take_ability", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            var eventData = (TakeAbilityData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("take_ability", this, data);
        }

        public bool Result(string data)
        {
            // Malformed JSON throws here, before any event is pushed.
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.TakeAbilitySuccess);
                return true;
            }

            Push(ManagerEvents.TakeAbilityError, code);
            return false;
        }
    }
}
