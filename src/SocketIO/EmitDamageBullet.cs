using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    /// <summary>
    /// Sends a bullet hit on the "damage_bullet" socket event; the shooter reports it, and the
    /// server's reply is turned into a success or error event.
    /// </summary>
    public class EmitDamageBullet : Actor<SocketManager>, ISocketEmit
    {
        public EmitDamageBullet()
        {
        }

        public void Start()
        {
            Singleton<BattlePrefabsManager>.Instance.Subscribe(ManagerEvents.EmitDamageBullet, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("damage_bullet", this, JsonConvert.SerializeObject((BulletDamageData)args[0]));
        }

        public bool Result(string data)
        {
            SimpleResultObject resultObject = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                Push(ManagerEvents.DamageBulletSuccess);
                return true;
            }

            Push(ManagerEvents.DamageBulletError, code);
            return false;
        }
    }
}
