/*
 * Sends a DropAbilityData record on "drop_ability" when PlayerManager raises EmitDropAbility, or
 * when Emit is called. Both paths cast args[0], serialize it with JsonConvert and pass the JSON
 * with this instance to SocketManager. Result turns the reply's code into DropAbilitySuccess,
 * returning true, or into DropAbilityError, returning false.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitDropAbility : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// Overwritten with the JSON of each send.
        /// </summary>
        private string data;

        public EmitDropAbility()
        {
        }

        public void Start()
        {
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitDropAbility,
                args =>
                {
                    // args[0] must be a DropAbilityData, or the cast throws.
                    var eventData = (DropAbilityData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("drop_ability", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            var eventData = (DropAbilityData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("drop_ability", this, data);
        }

        public bool Result(string data)
        {
            // Malformed reply JSON makes DeserializeObject throw, so neither event is pushed and
            // no bool is returned.
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.DropAbilitySuccess);
                return true;
            }

            Push(ManagerEvents.DropAbilityError, code);
            return false;
        }
    }
}
