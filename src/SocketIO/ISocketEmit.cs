/*
 * Contract for an outgoing socket call: Emit takes the arguments to send, and Result receives a
 * reply string and returns a bool.
 */
namespace TelneMex.BattleMedal.SocketIO {
    public interface ISocketEmit {
        void Emit( object[] args );
        bool Result( string data );
    }
}
