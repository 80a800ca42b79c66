// Part of both eye tracking SDK stand-ins (stubs/TecSDK and stubs/EyeTracking; see the README):
// the setting that stands in for the tracker server and the tracker plugged into it. The file
// EyeTracker.txt in the common application data folder means that the tracker server runs; its
// first line is the connected tracker's serial number, and an empty line means no tracker. The
// file is read when the SDK starts and again every two seconds until it closes; each change is
// handed on through the SynchronizationContext that was current at the start, where there was one.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace EyeTrackerStandIn
{
    internal sealed class TrackerFile : IDisposable
    {
        private static readonly TimeSpan Interval = TimeSpan.FromSeconds(2);

        private static readonly string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "EyeTracker.txt");

        private readonly object _gate = new object();
        private readonly Action<string> _changed;
        private readonly SynchronizationContext _context;
        private readonly Timer _timer;
        private bool _disposed;

        /// <summary>
        /// Reads the file now, then calls <paramref name="changed"/> with each new serial number.
        /// </summary>
        public TrackerFile(Action<string> changed)
        {
            _changed = changed;
            _context = SynchronizationContext.Current;
            SerialNumber = Read();
            _timer = new Timer(Poll, null, Interval, Interval);
        }

        /// <summary>
        /// The connected tracker's serial number: empty when no tracker is connected, null when no
        /// tracker server runs.
        /// </summary>
        public string SerialNumber { get; private set; }

        public void Dispose()
        {
            lock (_gate)
            {
                _disposed = true;
                _timer.Dispose();
            }
        }

        private static string Read()
        {
            return File.Exists(FilePath) ? (File.ReadLines(FilePath).FirstOrDefault() ?? string.Empty).Trim() : null;
        }

        private void Poll(object state)
        {
            string serialNumber;
            lock (_gate)
            {
                try
                {
                    serialNumber = Read();
                }
                catch (IOException)
                {
                    // Being written: read it on the next round.
                    return;
                }

                if (_disposed || serialNumber == SerialNumber)
                {
                    return;
                }

                SerialNumber = serialNumber;
            }

            if (_context == null)
            {
                Hand(serialNumber);
            }
            else
            {
                _context.Post(_ => Hand(serialNumber), null);
            }
        }

        private void Hand(string serialNumber)
        {
            if (!_disposed)
            {
                _changed(serialNumber);
            }
        }
    }
}
