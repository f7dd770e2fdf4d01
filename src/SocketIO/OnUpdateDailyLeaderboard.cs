/*
 * Receives "update_dailyLeaderboard" messages while registered with SocketManager. On parses each
 * as ResultObject<ExportScoreData> and pushes the score data as OnUpdateDailyLeaderboard.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnUpdateDailyLeaderboard : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnUpdateDailyLeaderboard()
        {
        }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("update_dailyLeaderboard", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("update_dailyLeaderboard", this);
        }

        public void On(string data)
        {
            ResultObject<ExportScoreData> resultObject = JsonConvert.DeserializeObject<ResultObject<ExportScoreData>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            // The code is mapped but does not gate the push, so every update is forwarded,
            // including error replies.
            Push(ManagerEvents.OnUpdateDailyLeaderboard, resultObject.data);
        }
    }
}
