/*
 * Requests game status from the server on "game_status" with no payload and publishes the
 * GameStatus that comes back. Result pushes GetGameStatusSuccess with the data, or
 * GetGameStatusError with the mapped code.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitGetGameStatus : Actor<SocketManager>, ISocketEmit
    {
        public EmitGetGameStatus()
        {
        }

        public void Start()
        {
            // Emit itself is the handler, so the arguments GameSceneManager passes are ignored.
            Singleton<GameSceneManager>.Instance.Subscribe(ManagerEvents.EmitGetGameStatus, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("game_status", this);
        }

        public bool Result(string data)
        {
            ResultObject<GameStatus> resultObject = JsonConvert.DeserializeObject<ResultObject<GameStatus>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.GetGameStatusSuccess, resultObject.data);
                return true;
            }

            // The error event carries the code first, then whatever data the reply held.
            Push(ManagerEvents.GetGameStatusError, code, resultObject.data);
            return false;
        }
    }
}
