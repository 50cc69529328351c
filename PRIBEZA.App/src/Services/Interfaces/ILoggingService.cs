/*
 * Merges the auth and session logging contracts into one app-level interface. It adds error
 * logging and named-log calls, each of which takes the log name as its first argument.
 */
using System;

using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Session.Services.Interfaces;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface ILoggingService : Auth.Services.Interfaces.ILoggingService, Session.Services.Interfaces.ILoggingService
    {
        // App methods
        void LogError(Exception ex, bool suppressErrorDialog = false);

        void CreateLog(string log, string location, string contents);

        void StartLog(string log, string location);

        void WriteToLog(string log, string entry);

        void EndLog(string log);
    }
}
