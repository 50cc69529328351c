using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Exports the user's records as a backup file that the import reads back: a zip holding a
    /// copy of the user database, the expenses as CSV, and optionally the photos of the receipts.
    /// </summary>
    public static class ExportManager
    {
        /// <summary>
        /// The name of the database inside the backup, the name the import looks for.
        /// </summary>
        private const string BackupDatabaseFileName = "PRIBEZA_Backup.pribeza";

        /// <summary>
        /// Makes the backup and opens it for the user to share or save, under the given text.
        /// Returns false when the backup could not be made.
        /// </summary>
        public static async Task<bool> Export(Func<AnalyticsContext> analyticsContext, string anchorText, bool includePhotos)
        {
            try
            {
                var backupPath = await Task.Run(() => CreateBackup(includePhotos));
                ServiceUtilities.Export.Open(backupPath, "application/zip", anchorText);
                return true;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes the backup zip in the temporary folder, named after the current time, and
        /// returns its path.
        /// </summary>
        public static string CreateBackup(bool includePhotos)
        {
            var backupPath = Path.Combine(ServiceUtilities.FileSystem.TempPath, string.Format(Values.Deductions.ExportedDataZipFileName, DateUtilities.DateTime.Now));
            ServiceUtilities.FileSystem.FileDelete(backupPath);

            // the database is copied first, so the zip reads a file no connection writes to
            var databaseCopy = Path.Combine(ServiceUtilities.FileSystem.TempPath, BackupDatabaseFileName);
            ServiceUtilities.FileSystem.FileCopy(ServiceContainer.Resolve<ISQLite>().UserDatabasePath, databaseCopy, true);
            using (var zip = ZipFile.Open(backupPath, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(databaseCopy, BackupDatabaseFileName);
                using (var writer = new StreamWriter(zip.CreateEntry(Values.Deductions.ExportedDeductionsDataFileName).Open()))
                {
                    writer.Write(CreateExpensesCsv());
                }

                if (includePhotos && ServiceUtilities.FileSystem.DirectoryExists(StoragePaths.MyDeductionsPhotoPath))
                {
                    foreach (var photo in ServiceUtilities.FileSystem.GetFiles(StoragePaths.MyDeductionsPhotoPath).Where(x => x.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase)))
                    {
                        zip.CreateEntryFromFile(photo, Path.GetFileName(photo));
                    }
                }
            }

            ServiceUtilities.FileSystem.FileDelete(databaseCopy);
            return backupPath;
        }

        /// <summary>
        /// The expenses of every year as CSV, one row each, oldest first.
        /// </summary>
        private static string CreateExpensesCsv()
        {
            var csv = new StringBuilder("Date,Type,Sub type,Description,Cost,Claim amount,GST amount,Receipt").AppendLine();
            foreach (var expense in DbAccessor.GetUserDatabaseConnection().Table<GeneralExpenseModel>().OrderBy(x => x.Date))
            {
                var fields = new[]
                {
                    expense.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    DeductionTypeManager.MapTypeToDescriptionString(expense.Type, expense.Date),
                    DeductionTypeManager.MapTypeToDescriptionString(expense.SubType, expense.Date),
                    expense.Description,
                    expense.Cost?.ToString(CultureInfo.InvariantCulture),
                    expense.ClaimAmount?.ToString(CultureInfo.InvariantCulture),
                    expense.GstAmount?.ToString(CultureInfo.InvariantCulture),
                    Path.GetFileName(expense.PhotoPath ?? string.Empty)
                };
                csv.AppendLine(string.Join(",", fields.Select(x => "\"" + (x ?? string.Empty).Replace("\"", "\"\"") + "\"")));
            }

            return csv.ToString();
        }
    }
}
