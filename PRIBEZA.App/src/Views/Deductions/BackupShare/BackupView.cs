/*
 * Backup page built in code. A file backup button is always shown. A Connect button and a cloud
 * section, holding the cloud backup button and the list of backups, are shown through two separate
 * view model flags. The page forwards IDataInitialisation to BackupViewModel and also reloads
 * through the view model every time it appears.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.BackupShare;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.BackupShare
{
    /// <summary>
    /// Backing up the user's records to a file or the cloud drive, and restoring a cloud backup;
    /// opened from myDeductions and from the backup reminder.
    /// </summary>
    public class BackupView : BaseContentPage<BackupViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Backup";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public BackupView()
        {
            // Title is set before the binding context and is fixed text.
            Title = "Back up";
            BindingContext = ViewModel = new BackupViewModel(AnalyticsContext);

            // ProviderName is read once into the button text, so a later change to it will not
            // update the label.
            var connect = DeductionViews.CommandButton("Connect " + ViewModel.ProviderName, nameof(BackupViewModel.ConnectCommand));
            // Connect and the cloud section each bind to their own flag, IsCloudNotConnected and
            // IsCloudConnected. Which one shows depends entirely on the view model keeping the two
            // opposite.
            connect.SetBinding(IsVisibleProperty, nameof(BackupViewModel.IsCloudNotConnected));
            var cloud = new StackLayout
            {
                Children =
                {
                    DeductionViews.CommandButton("Back up to " + ViewModel.ProviderName, nameof(BackupViewModel.BackupToCloudCommand)),
                    new Label { Text = "Tap a backup to restore your records from it." },
                    DeductionViews.ListItemsContent()
                }
            };
            cloud.SetBinding(IsVisibleProperty, nameof(BackupViewModel.IsCloudConnected));

            // The views stack top to bottom in this order inside a scrolling body.
            Content = DeductionViews.FormContent(
                new Label { Text = "Back up your records and receipt photos to a file you can share or keep." },
                DeductionViews.CommandButton("Back up to a file", nameof(BackupViewModel.BackupToFileCommand)),
                connect,
                cloud);
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);

        /// <summary>
        /// Reads the cloud drive again on coming back from connecting it or from a backup.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including the first. The task is discarded, so the page
            // appears without waiting for the reload to finish.
            _ = ViewModel.InitialiseDataAsync();
        }
    }
}
