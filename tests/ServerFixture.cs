/*
 * Starts "node server.js" in stubs/server, four directories above the test binaries, and passes
 * PORT 3123 to match Url. Its standard output lines are collected in Output. The constructor
 * blocks until a line contains "listening" or 20 seconds pass. Type writes commands to the
 * process's standard input, and Dispose kills the process. ServerCollection gives every test class
 * in the "server" collection one shared instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace BattleMedal.Tests
{
    /// <summary>
    /// Starts the server stand-in (stubs/server) on a loopback port for the tests of one collection.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string Url = "http://127.0.0.1:3123";

        private readonly Process _server;

        public List<string> Output { get; } = new List<string>();

        public ServerFixture()
        {
            string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
            var info = new ProcessStartInfo("node", "server.js")
            {
                WorkingDirectory = Path.Combine(root, "stubs", "server"),
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            // Must stay equal to the port in Url.
            info.Environment["PORT"] = "3123";
            var listening = new ManualResetEventSlim();
            _server = new Process { StartInfo = info };
            _server.OutputDataReceived += (sender, e) =>
            {
                // The callback runs on another thread, hence the lock. The null line that ends the
                // stream is added too.
                lock (Output) Output.Add(e.Data);
                if (e.Data != null && e.Data.Contains("listening")) listening.Set();
            };
            _server.Start();
            _server.BeginOutputReadLine();
            // The result of Wait is not checked, so after 20 seconds the constructor returns
            // whether or not the server is listening.
            listening.Wait(TimeSpan.FromSeconds(20));
        }

        /// <summary>
        /// A line typed on the server's input: EVENT JSON, sent to every client.
        /// </summary>
        public void Type(string line)
        {
            _server.StandardInput.WriteLine(line);
        }

        public void Dispose()
        {
            _server.Kill();
            // Waiting for exit means the process has ended before Dispose returns.
            _server.WaitForExit();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
