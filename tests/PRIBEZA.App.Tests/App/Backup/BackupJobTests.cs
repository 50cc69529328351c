/*
 * Runs backup and restore through the shared app. OpenBackup reaches the Back up screen by calling
 * DeductionsJobTests' private OpenHome through reflection and then the toolbar. Records are saved,
 * deleted and looked up on the UI thread. The file test copies the file the app opened, checks the
 * zip, deletes the record, queues the file as an import and relaunches. The cloud test renames the
 * first cloud backup to an older name, so the next backup offers it for deletion, and then
 * restores from the one left.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Tests.App.Deductions;
using PRIBEZA.App.Tests.App.SignedIn;
using PRIBEZA.App.Tests.App.Start;
using Xunit;

namespace PRIBEZA.App.Tests.App.Backup
{
    /// <summary>
    /// Backing up the records, to a file and to the cloud drive, and restoring them: from a file
    /// the app is opened with, and from the cloud drive; the backup link the app is opened with.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class BackupJobTests
    {
        private readonly AppFixture _app;

        public BackupJobTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Opens the backup screen from myDeductions' home, opened as the record jobs open it (its
        /// first opening goes through the feature's onboarding and profile).
        /// </summary>
        private string OpenBackup()
        {
            // Reuses the record jobs' own way in, onboarding included; the new DeductionsJobTests
            // instance is given the same shared app.
            var openHome = typeof(DeductionsJobTests).GetMethod("OpenHome", BindingFlags.NonPublic | BindingFlags.Instance);
            var home = (string)openHome.Invoke(new DeductionsJobTests(_app), null);
            var screen = Toolbar(home, "Back up");
            Assert.StartsWith("== Back up ==", screen);
            return screen;
        }

        private string Toolbar(string screen, string text)
        {
            var toolbar = screen.Split('\n').First(x => x.StartsWith("toolbar:"));
            // For a toolbar line such as "toolbar: 1) Help 2) Back up", the text before ") Back
            // up" ends in "2", and its last space-separated piece is that number.
            var item = toolbar.Substring(0, toolbar.IndexOf(") " + text, StringComparison.Ordinal)).Split(' ').Last();
            return _app.Send("toolbar " + item);
        }

        /// <summary>
        /// Returns the saved model so the test can delete it afterwards.
        /// </summary>
        private GeneralExpenseModel SaveExpense(string description) => _app.Device.UiThread.Invoke(() =>
        {
            var expense = new GeneralExpenseModel { Date = DateTime.Today, Type = DeductionType.WorkRelatedUniform, ClientType = ClientType.Employee, Cost = 50m, ClaimAmount = 50m, Description = description };
            GeneralExpenseManager.Instance.SaveExpense(expense);
            return expense;
        });

        private void DeleteExpense(GeneralExpenseModel expense) => _app.Device.UiThread.Invoke(() => GeneralExpenseManager.Instance.DeleteExpense(expense));

        /// <summary>
        /// Looks in the user database itself rather than at the screen.
        /// </summary>
        private bool HasExpense(string description) => _app.Device.UiThread.Invoke(() =>
            PRIBEZA.App.Data.DbAccessor.GetUserDatabaseConnection().Table<GeneralExpenseModel>().Any(x => x.Description == description));

        [Fact]
        public void BackupToAFile_HoldsTheRecordsAndCsv_AndOpeningTheAppWithItRestoresThem()
        {
            GeneralExpenseModel expense;
            string opened;
            using (new PreviewSession(_app))
            {
                expense = SaveExpense("Boots kept in the backup");
                OpenBackup();
                // The tap shows a "* opened <path> (...)" line for the file handed out.
                opened = _app.Tap("[ Back up to a file ]").Split('\n').First(x => x.StartsWith("* opened "));
            }

            var backup = Path.Combine(Path.GetTempPath(), $"backup-{Guid.NewGuid():N}.zip");
            // Index 9 skips the nine characters of "* opened ", and the path ends at the last "
            // ("; the copy in the temp folder outlives the session.
            File.Copy(opened.Substring(9, opened.LastIndexOf(" (", StringComparison.Ordinal) - 9), backup);
            using (var zip = ZipFile.OpenRead(backup))
            {
                Assert.Contains(zip.Entries, x => x.Name == "PRIBEZA_Backup.pribeza");
                using var csv = new StreamReader(zip.Entries.Single(x => x.Name == "myDeductionExpenses.csv").Open());
                // The CSV quotes each field, so the description, cost and claim amount of 50
                // appear as one quoted run.
                Assert.Contains("\"Boots kept in the backup\",\"50\",\"50\"", csv.ReadToEnd());
            }

            // the record is deleted, then the app is opened with the backup file, as the host's
            // argument opens it
            DeleteExpense(expense);
            // Queues the import as the host does when started with a file; the relaunch then asks
            // before replacing the records.
            StartupManager.QueueImportDatabaseAction(backup, false);
            Assert.Contains("Replace your records?", _app.Relaunch());
            _app.Tap("[ Import ]");
            _app.Device.WaitFor("Import complete");
            Assert.StartsWith(AppFixture.Dashboard, _app.Tap("[ OK ]"));
            Assert.True(HasExpense("Boots kept in the backup"));
            // Deletes the restored record so it does not remain for later tests.
            DeleteExpense(expense);
        }

        [Fact]
        public void OpeningTheAppWithTheBackupLink_OpensBackUp()
        {
            _app.ReturnToDashboard();
            _app.Relaunch(PRIBEZA.App.Common.Values.Deductions.UriValueBackup);
            _app.Device.WaitFor("== Back up ==");
            _app.ReturnToDashboard();
        }

        [Fact]
        public void CloudDrive_IsConnected_BackedUpTo_OlderBackupsDeleted_AndRestoredFrom()
        {
            using var session = new PreviewSession(_app);
            var cloud = Path.Combine(_app.DataFolder, "cloud");
            try
            {
                // Connecting the cloud drive goes through its own screen and returns to Back up.
                var screen = _app.Tap("[ Connect Google Drive ]", OpenBackup());
                Assert.StartsWith("== Connect cloud drive ==", screen);
                screen = _app.Tap("[ Connect ]");
                Assert.StartsWith("== Back up ==", screen);

                // a backup made earlier, then one now: the older one is offered for deletion
                var expense = SaveExpense("Boots kept in the cloud");
                _app.Tap("[ Back up to Google Drive ]");
                Assert.Contains("Backup: PRIBEZA_myDeductions_", _app.Tap("[ Continue ]"));
                // Renaming the only cloud file to an older timestamp leaves two backups after the
                // next one, with this one as the older.
                var older = Path.Combine(cloud, "PRIBEZA_myDeductions_(2020-01-01_10-00).zip");
                File.Move(Directory.GetFiles(cloud).Single(), older);
                screen = _app.Tap("[ Back up to Google Drive ]");
                Assert.StartsWith("== Backup complete ==", screen);
                // The backup list has finished loading before the checkbox lines are searched.
                Assert.DoesNotContain("(loading", screen);
                // A backup's checkbox is the last checkbox line above its name: TakeWhile stops at
                // the older backup's name and Last takes the nearest checkbox before it.
                var line = screen.Split('\n').TakeWhile(x => !x.Contains("PRIBEZA_myDeductions_(2020-01-01_10-00)")).Last(x => x.Contains("checkbox"));
                _app.Send("toggle " + line.Substring(0, line.IndexOf('.')));
                Assert.Contains("Delete backups?", _app.Tap("[ Delete ]"));
                screen = _app.Tap("[ Delete ]");
                Assert.StartsWith("== Back up ==", screen);
                Assert.False(File.Exists(older));
                // Only the older file was removed; the new backup remains.
                Assert.Single(Directory.GetFiles(cloud));

                // tapping the backup restores the records from it
                DeleteExpense(expense);
                // Tapping the remaining backup offers to replace the records with it.
                Assert.Contains("Replace your records?", _app.Tap("Backup: PRIBEZA_myDeductions_"));
                _app.Tap("[ Import ]");
                _app.Device.WaitFor("Restore complete");
                _app.Tap("[ OK ]");
                Assert.True(HasExpense("Boots kept in the cloud"));
                DeleteExpense(expense);
            }
            finally
            {
                // Removes the cloud folder even when an assertion fails, so a later run starts
                // with no backups.
                Directory.Delete(cloud, true);
            }
        }
    }
}
