using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TobiiPeltemex.SharedComponents.Logging;

namespace TobiiPeltemex.SharedComponents.Application
{
    /// <summary>
    /// Receives the arguments that later starts of a single instance application hand over. They
    /// arrive over a named pipe named after the application's id, as a count followed by the
    /// strings, and are raised as ArgumentInputReceived on the synchronization context that was
    /// current when the dispatcher was opened.
    /// </summary>
    public sealed class ArgumentInputDispatcher : IDisposable
    {
        private const int ConnectTimeoutMilliseconds = 5000;

        private readonly string _pipeName;
        private CancellationTokenSource _cancellation;
        private SynchronizationContext _context;

        public ArgumentInputDispatcher(string id)
        {
            _pipeName = id;
        }

        public event EventHandler<ArgumentInputReceivedEventArgs> ArgumentInputReceived;

        public void Open()
        {
            if (_cancellation != null)
            {
                return;
            }

            _context = SynchronizationContext.Current;
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            Task.Run(() => ListenAsync(token));
        }

        public void Close()
        {
            if (_cancellation == null)
            {
                return;
            }

            _cancellation.Cancel();
            _cancellation.Dispose();
            _cancellation = null;
        }

        public void Dispose()
        {
            Close();
        }

        internal static void Send(string id, IEnumerable<string> arguments)
        {
            var list = arguments.ToList();
            using (var client = new NamedPipeClientStream(".", id, PipeDirection.Out))
            {
                client.Connect(ConnectTimeoutMilliseconds);
                using (var writer = new BinaryWriter(client))
                {
                    writer.Write(list.Count);
                    list.ForEach(writer.Write);
                }
            }
        }

        private async Task ListenAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    using (var server = new NamedPipeServerStream(_pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                    {
                        await server.WaitForConnectionAsync(token).ConfigureAwait(false);
                        Dispatch(ReadArguments(server));
                    }
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (IOException e)
                {
                    Log.Warn("Failed to receive the arguments of another instance", e);
                }
            }
        }

        private static string[] ReadArguments(Stream stream)
        {
            using (var reader = new BinaryReader(stream))
            {
                var arguments = new string[reader.ReadInt32()];
                for (var i = 0; i < arguments.Length; i++)
                {
                    arguments[i] = reader.ReadString();
                }

                return arguments;
            }
        }

        private void Dispatch(string[] arguments)
        {
            Log.Info("Arguments received from another instance: " + string.Join(" ", arguments));
            SendOrPostCallback raise = state =>
            {
                var handler = ArgumentInputReceived;
                if (handler == null)
                {
                    return;
                }

                try
                {
                    handler(this, new ArgumentInputReceivedEventArgs(arguments));
                }
                catch (Exception e)
                {
                    Log.Error("Handling the arguments of another instance failed", e);
                }
            };

            if (_context != null)
            {
                _context.Post(raise, null);
            }
            else
            {
                raise(null);
            }
        }
    }
}
