/*
 * Restores the user database from a backup file, with the ImportSource given at construction
 * choosing only the analytics label, the progress wording and which message is shown. The
 * dialog-driven ImportFromBackup asks for confirmation, runs the core ImportFromBackup under a
 * loading overlay, then passes the result to HandleImportResult. A plain database file goes
 * straight to ReplaceAndRefreshDatabase. A zip goes through ImportBackupZip and ExtractBackupFile,
 * which unpack it into a fresh temp folder, replace the database and then move the photos.
 * ReplaceAndRefreshDatabase copies or moves the file to a fixed temp name and runs UpgradeDatabase
 * on it, and only on Success swaps it in and reinitialises the databases.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Models;
using PRIBEZA.App.Configuration;
using SQLite;
using PRIBEZA.App.Data;
using PRIBEZA.App.Models.Reminders;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Restores the user database from a ".pribeza" file or from a ".zip" that holds that file
    /// plus receipt photos. Result messages differ by import source.
    /// </summary>
    public class FileImportUtilities
    {
        /// <summary>
        /// Outcome of an import; HandleImportResult maps each value to a message that depends on
        /// the import source. UpgradeDatabase also returns NewerVersion when the file's database
        /// type is not the user data type.
        /// </summary>
        public enum ImportResult
        {
            Success = 0,
            InvalidFile = 1,
            NewerVersion = 2,
            ImportFailed = 3,
            UnsupportedFile = 4
        }

        /// <summary>
        /// Fixed for the object's lifetime; Cloud selects the restore wording and the cloud
        /// messages, and any other source gets the local ones.
        /// </summary>
        readonly ImportSource _importSource;
        /// <summary>
        /// Holds ".pribeza" plus every archive type, so IsSupportedFile accepts both kinds.
        /// </summary>
        readonly List<string> SupportedImportFileTypes;
        readonly List<string> SupportedArchiveImportFileTypes = new List<string> { ".zip" };

        public FileImportUtilities(ImportSource importSource = ImportSource.Manual)
        {
            _importSource = importSource;
            SupportedImportFileTypes = new List<string> { ".pribeza" };
            SupportedImportFileTypes.AddRange(SupportedArchiveImportFileTypes);
        }

        /// <summary>
        /// Path.GetExtension keeps the leading dot and List.Contains compares case-sensitively, so
        /// "backup.zip" returns true but "backup.ZIP" and a name with no extension return false.
        /// </summary>
        public bool IsSupportedFile(string fileName)
        {
            var ext = Path.GetExtension(fileName);
            return SupportedImportFileTypes.Contains(ext);
        }

        public async Task<bool> ImportFromBackup(string filePath, bool moveSourceFiles = false)
        {
            // If the user declines, nothing is touched and the method returns false without
            // showing a result message.
            var acceptReplacingDatabase = await ServiceUtilities.Dialog.ShowMessageDialogOnUIThread(MessageResources.MSG0040.GetMessage());
            if (!acceptReplacingDatabase)
                return false;

            var progressReport = DownloadProgress.SetupDownloadProgress(ProgressReportFormatType.Percentage);
            // The import task is started first and handed to HandleOverlayLoading, which runs
            // alongside it; both are awaited before any result dialog appears.
            var importTask = ImportFromBackup(filePath, moveSourceFiles, progressReport);
            var overlayTask = DownloadProgress.HandleOverlayLoading(importTask, AppText.ImportingBackup);

            var result = await importTask;
            await overlayTask;

            await HandleImportResult(result);
            // True only for Success; every other result has already been passed to
            // HandleImportResult.
            return result == ImportResult.Success;
        }

        /// <summary>
        /// Core import without the confirmation or result dialogs. The zip check ignores case, so
        /// "Backup.ZIP" takes the archive path; any other name is treated as a database file.
        /// </summary>
        public async Task<ImportResult> ImportFromBackup(string filePath, bool moveSourceFiles = false, IProgress<DownloadProgress> progressReport = null)
        {
            ImportResult importResult = ImportResult.InvalidFile;

            //database
            if (filePath.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                importResult = await ImportBackupZip(filePath, progressReport);
            }
            else
            {
                // isZip is false here, so ReplaceAndRefreshDatabase reports no intermediate
                // progress; SimulateProgress then drives the progress display after the work is
                // already done.
                importResult = await ReplaceAndRefreshDatabase(filePath, moveSourceFiles, false, progressReport);
                await DownloadProgress.SimulateProgress(progressReport, AppText.ImportingBackup);
            }

            return importResult;
        }
         

        /// <summary>
        /// Exceptions from analytics, notification clearing or dialogs are logged and swallowed, so
        /// this method never fails its caller. A value outside the five enum members shows nothing.
        /// </summary>
        public async Task HandleImportResult(ImportResult importResult)
        {
            try
            { 
                if (importResult == ImportResult.Success)
                {
                    // Analytics and the success message are sent only for Success; the label is
                    // "Cloud Backup" only for ImportSource.Cloud.
                    string source = _importSource == ImportSource.Cloud ? "Cloud Backup" : "Local Backup";
                    AnalyticsUtilities.SendEvent(
                        FeatureName.MyDeductions,
                        EventName.BackupRestore,
                        new Dictionary<ParameterName, object>
                        {
                            { ParameterName.Type, source },
                        }
                    );

                    // Runs before the success dialog, so the notifications are cleared even if the
                    // dialog later throws.
                    await NotificationManager.ClearScheduledBackupNotifications();

                    if (_importSource == ImportSource.Cloud)
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0021.GetMessage());
                    else
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0041.GetMessage());
                }
                else if (importResult == ImportResult.NewerVersion)
                {
                    if (_importSource == ImportSource.Cloud)
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0065.GetMessage());
                    else
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0042.GetMessage());
                }
                else if (importResult == ImportResult.InvalidFile)
                {
                    if (_importSource == ImportSource.Cloud)
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0066.GetMessage());
                    else
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0043.GetMessage());
                }
                else if (importResult == ImportResult.ImportFailed)
                {
                    if (_importSource == ImportSource.Cloud)
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0067.GetMessage());
                    else
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0044.GetMessage());
                }
                else if(importResult == ImportResult.UnsupportedFile)
                {
                    if (_importSource == ImportSource.Cloud)
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0068.GetMessage());
                    else
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0026.GetMessage());
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        } 

        public async Task<ImportResult> ReplaceAndRefreshDatabase(string sourceDatabasePath, bool moveSourceFile, bool isZip = false, IProgress<DownloadProgress> progressReport = null)
        {
            // Restore wording for cloud imports and import wording otherwise; it is used only in
            // the zip-only progress reports below.
            var progressText = _importSource == ImportSource.Cloud ? AppText.RestoringData : AppText.ImportingData;
            var result = ImportResult.InvalidFile;
            // The await returns control to the caller before any file work, so ImportFromBackup
            // receives the task and can start the overlay before the copy or move begins.
            await Task.Delay(1);

            // A missing source returns InvalidFile before the current database connection is
            // touched.
            if (!ServiceUtilities.FileSystem.FileExists(sourceDatabasePath))
                return result;

            // Fixed name, so each import reuses the same temp path; the source is copied or moved
            // here and upgraded in place, never the live database.
            var tempFilename = Path.Combine(ServiceUtilities.FileSystem.TempPath, "PRIBEZAMobileAppSQLite.db3");

            try
            {
                // The user database connection is reset before the transfer and the replacement;
                // InitialiseUserDatabases below runs only on Success.
                DbAccessor.ResetUserDatabaseConnection();
                TransferFile(sourceDatabasePath, tempFilename, moveSourceFile);

                // Quarter steps (0.25, 0.5, 0.75, 1) are reported only when isZip is true and a
                // progress reporter is given.
                if (isZip)
                {
                    progressReport?.Report(new DownloadProgress(progressText, 0.25f));
                }

                // The upgrade works on the temp copy, so a NewerVersion or ImportFailed result
                // leaves the current user database file untouched.
                var upgradeResult = await UpgradeDatabase(tempFilename);

                if (isZip)
                {
                    progressReport?.Report(new DownloadProgress(progressText, 0.5f));
                }

                if (upgradeResult == ImportResult.Success)
                {
                    // use the new database instead
                    var sqlite = ServiceContainer.Resolve<ISQLite>();
                    // The swap happens only after the upgrade succeeded; the stored reminder
                    // processing history is then replaced with a new instance for the restored
                    // data.
                    sqlite.ReplaceUserDatabase(tempFilename);

                    if (isZip)
                    {
                        progressReport?.Report(new DownloadProgress(progressText, 0.75f));
                    }

                    DbAccessor.InitialiseUserDatabases();
                    Settings.ReminderProcessingHistory = new ReminderProcessingHistory();
                }

                if (isZip)
                {
                    progressReport?.Report(new DownloadProgress(progressText, 1f));
                }
                // Returns the upgrade result; Success means the database has been replaced.
                return upgradeResult;
            }
            catch (Exception ex)
            {
                // The exception is logged, the temp file is removed and the exception is rethrown;
                // ImportBackupZip turns it into InvalidFile, while the plain-file path lets it
                // reach the caller.
                ServiceUtilities.Logging.LogError(ex);
                CleanupFile(tempFilename);
                throw;
            }
        }

        /// <summary>
        /// Moving removes the source; ExtractBackupFile moves its extracted copy, while plain
        /// imports default to copying.
        /// </summary>
        public void TransferFile(string source, string target, bool moveFile)
        {
            if (moveFile)
                ServiceUtilities.FileSystem.FileMove(source, target);
            else
                ServiceUtilities.FileSystem.FileCopy(source, target);
        }

        /// <summary>
        /// Best-effort delete: any exception is swallowed so it cannot replace the exception the
        /// caller is already handling.
        /// </summary>
        public void CleanupFile(string file)
        {
            try
            {
                ServiceUtilities.FileSystem.FileDelete(file);
            }
            catch { }
        }

        /// <summary>
        /// Opens the temp file directly, checks its version against the version this build supports
        /// and runs the upgrade. Any exception is logged and becomes ImportFailed rather than being
        /// thrown.
        /// </summary>
        private async Task<ImportResult> UpgradeDatabase(string dbPath)
        {
            try
            {
                bool isThreadSafe = false;
                bool upgrade = false;
                using (var database = DbAccessor.GetNonThreadSafeDataConnection(dbPath, out isThreadSafe))
                {
                    //ensure a pragma user_version exists
                    Data.Version.QuickCheck(database);

                    var dbVersion = Data.Version.GetPRIBEZAVersion(database, SQLiteDatabaseType.UserDataDatabase);
                    var targetVersion = Data.Version.GetSupportedDatabaseVersion();

                    // A file that is not the user data database type, or whose version is above
                    // the supported one, is refused as NewerVersion; for example version 12
                    // against a supported 10 is refused, while 8 against 10 goes on to the
                    // upgrade.
                    if (dbVersion.SQLiteDatabaseType != SQLiteDatabaseType.UserDataDatabase || dbVersion.Version > targetVersion.Version)
                        return ImportResult.NewerVersion;

                    //run the upgrade
                    upgrade = await Data.Version.Upgrade(database, false, dbVersion.SQLiteDatabaseType);
                } 

                // The using block has disposed the connection by this point, so the file is closed
                // before ReplaceUserDatabase uses it.
                if (upgrade)
                {
                    return ImportResult.Success;
                }

                return ImportResult.ImportFailed;
            } 
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
                return ImportResult.ImportFailed;
            }
        }
        
        /// <summary>
        /// Extracts into a new folder named by a GUID under the temp path, so each import gets its
        /// own folder. Any exception from extraction or replacement is logged and reported as
        /// InvalidFile.
        /// </summary>
        public async Task<ImportResult> ImportBackupZip(string zipPath, IProgress<DownloadProgress> progressReport = null)
        {
            try
            {
                var extractFolder = Path.Combine(ServiceUtilities.FileSystem.TempPath, Guid.NewGuid().ToString());
                try
                {
                    ServiceUtilities.FileSystem.DirectoryCreate(extractFolder);
                    return await ExtractBackupFile(zipPath, extractFolder, progressReport);
                }
                catch (Exception e)
                {
                    ServiceUtilities.Logging.LogError(e);
                    return ImportResult.InvalidFile;
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            // Reached only if building the folder path itself throws.
            return ImportResult.ImportFailed;
        }

        /// <summary>
        /// Order: the database entry is checked, everything is extracted, the database is replaced,
        /// then the photos are moved over those of the same name. A photo failure returns
        /// ImportFailed with the database already replaced.
        /// </summary>
        public async Task<ImportResult> ExtractBackupFile(string zipPath, string extractFolder, IProgress<DownloadProgress> progressReport = null)
        {
            // Fixed entry name; a zip without this entry is InvalidFile before anything is
            // extracted.
            var dbFilename = "PRIBEZA_Backup.pribeza";

            if (await ServiceUtilities.Compression.FileExistsInZip(zipPath, dbFilename) == false)
            {
                return ImportResult.InvalidFile;
            }

            var totalEntries = await ServiceUtilities.Compression.ZipEntryCount(zipPath);

            // The progress reporter is passed to extraction only; a false result means
            // ImportFailed and the database is not touched.
            var success = await ServiceUtilities.Compression.ExtractZipFile(zipPath, extractFolder, progressReport);

            if (!success)
                return ImportResult.ImportFailed;

            if (ServiceUtilities.FileSystem.DirectoryExists(extractFolder))
            {
                var dbFile = Path.Combine(extractFolder, dbFilename);

                if (!ServiceUtilities.FileSystem.FileExists(dbFile))
                    return ImportResult.ImportFailed;

                // moveSourceFile is true, so the extracted database leaves the folder; a
                // non-Success result stops here with the photos still unmoved.
                var result = await ReplaceAndRefreshDatabase(dbFile, true, true);

                if (result != ImportResult.Success)
                    return result;

                if(!await MoveFilesIntoDeductionsPhotoLocation(extractFolder, progressReport))
                    return ImportResult.ImportFailed;

                // Reached only after the database and the photos succeeded; deletes the whole
                // extraction folder, including any non-photo entries, then cleans up orphaned
                // files.
                Directory.Delete(extractFolder, true);
                FileCleanupUtilities.CleanupOrphanedFiles();
            }

            return ImportResult.Success;
        }

        /// <summary>
        /// Moves every ".jpg" (any case) from the folder's top level into the photo folder, keeping
        /// file names and replacing a photo of the same name. A null, empty or missing folder returns true. Any error returns false and
        /// leaves already moved photos where they are.
        /// </summary>
        public async Task<bool> MoveFilesIntoDeductionsPhotoLocation(string attachmentFolder, IProgress<DownloadProgress> progressReport = null)
        {
            // Task.Run keeps the file moves off the calling thread.
            return await Task.Run(() =>
            {
                //photos from the backup
                if (!string.IsNullOrEmpty(attachmentFolder))
                {
                    try
                    {
                        if (ServiceUtilities.FileSystem.DirectoryExists(attachmentFolder))
                        {
                            ServiceUtilities.FileSystem.DirectoryCreate(StoragePaths.MyDeductionsPhotoPath);

                            var jpgFiles = ServiceUtilities.FileSystem.GetFiles(attachmentFolder).Where(x => x.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase));
                            var i = 1;
                            var total = jpgFiles.Count();
                            foreach (var imageFile in jpgFiles)
                            {
                                // Progress counts from 1: with three photos the reports read 1 of
                                // 3, 2 of 3 and 3 of 3, each sent before its photo is moved.
                                var progressText = _importSource == ImportSource.Cloud ? AppText.RestoringPhotos.FormatWith(i, total) 
                                                                                        : AppText.ImportingPhotos.FormatWith(i, total);
                                progressReport?.Report(new DownloadProgress(progressText, i, total));
  
                                var destinationFilePath = Path.Combine(StoragePaths.MyDeductionsPhotoPath, Path.GetFileName(imageFile));
                                // The overwrite flag replaces an existing photo with the same file
                                // name.
                                ServiceUtilities.FileSystem.FileMove(imageFile, destinationFilePath, true);
                                i++;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ServiceUtilities.Logging.LogError(e);
                        return false;
                    }
                }
                return true;
            });
        }
    }
}
