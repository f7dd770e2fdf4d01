/*
 * Sends a JoinBattleData record on "player_respawn" when BattleManager raises EmitPlayerRespawn,
 * or when Emit is called. Both paths cast args[0], serialize it and pass the JSON to SocketManager
 * together with this instance. Result converts the reply's code into PlayerRespawnSuccess,
 * returning true, or PlayerRespawnError with the code, returning false.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerRespawn : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// Holds the last JSON sent.
        /// </summary>
        private string data;

        public EmitPlayerRespawn()
        {
        }

        public void Start()
        {
            Singleton<BattleManager>.Instance.Subscribe(ManagerEvents.EmitPlayerRespawn,
                args =>
                {
                    // The subscription comes from BattleManager, not PlayerManager, and args[0]
                    // must be a JoinBattleData.
                    var eventData = (JoinBattleData)args[0];
                    data = JsonConvert.SerializeObject(eventData);
                    MonoBehaviorHelper<SocketManager>.Instance.Emit("player_respawn", this, data);
                }
            );
        }

        public void Emit(object[] args)
        {
            var eventData = (JoinBattleData)args[0];
            data = JsonConvert.SerializeObject(eventData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_respawn", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            // If the code cannot be mapped, it becomes WrongResponseCode and takes the error
            // branch.
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerRespawnSuccess);
                return true;
            }

            Push(ManagerEvents.PlayerRespawnError, code);
            return false;
        }
    }
}
