using PRIBEZA.App.Models;
using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Every member works on file paths, not streams. progressReporter defaults to null, so
    /// implementations must check it before reporting progress.
    /// </summary>
    public interface ICompressionService
    {
        /// <summary>
        /// Extracts the specified Zip file to the specified directory
        /// </summary>
        /// <param name="zipFilePath">File path of Zip file to be extracted</param>
        /// <param name="directoryToExtractTo">The directory to extract contents to</param>
        /// <param name="progressReporter">Progress reporter to report progress to caller</param>
        /// <returns>Boolean indicating if is successful</returns>
        Task<bool> ExtractZipFile(string zipFilePath, string directoryToExtractTo, IProgress<DownloadProgress> progressReporter = null);

        /// <summary>
        /// Checks whether a file exists in a zip file
        /// </summary>
        /// <param name="zipFilePath">File path of Zip file to inspect</param>
        /// <param name="fileName">Name of the file to check</param>
        Task<bool> FileExistsInZip(string zipFilePath, string fileName);

        /// <summary>Gets the entry count of the specified Zip file</summary>
        /// <param name="zipFilePath">File path of Zip file to inspect</param>
        /// <returns>The number of entries contained within the Zip archive</returns>
        Task<int> ZipEntryCount(string zipFilePath);
    }
}
