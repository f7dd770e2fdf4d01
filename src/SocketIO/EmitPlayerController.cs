/*
 * Sends a ControllerData record on "player_controller" each time PlayerManager raises
 * EmitPlayerController, and turns the reply into PlayerControllerSuccess or PlayerControllerError.
 * The subscription handler and Emit follow the same steps: cast args[0], serialize it with
 * JsonConvert, then pass the JSON and this instance to SocketManager. Result reads the code and
 * returns true only on Success.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerController : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// JSON of the latest send; each call replaces it.
        /// </summary>
        private string data;

        public EmitPlayerController()
        {
        }

        public void Start()
        {
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerController,
                args =>
                {
                    // The cast throws for any argument that is not a ControllerData, so nothing is
                    // sent.
                    var eventData = (ControllerData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("player_controller", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            var eventData = (ControllerData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_controller", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            // ToEnum receives WrongResponseCode as its fallback, and that value is also routed to
            // the error event.
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerControllerSuccess);
                return true;
            }

            Push(ManagerEvents.PlayerControllerError, code);
            return false;
        }
    }
}
