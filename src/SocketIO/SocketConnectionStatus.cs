/*
 * Three-valued socket connection state; None is the enum's default value.
 */
namespace TelneMex.BattleMedal.SocketIO {
    public enum SocketConnectionStatus {
        None,
        Connected,
        Disconnected,
    }
}
