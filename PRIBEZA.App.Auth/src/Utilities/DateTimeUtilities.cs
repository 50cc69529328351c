using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.Auth.Utilities
{
    internal static class DateTimeUtilities
    {
        /// <summary>
        /// The server's clock, kept as an offset from the device clock; every answer with a Date
        /// header synchronises it.
        /// </summary>
        internal static class ServerDateTime
        {
            private static TimeSpan _offset = TimeSpan.Zero;

            /// <summary>
            /// The current UTC time by the server's clock.
            /// </summary>
            internal static DateTime UtcNow => DateTime.UtcNow + _offset;

            /// <summary>
            /// Pings the server so its Date header synchronises the clock.
            /// </summary>
            internal static async Task Fetch()
            {
                await ServiceUtilities.DateTimeClient.Get();
            }

            /// <summary>
            /// Takes the server's UTC time as now.
            /// </summary>
            internal static void Synchronise(DateTime serverUtcNow)
            {
                _offset = serverUtcNow - DateTime.UtcNow;
            }
        }
    }
}
