/*
 * Sends a ShootData record on "player_shoot" whenever PlayerManager raises EmitPlayerShoot, and
 * turns the reply into PlayerShootSuccess or PlayerShootError. The subscription lambda and Emit
 * both cast args[0], serialize it with JsonConvert and pass the JSON with this instance to
 * SocketManager. Result decides the outcome from the reply's code.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerShoot : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// JSON of the latest shot sent, overwritten on every emit.
        /// </summary>
        private string data;

        public EmitPlayerShoot()
        {
        }

        public void Start()
        {
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerShoot,
                args =>
                {
                    var eventData = (ShootData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("player_shoot", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            // A wrong argument type throws InvalidCastException, and no emit happens.
            var eventData = (ShootData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_shoot", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            // Invalid reply JSON makes DeserializeObject throw, so neither event is pushed.
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerShootSuccess);
                return true;
            }

            Push(ManagerEvents.PlayerShootError, code);
            return false;
        }
    }
}
