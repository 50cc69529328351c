using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.BackupShare.Cloud
{
    /// <summary>
    /// The guide to connecting the cloud drive, shown as a modal from the backup screen.
    /// </summary>
    public class CloudGuideView : BaseContentPage<CloudGuideViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Cloud Guide";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public CloudGuideView()
        {
            Title = "Connect cloud drive";
            BindingContext = ViewModel = new CloudGuideViewModel(AnalyticsContext);
            Content = DeductionViews.FormContent(
                new Label { Text = $"Connect {ViewModel.ProviderName} to keep a copy of your records and photos there." },
                DeductionViews.CommandButton("Connect", nameof(CloudGuideViewModel.ConnectCommand)),
                DeductionViews.CommandButton("Done", nameof(CloudGuideViewModel.DoneCommand)),
                DeductionViews.CommandButton("Do it later", nameof(CloudGuideViewModel.DoItLaterCommand)));
        }
    }
}
