/*
 * Tells the server about a weapon reload on "player_weapon_reload" without a payload. It is
 * triggered when PlayerManager raises EmitPlayerWeaponReload, and the reply's code is turned into
 * an event.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerWeaponReload : Actor<SocketManager>, ISocketEmit
    {
        public EmitPlayerWeaponReload()
        {
        }

        public void Start()
        {
            // Emit is subscribed directly; its args are never read.
            Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerWeaponReload, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_weapon_reload", this);
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerWeaponReloadSuccess);
                return true;
            }

            // Any non-Success code, including the WrongResponseCode fallback, is pushed here and
            // the method returns false.
            Push(ManagerEvents.PlayerWeaponReloadError, code);
            return false;
        }
    }
}
