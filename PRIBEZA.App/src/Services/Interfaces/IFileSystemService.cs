using System.Collections.Generic;
using System.IO;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// The four path properties separate read-only assets, user-visible exports, logs and temporary
    /// files. RunFileCleanup deletes temp files, so keep anything that must persist out of
    /// TempPath.
    /// </summary>
    public interface IFileSystemService
    {
        /// <summary>
        /// Gets the assets path.
        /// Returns a path for files that may be read only for the application, but not for distribution
        /// rules may apply for publishing
        /// </summary>
        /// <value>The assets path.</value>
        string AssetPath { get; }

        /// <summary>
        /// Gets the document path.
        /// Returns a path for files that are user-visible an exportable (e.g. CSV export, PDF export, etc).
        /// </summary>
        /// <value>The document path.</value>
        string DocumentPath { get; }

        /// <summary>
        /// Gets the log path.
        /// Returns a path for files that are used to log diagnostic information (e.g. caught exceptions, etc).
        /// </summary>
        /// <value>The log path.</value>
        string LogPath { get; }

        /// <summary>
        /// Gets the temporary path.
        /// Returns a path for files that may never (or sometimes) be permanently stored on the device (e.g. temp file caching needs).
        /// </summary>
        /// <value>The temporary path.</value>
        string TempPath { get; }

        string SaveFile(string filename, string fileBody);

        void OpenFile(string title, string filename);

        bool FileExists(string path);

        /// <summary>
        /// forceGarbageCollection defaults to false, so callers must pass true to request a
        /// collection.
        /// </summary>
        void FileDelete(string filePath, bool forceGarbageCollection = false);

        void FileDelete(string[] filePaths, bool forceGarbageCollection = false);

        /// <summary>
        /// overwriteIfExists defaults to false in every copy and move overload; callers who need
        /// replacement must pass true.
        /// </summary>
        void FileCopy(Stream sourceStream, string destFileName, bool overwriteIfExists = false);

        void FileCopy(string sourceFileName, string destFileName, bool overwriteIfExists = false);

        void FileMove(string sourceFileName, string destFileName, bool overwriteIfExists = false);

        bool DirectoryExists(string path);

        void DirectoryCreate(string path);

        IEnumerable<string> GetFiles(string path);

        string GetFileName(string path);

        string GetDirectoryName(string path);

        /// <summary>
        /// Delete all temp files (and other non-critical files left around in storage)
        /// </summary>
        void RunFileCleanup();

        /// <summary>
        /// The size is a long, so files above int.MaxValue bytes (2,147,483,647) still fit.
        /// </summary>
        long GetFileSize(string path);

        /// <summary>
        /// Recursively delete all folders in the path
        /// </summary>
        bool DeleteAllFiles(string folderPath);

        /// <summary>
        /// Creates a compressed zip file (.zip) from the specified directory
        /// </summary>
        void CreateZipFileFromDirectory(string sourceDirectoryName, string destinationArchiveFileName);

        /// <summary>
        /// Creates a blank file
        /// </summary>
        void CreateBlankFile(string path);

        void WriteAllText(string filePath, string fileContents);
    }
}
