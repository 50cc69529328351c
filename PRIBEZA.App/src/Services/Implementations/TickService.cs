/*
 * Publishes a TickSecondMessage through the shared messenger about once a second from a background
 * task started in the constructor. The loop runs until its cancellation source is cancelled by
 * Dispose or after an exception. The cancelled delay then throws, and the handler logs that and
 * ends the task.
 */
using System;
using System.Threading;
using PRIBEZA.App.Models;

using System.Threading.Tasks;

using PRIBEZA.App.Services.Interfaces;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Services.Implementations
{
    class TickService : ITickService, IDisposable
    {
        private readonly CancellationTokenSource _cancelTokenSource;

        public TickService()
        {
            _cancelTokenSource = new CancellationTokenSource();

            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        // The delay comes before the publish, so the first tick arrives after
                        // about a second, and each period is one second plus the time the publish
                        // takes.
                        await Task.Delay(TimeSpan.FromSeconds(1), _cancelTokenSource.Token);
                        Messenger.Publish(new TickSecondMessage(this));
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogError(ex);
                    _cancelTokenSource.Cancel();
                } 
            }, _cancelTokenSource.Token);
        }

        public void Dispose() => _cancelTokenSource.Cancel();
    }
}
