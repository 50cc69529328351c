// Stands in for the Android main looper: one thread that runs, in order, all work posted to it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace PRIBEZA.App.Linux
{
    /// <summary>
    /// The app's main thread and its queue of work.
    /// </summary>
    public sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private long _lastWork = Stopwatch.GetTimestamp();
        private int _busy;

        /// <summary>
        /// Starts the thread; it runs until the process ends.
        /// </summary>
        public UiThread()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        /// <summary>
        /// Whether the caller is on this thread.
        /// </summary>
        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>
        /// Errors thrown by posted work; each is also written to standard error.
        /// </summary>
        public event Action<Exception> Error;

        /// <inheritdoc/>
        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        /// <inheritdoc/>
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        /// <summary>
        /// Runs the function on this thread and waits for its result.
        /// </summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
            {
                return func();
            }
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            _queue.Add(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the action on this thread and waits for it.
        /// </summary>
        public void Invoke(Action action) => Invoke(() => { action(); return true; });

        /// <summary>
        /// Waits until no work has run for the quiet period, or until the limit.
        /// </summary>
        public void WaitIdle(int quietMilliseconds = 150, int limitMilliseconds = 10000)
        {
            var limit = Stopwatch.StartNew();
            while (limit.ElapsedMilliseconds < limitMilliseconds)
            {
                var idle = _queue.Count == 0 && _busy == 0;
                if (idle && Stopwatch.GetElapsedTime(Interlocked.Read(ref _lastWork)).TotalMilliseconds >= quietMilliseconds)
                {
                    return;
                }
                Thread.Sleep(10);
            }
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                _busy = 1;
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Error?.Invoke(ex);
                }
                finally
                {
                    Interlocked.Exchange(ref _lastWork, Stopwatch.GetTimestamp());
                    _busy = 0;
                }
            }
        }
    }
}
