// Stands in for 005's ExportService_Android (open a file in a viewer, print it): the file's path is
// shown as opened or printed.
using System;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Opens and prints exported files.
    /// </summary>
    public class ExportService_Linux : IExportService
    {
        public void Open(string filePath, string contentType, string anchorText, Action completion = null)
        {
            LinuxDevice.Current?.Notice($"opened {filePath} ({contentType})");
            completion?.Invoke();
        }

        public void Print(string filePath) => LinuxDevice.Current?.Notice($"printed {filePath}");
    }
}
