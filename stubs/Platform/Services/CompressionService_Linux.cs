// Stands in for PRIBEZA.App.Droid's CompressionService_Android: zip files through
// System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Reads zip files.
    /// </summary>
    public class CompressionService_Linux : ICompressionService
    {
        /// <summary>
        /// Extracts every entry under the folder, reporting each one done; false when it fails.
        /// </summary>
        public Task<bool> ExtractZipFile(string zipFilePath, string directoryToExtractTo, IProgress<DownloadProgress> progressReporter = null) => Task.Run(() =>
        {
            try
            {
                using (var archive = ZipFile.OpenRead(zipFilePath))
                {
                    var done = 0;
                    foreach (var entry in archive.Entries)
                    {
                        var path = Path.GetFullPath(Path.Combine(directoryToExtractTo, entry.FullName));
                        if (!path.StartsWith(Path.GetFullPath(directoryToExtractTo), StringComparison.Ordinal))
                        {
                            return false;
                        }
                        if (entry.FullName.EndsWith("/"))
                        {
                            Directory.CreateDirectory(path);
                        }
                        else
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                            entry.ExtractToFile(path, true);
                        }
                        progressReporter?.Report(new DownloadProgress(entry.Name, ++done, archive.Entries.Count));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        });

        public Task<bool> FileExistsInZip(string zipFilePath, string fileName) => Task.Run(() =>
        {
            using (var archive = ZipFile.OpenRead(zipFilePath))
            {
                return archive.Entries.Any(x => x.FullName == fileName || x.Name == fileName);
            }
        });

        public Task<int> ZipEntryCount(string zipFilePath) => Task.Run(() =>
        {
            using (var archive = ZipFile.OpenRead(zipFilePath))
            {
                return archive.Entries.Count;
            }
        });
    }
}
