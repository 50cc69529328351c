/*
 * Calls FileImportUtilities.ImportFromBackup directly on the UI thread, over the running app's
 * user database. The upgrade test builds an older-layout SQLite file by hand. It first backs up
 * the current records and restores that backup in finally, so the shared app keeps its records.
 * The photo test saves an expense with a photo, backs up with true, restores and checks that the
 * photo file still exists.
 */
using System;
using System.IO;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Utilities;
using SQLite;
using Xunit;

namespace PRIBEZA.App.Tests.App.Backup
{
    /// <summary>
    /// The rules a restore rests on, over the running app's records.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class RestoreRulesTests
    {
        private readonly AppFixture _app;

        public RestoreRulesTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Blocks on the import task so each test stays synchronous.
        /// </summary>
        private FileImportUtilities.ImportResult Import(string path) =>
            _app.Device.UiThread.Invoke(() => new FileImportUtilities().ImportFromBackup(path, false, null)).GetAwaiter().GetResult();

        [Fact]
        public void RestoringAnOlderDatabase_UpgradesItAndKeepsItsRecords()
        {
            // a version 12 database: never stamped, known by its old Reminders table
            var old = Path.Combine(Path.GetTempPath(), $"old-{Guid.NewGuid():N}.pribeza");
            // The using block closes the hand-built file before it is imported.
            using (var connection = new SQLiteConnection(old))
            {
                connection.Execute("CREATE TABLE Reminders (_id INTEGER PRIMARY KEY)");
                connection.Execute("CREATE TABLE GeneralExpenseModel (_id varchar(36) PRIMARY KEY, Description varchar, Date bigint, VehicleId varchar(36))");
                connection.Execute("INSERT INTO GeneralExpenseModel (_id, Description, Date) VALUES (?, ?, ?)", Guid.NewGuid().ToString(), "Kept through the upgrade", DateTime.Today.Ticks);
            }

            // Backs up the current records first so finally can put them back whether or not the
            // assertions pass.
            var current = _app.Device.UiThread.Invoke(() => ExportManager.CreateBackup(false));
            try
            {
                Assert.Equal(FileImportUtilities.ImportResult.Success, Import(old));

                var restored = DbAccessor.GetUserDatabaseConnection();
                Assert.Equal(PRIBEZA.App.Data.Version.GetSupportedDatabaseVersion().Version, restored.ExecuteScalar<int>("PRAGMA user_version"));
                Assert.Contains(restored.Table<GeneralExpenseModel>().ToList(), x => x.Description == "Kept through the upgrade");
                Assert.Equal(3, restored.Table<ClientTypeModel>().Count());
            }
            finally
            {
                // Restores the records saved before the test, leaving the shared app as it was.
                Assert.Equal(FileImportUtilities.ImportResult.Success, Import(current));
            }
        }

        [Fact]
        public void RestoringOnTheDeviceThatMadeTheBackup_ReplacesItsPhotos()
        {
            // A fresh GUID name keeps this photo from clashing with any other.
            var photo = Path.Combine(StoragePaths.MyDeductionsPhotoPath, $"{Guid.NewGuid():N}.jpg");
            Directory.CreateDirectory(StoragePaths.MyDeductionsPhotoPath);
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            var expense = new GeneralExpenseModel { Date = DateTime.Today, Type = DeductionType.WorkRelatedUniform, ClientType = ClientType.Employee, Cost = 5m, ClaimAmount = 5m, Description = "Receipt kept", PhotoPath = photo };
            _app.Device.UiThread.Invoke(() => GeneralExpenseManager.Instance.SaveExpense(expense));
            var backup = _app.Device.UiThread.Invoke(() => ExportManager.CreateBackup(true));

            Assert.Equal(FileImportUtilities.ImportResult.Success, Import(backup));
            // After restoring on the device that made the backup, the photo is still at its path.
            Assert.True(File.Exists(photo));
            _app.Device.UiThread.Invoke(() => GeneralExpenseManager.Instance.DeleteExpense(expense));
        }
    }
}
