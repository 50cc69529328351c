/*
 * Acts as the logger for the app and for its Auth and Session libraries by implementing each of
 * their logging interfaces. LogError passes an exception to crash reporting when that is enabled
 * in settings, except for a fixed set of exception types.
 */
using System;
using System.Collections.Generic;
using System.IO;

using PRIBEZA.App.Configuration;
using PRIBEZA.App.Exceptions;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Session.Exceptions;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Services.Implementations
{
    public class LoggingService : ILoggingService, Auth.Services.Interfaces.ILoggingService, Session.Services.Interfaces.ILoggingService
    {
        /// <summary>
        /// These are exact types skipped by LogError; a subclass of one of them does not match and
        /// is still reported.
        /// </summary>
        private readonly Type[] _doNotLog = new[] { typeof(ISFException), typeof(ServiceClientException), typeof(SessionExpiredException), typeof(SessionUnavailableException) };

        private static Dictionary<string, StreamWriter> LogStreams { get; } = new Dictionary<string, StreamWriter>();

        /// <summary>
        /// A one-argument call binds to this overload, which forwards with suppressErrorDialog set
        /// to false.
        /// </summary>
        public void LogError(Exception ex) => LogError(ex, false);

        public void LogError(Exception ex, bool suppressErrorDialog = false)
        {
            // The whole body is wrapped so that nothing escapes. A null ex throws from GetType and
            // is swallowed, as is any failure inside crash reporting.
            try
            {
                if (Array.Exists(_doNotLog, x => x == ex.GetType()))
                {
                    return;
                }

                if (Settings.CrashReportingEnabled)
                {
                    Diagnostics.LogException(ex);
                }
            }
            catch { }
        }

        public void CreateLog(string log, string location, string contents)
        {

        }

        public void StartLog(string log, string location)
        {

        }

        public void WriteToLog(string log, string entry)
        {
        }

        public void EndLog(string log)
        {

        }

        private StreamWriter CreateLogStream(string log, string location)
        {
            FileSystem.DirectoryCreate(location);
            return new StreamWriter(Path.Combine(location, $"{log}_{DateUtilities.DateTime.Now.ToString("yyyyMMdd_HHmmssfff")}.txt")) { AutoFlush = true };
        }
    }
}
