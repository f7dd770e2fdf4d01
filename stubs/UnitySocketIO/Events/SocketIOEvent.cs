// Small replacement of the UnitySocketIO plug-in: the event its controller hands to handlers.
namespace UnitySocketIO.Events
{
    public class SocketIOEvent
    {
        public string name;
        /// <summary>
        /// JSON text of the event's first argument; null when it has none.
        /// </summary>
        public string data;
    }
}
