using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Times the block it is created for: the clock starts on construction and the elapsed time is
    /// written to the debug output on dispose, e.g. "PerfTimer GetListItems: 12 ms".
    /// </summary>
    public sealed class PerfTimerLogger : IDisposable
    {
        private readonly string _name;
        private readonly Stopwatch _stopwatch;

        /// <summary>
        /// Starts timing. Without a name the calling member's name is used.
        /// </summary>
        public PerfTimerLogger([CallerMemberName] string name = null)
        {
            _name = name;
            _stopwatch = Stopwatch.StartNew();
        }

        /// <summary>
        /// Stops the clock and writes the elapsed milliseconds.
        /// </summary>
        public void Dispose()
        {
            _stopwatch.Stop();
            Debug.WriteLine($"PerfTimer {_name}: {_stopwatch.ElapsedMilliseconds} ms");
        }
    }
}
