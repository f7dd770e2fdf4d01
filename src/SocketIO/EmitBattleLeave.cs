/*
 * Connects GameSceneManager to the socket. Start subscribes Emit to GameSceneManager's
 * EmitBattleLeave event. Emit sends the event with no payload, passing itself along. Result pushes
 * a success event with no arguments, or an error event carrying the code, into SocketManager.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    /// <summary>
    /// Leaves the battle on "battle_leave", with no payload; the reply is turned into a success or
    /// error event.
    /// </summary>
    public class EmitBattleLeave : Actor<SocketManager>, ISocketEmit
    {
        public EmitBattleLeave()
        {
        }

        public void Start()
        {
            Singleton<GameSceneManager>.Instance.Subscribe(ManagerEvents.EmitBattleLeave, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("battle_leave", this);
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            // A code that ResponseCode does not define becomes WrongResponseCode, which goes out
            // as BattleLeaveError.
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.BattleLeaveSuccess);
                return true;
            }

            Push(ManagerEvents.BattleLeaveError, code);
            return false;
        }
    }
}
