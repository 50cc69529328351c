// Stands in for PRIBEZA.App.Droid's ShareReportService_Android (print to PDF and share): the report
// is written as an HTML file under the data folder and its path shown.
using System;
using System.IO;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Shares reports.
    /// </summary>
    public class ShareReportService_Linux : IShareReportService
    {
        public void ShareReportAsPDF(string reportHTML)
        {
            var path = Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "shared", $"report-{DateTime.Now:yyyyMMdd-HHmmss}.html");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, reportHTML);
            LinuxDevice.Current?.Notice($"shared {path}");
        }
    }
}
