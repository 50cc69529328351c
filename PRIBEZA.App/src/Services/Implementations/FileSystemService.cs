/*
 * Base class for platform file access: derived classes supply the asset, document, log and temp
 * folders plus opening, saving and cleanup, while the shared members wrap System.IO and ZipFile
 * calls. Several helpers build on one another: the stream FileCopy, FileMove and CreateBlankFile
 * first call FileDelete on the target, and DeleteAllFiles walks GetFiles and FileDelete, so
 * overriding those virtual members also changes their callers. Errors from System.IO reach the
 * caller except in DeleteAllFiles, which logs them and turns a failed delete into false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

using PRIBEZA.App.Services.Interfaces;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Services.Implementations
{
    public abstract class FileSystemService : IFileSystemService
    {
        public abstract string AssetPath { get; }

        public abstract string DocumentPath { get; }

        public abstract string LogPath { get; }

        public abstract string TempPath { get; }

        public abstract void OpenFile(string title, string filename);

        public abstract void RunFileCleanup();

        public abstract string SaveFile(string filename, string fileBody);

        public virtual bool DirectoryExists(string path) => Directory.Exists(path);

        public virtual void DirectoryCreate(string path) => Directory.CreateDirectory(path);

        public virtual bool FileExists(string path) => File.Exists(path);

        public virtual void FileDelete(string filePath, bool forceGarbageCollection = false) => FileDelete(new[] { filePath }, forceGarbageCollection);

        /// <summary>
        /// Deletes each existing path in order. Missing paths are skipped, so an absent or repeated
        /// path is not an error, but any other failure from File.Delete stops the loop and leaves
        /// the remaining paths undeleted.
        /// </summary>
        public virtual void FileDelete(string[] filePaths, bool forceGarbageCollection = false)
        {
            // Collecting and waiting for finalizers first lets unreferenced streams that still
            // hold these files release their handles before deletion is tried.
            if (forceGarbageCollection)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            foreach (var filePath in filePaths)
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Writes the stream from its current position into destFileName. File.OpenWrite does not
        /// truncate an existing file, so deleting it first when overwriteIfExists is true means no
        /// old bytes remain after the new content.
        /// </summary>
        public virtual void FileCopy(Stream sourceStream, string destFileName, bool overwriteIfExists = false)
        {
            if (overwriteIfExists)
            {
                FileDelete(destFileName);
            }

            using (var destStream = File.OpenWrite(destFileName))
            {
                sourceStream.CopyTo(destStream);
                destStream.Flush();
            }
        }

        public virtual void FileCopy(string sourceFileName, string destFileName, bool overwriteIfExists = false) => File.Copy(sourceFileName, destFileName, overwriteIfExists);

        /// <summary>
        /// File.Move throws when the destination exists, so the target is deleted first when
        /// overwriting is asked for. Afterwards, a read-only attribute carried over from the source
        /// is cleared so the moved file can later be replaced or deleted.
        /// </summary>
        public virtual void FileMove(string sourceFileName, string destFileName, bool overwriteIfExists = false)
        {
            if (overwriteIfExists)
            {
                FileDelete(destFileName);
            }

            File.Move(sourceFileName, destFileName);

            var fileInfo = new FileInfo(destFileName);
            if (fileInfo.IsReadOnly)
            {
                File.SetAttributes(destFileName, FileAttributes.Normal);
            }
        }

        public virtual long GetFileSize(string path) => new FileInfo(path).Length;

        public virtual string GetFileName(string path) => Path.GetFileName(path);

        public virtual string GetDirectoryName(string path) => Path.GetDirectoryName(path);

        public virtual IEnumerable<string> GetFiles(string path) => Directory.GetFiles(path);

        /// <summary>
        /// Deletes only the files directly in folderPath, not subfolders. Returns false when the
        /// folder is missing or at the first file that cannot be deleted, leaving the rest in
        /// place. Returns true when every file is removed, which includes an empty folder. Failures
        /// outside the per-file step are logged and rethrown.
        /// </summary>
        public virtual bool DeleteAllFiles(string folderPath)
        {
            try
            {
                if (!DirectoryExists(folderPath))
                {
                    return false;
                }

                foreach (var filePath in GetFiles(folderPath))
                {
                    try
                    {
                        FileDelete(filePath);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogError(ex);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Any existing file is deleted first. File.Create returns an open stream, which is closed
        /// at once so the new zero-length file is not left open.
        /// </summary>
        public virtual void CreateBlankFile(string path)
        {
            FileDelete(path);
            File.Create(path).Close();
        }

        /// <summary>
        /// Uses the fastest compression, and false leaves the source folder itself out, so entries
        /// are stored relative to it. ZipFile throws if the archive file already exists.
        /// </summary>
        public virtual void CreateZipFileFromDirectory(string sourceDirectoryName, string destinationArchiveFileName) => ZipFile.CreateFromDirectory(sourceDirectoryName, destinationArchiveFileName, CompressionLevel.Fastest, false);

        public void WriteAllText(string filePath, string fileContents) => File.WriteAllText(filePath, fileContents);
    }
}
