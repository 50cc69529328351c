// Stands in for PRIBEZA.App.Droid's DiagnosticsService_Android (crash reporting): exceptions go to
// a log file under the data folder instead of a reporting service.
using System;
using System.IO;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Crash and error reports, kept in logs/diagnostics.log.
    /// </summary>
    public class DiagnosticsService_Linux : IDiagnosticsService
    {
        public void Initialise()
        {
        }

        public void LogException(Exception ex)
        {
            var folder = Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "logs");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "diagnostics.log"), $"{DateTime.Now:O} {ex}\n");
        }
    }
}
