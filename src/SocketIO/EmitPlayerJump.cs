/*
 * Tells the server the player jumped, using "player_jump" with no payload. Emit is subscribed
 * directly to PlayerManager's EmitPlayerJump event.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerJump : Actor<SocketManager>, ISocketEmit
    {
        public EmitPlayerJump()
        {
        }

        public void Start()
        {
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerJump, Emit);
        }

        public void Emit(object[] args)
        {
            // args is never read, so an empty array works.
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_jump", this);
        }

        public bool Result(string data)
        {
            // Result pushes PlayerJumpSuccess and returns true on Success; otherwise it pushes
            // PlayerJumpError with the code and returns false.
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerJumpSuccess);
                return true;
            }

            Push(ManagerEvents.PlayerJumpError, code);
            return false;
        }
    }
}
