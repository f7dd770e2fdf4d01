/*
 * Contract with one method to attach socket event handlers and one to detach them.
 */
namespace TelneMex.BattleMedal.SocketIO {
    public interface ISocketSubscribe {
        void SocketSubscribe();
        void SocketUnsubscribe();
    }
}
