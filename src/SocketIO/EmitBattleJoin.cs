/*
 * Connects BattleManager to the socket. Start subscribes Emit to BattleManager's EmitBattleJoin
 * event. Emit serialises the JoinBattleData in args[0] to JSON and sends it, passing itself along
 * with the event. Result pushes the outcome into SocketManager, whose OnPull decides whether the
 * outcome is published.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    /// <summary>
    /// Joins the battle on "battle_join" with the chosen character; the reply carries our PlayerData.
    /// </summary>
    public class EmitBattleJoin : Actor<SocketManager>, ISocketEmit
    {
        public EmitBattleJoin()
        {
        }

        public void Start()
        {
            Singleton<BattleManager>.Instance.Subscribe(ManagerEvents.EmitBattleJoin, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("battle_join", this, JsonConvert.SerializeObject((JoinBattleData)args[0]));
        }

        public bool Result(string data)
        {
            ResultObject<PlayerData> resultObject = JsonConvert.DeserializeObject<ResultObject<PlayerData>>(data);
            // A code that ResponseCode does not define becomes WrongResponseCode, so an unknown
            // server code is reported as an error.
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.BattleJoinSuccess, resultObject.data);
                return true;
            }

            Push(ManagerEvents.BattleJoinError, code);
            return false;
        }
    }
}
