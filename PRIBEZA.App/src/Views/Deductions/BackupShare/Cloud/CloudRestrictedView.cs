/*
 * Page shown when the cloud drive is restricted. The title and button text are read once from
 * CloudRestrictedViewModel, while the description and command are bound.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.BackupShare.Cloud
{
    /// <summary>
    /// Shown when the device restricts the app from the cloud drive.
    /// </summary>
    public class CloudRestrictedView : BaseContentPage<CloudRestrictedViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Cloud Restricted";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public CloudRestrictedView()
        {
            BindingContext = ViewModel = new CloudRestrictedViewModel(AnalyticsContext);
            // TitleText and ContinueText are read at construction, so later changes to them are
            // not shown.
            Title = ViewModel.TitleText;
            // Puts the description over the single continue button in a scrolling body.
            Content = DeductionViews.FormContent(
                DeductionViews.BoundLabel(nameof(CloudRestrictedViewModel.DescriptionText)),
                DeductionViews.CommandButton(ViewModel.ContinueText, nameof(CloudRestrictedViewModel.ContinueCommand)));
        }
    }
}
