// Stands in for PRIBEZA.App.Droid's ExportService_Android (open a file in a viewer, print it): the
// file is handed on as a copy in the data folder's "shared" folder, which the app does not clean,
// and the copy's path is shown as opened or printed.
using System;
using System.IO;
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
            LinuxDevice.Current?.Notice($"opened {Share(filePath)} ({contentType})");
            completion?.Invoke();
        }

        public void Print(string filePath) => LinuxDevice.Current?.Notice($"printed {Share(filePath)}");

        /// <summary>
        /// Copies the file to the shared folder and returns the copy's path.
        /// </summary>
        private static string Share(string filePath)
        {
            var path = Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "shared", Path.GetFileName(filePath));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(filePath, path, true);
            return path;
        }
    }
}
