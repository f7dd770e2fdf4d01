/*
 * Read-only view of a WebSocket session's context, ID, subprotocol, start time and state, followed
 * by the four lifecycle states a server can be in, from Ready through ShuttingDown to Stop.
 */
namespace WebSocketSharp.Server {
    public interface IWebSocketSession {
        WebSocketSharp.Net.WebSockets.WebSocketContext Context {
            get;
        }
        string ID {
            get;
        }
        string Protocol {
            get;
        }
        System.DateTime StartTime {
            get;
        }
        WebSocketState State {
            get;
        }
    }

    internal enum ServerState {
        Ready,
        Start,
        ShuttingDown,
        Stop,
    }
}
