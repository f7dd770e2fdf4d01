/*
 * Connects LoginSceneManager to the socket. Start subscribes Emit to LoginSceneManager's
 * EmitSigninWithCustomId event. Emit serialises the UserCustomIdInfo in args[0] and sends it,
 * passing itself along. Result pushes the outcome into SocketManager, whose subscribers include
 * LoginSceneManager's handlers.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    /// <summary>
    /// Signs in on "signin_with_customId" with the device's custom id; the reply carries the UserData.
    /// </summary>
    public class EmitSigninWithCustomId : Actor<SocketManager>, ISocketEmit
    {
        public EmitSigninWithCustomId()
        {
        }

        public void Start()
        {
            Singleton<LoginSceneManager>.Instance.Subscribe(ManagerEvents.EmitSigninWithCustomId, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("signin_with_customId", this, JsonConvert.SerializeObject((UserCustomIdInfo)args[0]));
        }

        public bool Result(string data)
        {
            ResultObject<UserData> resultObject = JsonConvert.DeserializeObject<ResultObject<UserData>>(data);
            ResponseCode code = resultObject.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (code == ResponseCode.Success)
            {
                // LoginSceneManager casts args[0] of this event to UserData, so the payload must
                // stay the deserialised data.
                Push(ManagerEvents.SigninWithCustomIdSuccess, resultObject.data);
                return true;
            }

            // A code that ResponseCode does not define reaches this line as WrongResponseCode.
            Push(ManagerEvents.SigninWithCustomIdError, code);
            return false;
        }
    }
}
