/*
 * Tells the server about a weapon change on "player_weapon_change" with no payload. The reply is
 * read as ResultObject<bool>, and its bool is forwarded on both outcomes:
 * PlayerWeaponChangeSuccess carries only the bool.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerWeaponChange : Actor<SocketManager>, ISocketEmit
    {
        public EmitPlayerWeaponChange()
        {
        }

        public void Start()
        {
            // Emit is the handler itself, so PlayerManager's arguments are ignored.
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerWeaponChange, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_weapon_change", this);
        }

        public bool Result(string data)
        {
            ResultObject<bool> resultObject = JsonConvert.DeserializeObject<ResultObject<bool>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerWeaponChangeSuccess, resultObject.data);
                return true;
            }

            // On error, the pushed arguments are the mapped code followed by the bool.
            Push(ManagerEvents.PlayerWeaponChangeError, code, resultObject.data);
            return false;
        }
    }
}
