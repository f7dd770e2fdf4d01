// Small replacement of the UnitySocketIO plug-in: a socket.io connection handed on to the
// SocketIOClient package. SocketIOClient calls back on its own threads, so every event is queued
// and handed to the handlers in Update, on the main loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;
using UnitySocketIO.Events;

namespace UnitySocketIO
{
    public class SocketIOController : MonoBehaviour
    {
        public string url = "http://127.0.0.1:3000";

        private readonly ConcurrentQueue<SocketIOEvent> _events = new ConcurrentQueue<SocketIOEvent>();
        private readonly Dictionary<string, List<Action<SocketIOEvent>>> _handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        private SocketIOClient.SocketIO _socket;
        /// <summary>
        /// Connect, emits and close run one after another, in the order they were asked for.
        /// </summary>
        private Task _sending = Task.CompletedTask;

        public void Connect()
        {
            Close();
            _socket = new SocketIOClient.SocketIO(new Uri(url));
            _socket.OnConnected += (sender, e) => _events.Enqueue(new SocketIOEvent { name = "connect" });
            _socket.OnDisconnected += (sender, reason) => _events.Enqueue(new SocketIOEvent { name = "disconnect" });
            _socket.OnAny((name, context) =>
            {
                // RawText is the whole message: ["name", first argument, ...].
                JsonElement message = JsonDocument.Parse(context.RawText).RootElement;
                string data = message.GetArrayLength() > 1 ? message[1].GetRawText() : null;
                _events.Enqueue(new SocketIOEvent { name = name, data = data });
                return Task.CompletedTask;
            });
            Send(socket => socket.ConnectAsync());
        }

        public void Close()
        {
            if (_socket == null)
            {
                return;
            }
            Send(async socket =>
            {
                await socket.DisconnectAsync();
                socket.Dispose();
            });
            _socket = null;
        }

        public void On(string name, Action<SocketIOEvent> callback)
        {
            if (!_handlers.TryGetValue(name, out var handlers))
            {
                handlers = new List<Action<SocketIOEvent>>();
                _handlers.Add(name, handlers);
            }
            handlers.Add(callback);
        }

        public void Off(string name, Action<SocketIOEvent> callback)
        {
            if (_handlers.TryGetValue(name, out var handlers))
            {
                handlers.Remove(callback);
            }
        }

        public void Emit(string name)
        {
            Send(socket => socket.EmitAsync(name));
        }

        /// <summary>
        /// The json text goes out as a JSON value (an object), not as a string.
        /// </summary>
        public void Emit(string name, string json)
        {
            JsonElement data = JsonDocument.Parse(json).RootElement;
            Send(socket => socket.EmitAsync(name, new object[] { data }));
        }

        private void Send(Func<SocketIOClient.SocketIO, Task> action)
        {
            var socket = _socket;
            if (socket == null)
            {
                Debug.Log("SocketIO: not connected, dropped");
                return;
            }
            _sending = _sending.ContinueWith(_ => action(socket)).Unwrap().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.Log("SocketIO: " + task.Exception.GetBaseException().Message);
                }
            });
        }

        void Update()
        {
            while (_events.TryDequeue(out var e))
            {
                if (_handlers.TryGetValue(e.name, out var handlers))
                {
                    // A copy, because a handler may add or remove handlers.
                    foreach (var handler in handlers.ToArray())
                    {
                        handler(e);
                    }
                }
            }
        }

        void OnDestroy()
        {
            Close();
        }
    }
}
