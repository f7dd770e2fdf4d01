/*
 * Opens a Socket.IO connection to the address in ServerFixture.Url, queues every incoming event's
 * name with its first argument as raw JSON, and signs in with a custom id before the constructor
 * returns. Emit sends an event and blocks until the send completes. WaitFor polls the shared queue
 * until a wanted event turns up or five seconds pass.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace BattleMedal.Tests
{
    /// <summary>
    /// A second player speaking the client's protocol straight to the server stand-in.
    /// </summary>
    public sealed class Peer : IDisposable
    {
        private readonly SocketIOClient.SocketIO _socket = new SocketIOClient.SocketIO(new Uri(ServerFixture.Url));
        /// <summary>
        /// Filled by the socket's callback and emptied by WaitFor, so it must be a concurrent
        /// queue.
        /// </summary>
        private readonly ConcurrentQueue<(string name, string data)> _events = new ConcurrentQueue<(string name, string data)>();

        public string UserId { get; }

        public Peer(string customId)
        {
            // For example, "loot-peer" becomes "u-loot-peer", the id that the tests put in
            // payloads.
            UserId = "u-" + customId;
            _socket.OnAny((name, context) =>
            {
                // The raw text is parsed as an array whose index 0 is taken as the event name.
                // Only index 1 is kept, so an event with no argument queues null and any later
                // arguments are dropped.
                JsonElement message = JsonDocument.Parse(context.RawText).RootElement;
                _events.Enqueue((name, message.GetArrayLength() > 1 ? message[1].GetRawText() : null));
                return Task.CompletedTask;
            });
            // The handler is registered before connecting so that the sign-in result cannot arrive
            // unobserved.
            _socket.ConnectAsync().Wait();
            Emit("signin_with_customId", "{\"CustomId\":\"" + customId + "\"}");
            // Throws TimeoutException if sign-in gets no answer within five seconds.
            WaitFor("signin_with_customId_result");
        }

        public void Emit(string name, string json = null)
        {
            (json == null ? _socket.EmitAsync(name) : _socket.EmitAsync(name, new object[] { JsonDocument.Parse(json).RootElement })).Wait();
        }

        /// <summary>
        /// The data of the first event with one of these names, waiting up to five seconds.
        /// </summary>
        public string WaitFor(params string[] names)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 5000)
            {
                // Events that do not match are discarded, so a later WaitFor cannot find them.
                while (_events.TryDequeue(out var e))
                {
                    if (Array.IndexOf(names, e.name) >= 0)
                    {
                        return e.data;
                    }
                }
                Thread.Sleep(10);
            }
            throw new TimeoutException(string.Join(", ", names));
        }

        public void Dispose()
        {
            _socket.DisconnectAsync().Wait();
            _socket.Dispose();
        }
    }
}
