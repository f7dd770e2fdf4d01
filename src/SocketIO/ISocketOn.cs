/*
 * Contract for a handler that receives an incoming event's data as a string.
 */
namespace TelneMex.BattleMedal.SocketIO {
    public interface ISocketOn {
        void On( string data );
    }
}
