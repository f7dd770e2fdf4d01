/*
 * Wraps a Socket.IO controller and routes its incoming events to registered handler objects. On
 * Start it hooks connect and disconnect so they update CurrentConnectionStatus and publish
 * connection events. It then clears old registrations and asks each ISocketSubscribe object found
 * by InterfaceHelper to register itself through SocketSubscribe. Server-pushed events go through
 * OnEvents to an ISocketOn. Each Emit registers its reply event (the name plus _result) in
 * EmitEvents, so the reply reaches an ISocketEmit. Both tables are keyed by event name and hold
 * one handler per name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnitySocketIO;
using UnitySocketIO.Events;
using ManagerActorFramework;

namespace TelneMex.BattleMedal.SocketIO
{
    public class SocketManager : Manager<SocketManager>
    {
        #region SOCKET TOPICS

        [Header("Socket IO")]
        public SocketIOController socket;

        #endregion

        private bool _controlledDisconnect;

        public Dictionary<string, ISocketOn> OnEvents = new Dictionary<string, ISocketOn>();
        public Dictionary<string, ISocketEmit> EmitEvents = new Dictionary<string, ISocketEmit>();

        public SocketConnectionStatus CurrentConnectionStatus { get; private set; }

        void Start()
        {
            Listen(true);

            RegisterSpecialEvents();
            RegisterSocketSubscribes();
        }

        void Listen(bool status)
        {
        }

        /// <summary>
        /// Detaches the shared dispatcher for every stored name before emptying the tables, so no
        /// socket listener is left for a name whose handler is gone. The connect and disconnect
        /// hooks are not touched here.
        /// </summary>
        void Clear()
        {
            if (OnEvents.Count > 0)
            {
                foreach (var item in OnEvents)
                {
                    socket.Off(item.Key, SocketSubscribeCallbacks);
                }
                OnEvents.Clear();
            }

            if (EmitEvents.Count > 0)
            {
                foreach (var item in EmitEvents)
                {
                    socket.Off(item.Key, EmitResultCallbacks);
                }
                EmitEvents.Clear();
            }
        }

        public void RequestConnect()
        {
            _controlledDisconnect = false;

            socket.Connect();
        }

        public void RequestDisconnect()
        {
            _controlledDisconnect = true;

            socket.Close();
        }

        void RegisterSpecialEvents()
        {
            socket.On("connect", SpecialCallbacks);
            socket.On("disconnect", SpecialCallbacks);
        }

        public void RegisterSocketSubscribes()
        {
            // Clearing first means a second call re-registers from scratch; otherwise
            // SocketSubscribe would skip every name already present.
            Clear();

            var subscribes = InterfaceHelper.FindObjects<ISocketSubscribe>(false);
            if (subscribes.Count > 0)
            {
                foreach (ISocketSubscribe item in subscribes)
                {
                    item.SocketSubscribe();
                }
            }
            else
            {
                Debug.Log("* ISocketSubscribe not found!");
            }
        }

        /// <summary>
        /// The first handler for a name wins, and a later one is logged and dropped. socket.On
        /// always receives the shared SocketSubscribeCallbacks, which finds the handler by event
        /// name when the event arrives.
        /// </summary>
        public void SocketSubscribe(string eventName, ISocketOn callback)
        {
            if (OnEvents.ContainsKey(eventName))
            {
                Debug.Log(eventName + " already subscribed!");
                return;
            }

            OnEvents.Add(eventName, callback);
            socket.On(eventName, SocketSubscribeCallbacks);
        }

        public void SocketUnsubscribe(string eventName, ISocketOn callback)
        {
            // Removal goes by event name alone.
            if (OnEvents.ContainsKey(eventName))
            {
                OnEvents.Remove(eventName);
                socket.Off(eventName, SocketSubscribeCallbacks);
            }
            else
            {
                Debug.Log("Request unsubscribe: " + eventName + " - but not subscribed!");
            }
        }

        public void Emit(string eventName, ISocketEmit callback)
        {
            // Example: Emit("ping", cb) listens for "ping_result". The result listener is added
            // only on the first emit of a name, so a different callback passed on later emits is
            // ignored while the first one stays registered until Clear.
            string eventResult = eventName + "_result";
            if (!EmitEvents.ContainsKey(eventResult))
            {
                EmitEvents.Add(eventResult, callback);
                socket.On(eventResult, EmitResultCallbacks);
            }

            socket.Emit(eventName);
        }

        public void Emit(string eventName, ISocketEmit callback, string data)
        {
            string eventResult = eventName + "_result";
            if (!EmitEvents.ContainsKey(eventResult))
            {
                EmitEvents.Add(eventResult, callback);
                socket.On(eventResult, EmitResultCallbacks);
            }

            socket.Emit(eventName, data);
        }

        #region CALLBACKS

        void SpecialCallbacks(SocketIOEvent e)
        {
            // Only connect and disconnect are registered to this handler, so the else branch is
            // reached only by other event names.
            if (e.name == "connect")
            {
                CurrentConnectionStatus = SocketConnectionStatus.Connected;
                Publish(ManagerEvents.OnConnected);
            }
            else if (e.name == "disconnect")
            {
                CurrentConnectionStatus = SocketConnectionStatus.Disconnected;
                Publish(ManagerEvents.OnDisconnected);
            }
            else
            {
                Debug.Log("Received data: " + e.name + " - but not subscribed!");
            }
        }

        void SocketSubscribeCallbacks(SocketIOEvent e)
        {
            // The payload is handed to the ISocketOn registered under the event's name.
            if (OnEvents.ContainsKey(e.name))
            {
                OnEvents[e.name].On(e.data);
            }
            else
            {
                Debug.Log("Received data: " + e.name + " - but not subscribed!");
            }
        }

        void EmitResultCallbacks(SocketIOEvent e)
        {
            // A false from Result is only logged. A true result needs no further action here.
            if (EmitEvents.ContainsKey(e.name))
            {
                bool isCallSucceed = EmitEvents[e.name].Result(e.data);
                if (!isCallSucceed)
                {
                    Debug.Log("# " + e.name + " : " + isCallSucceed + " #");
                    return;
                }
            }
            else
            {
                Debug.Log("Received data: " + e.name + " - but not subscribed!");
            }
        }

        #endregion
    }
}
