/*
 * Page shown after a cloud upload, built entirely in code. A fixed sentence names the backup's
 * record. A section lists the other backups as checkboxes with a Delete button, and a Continue
 * button sits below. The deletion section, its item list and the buttons are bound to
 * BackupSuccessViewModel. The page forwards IDataInitialisation and back navigation to that view
 * model.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions.Cloud;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.BackupShare;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.BackupShare
{
    /// <summary>
    /// Shown after a cloud backup: the user's other cloud backups, to tick the ones to delete.
    /// </summary>
    public class BackupSuccessView : BaseContentPage<BackupSuccessViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Backup Success";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public BackupSuccessView(CloudUploadResponseModel cloudUploadResponse, Action dataChangedCompletionHandler)
        {
            // The title is fixed text; unlike the other labels it is not bound.
            Title = "Backup complete";
            BindingContext = ViewModel = new BackupSuccessViewModel(AnalyticsContext, cloudUploadResponse, dataChangedCompletionHandler);

            // The whole deletion section, including its Delete button, is shown or hidden through
            // IsBackupDeletionShown.
            var backups = new StackLayout();
            backups.SetBinding(IsVisibleProperty, nameof(BackupSuccessViewModel.IsBackupDeletionShown));
            backups.Children.Add(new Label { Text = "Your other backups. Tick the ones to delete.", FontAttributes = FontAttributes.Bold });
            var list = new StackLayout();
            // The template runs once for each item in ListItems. BindableLayout creates a child
            // view per item with no virtualisation, so every backup row exists at once.
            BindableLayout.SetItemTemplate(list, new DataTemplate(() =>
            {
                var check = new CheckBox();
                // CheckBox.IsChecked binds two-way by default, so ticking a row writes straight
                // back to that item's Checked. nameof supplies only the string "Checked", so the
                // type argument does not limit what the item may be.
                check.SetBinding(CheckBox.IsCheckedProperty, nameof(ChecklistItem<CloudBackupModel>.Checked));
                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        check,
                        new StackLayout { Children = { DeductionViews.BoundLabel(nameof(ChecklistItem<CloudBackupModel>.Title)), DeductionViews.BoundLabel(nameof(ChecklistItem<CloudBackupModel>.Description)) } }
                    }
                };
            }));
            list.SetBinding(BindableLayout.ItemsSourceProperty, nameof(BackupSuccessViewModel.ListItems));
            backups.Children.Add(list);
            // Delete sits inside the section, so it is hidden whenever the section is.
            backups.Children.Add(DeductionViews.CommandButton("Delete", nameof(BackupSuccessViewModel.DeleteCommand)));

            // RecordName is read once here rather than bound. A null Backup gives an empty name
            // inside the sentence.
            Content = DeductionViews.FormContent(
                new Label { Text = $"Your records are backed up to {cloudUploadResponse.Backup?.RecordName}." },
                backups,
                DeductionViews.CommandButton("Continue", nameof(BackupSuccessViewModel.ContinueCommand)));
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);

        /// <summary>
        /// Back navigation is left entirely to the view model.
        /// </summary>
        public override async Task OnBack() => await ViewModel.HandleBackNavigation();
    }
}
