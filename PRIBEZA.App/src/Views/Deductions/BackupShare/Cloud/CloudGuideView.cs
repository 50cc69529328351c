/*
 * Guide to connecting the cloud drive. A generic base builds a fixed text and three command
 * buttons, Connect, Done and Do it later, bound to the view model. Two subclasses choose the view
 * model and analytics screen name: one for the modal opened from backup, one for onboarding. The
 * factory constructor lets the view model be built from the page's AnalyticsContext.
 */
using System;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.BackupShare.Cloud
{
    /// <summary>
    /// The guide to connecting the cloud drive.
    /// </summary>
    public abstract class CloudGuideView<TViewModel> : BaseContentPage<TViewModel>
        where TViewModel : BaseCloudGuideViewModel<TViewModel>
    {
        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        /// <summary>
        /// Takes a factory because a subclass's base(...) call cannot reach AnalyticsContext. The
        /// base calls the factory with it.
        /// </summary>
        protected CloudGuideView(Func<Func<Models.AnalyticsContext>, TViewModel> createViewModel)
        {
            // Every guide page uses the same fixed title, whichever view model is chosen.
            Title = "Connect cloud drive";
            BindingContext = ViewModel = createViewModel(AnalyticsContext);
            // ProviderName is placed into the text once. The three buttons bind by command name,
            // so each subclass's view model must expose ConnectCommand, DoneCommand and
            // DoItLaterCommand, which the base constraint guarantees.
            Content = DeductionViews.FormContent(
                new Label { Text = $"Connect {ViewModel.ProviderName} to keep a copy of your records and photos there." },
                DeductionViews.CommandButton("Connect", nameof(ViewModel.ConnectCommand)),
                DeductionViews.CommandButton("Done", nameof(ViewModel.DoneCommand)),
                DeductionViews.CommandButton("Do it later", nameof(ViewModel.DoItLaterCommand)));
        }
    }

    /// <summary>
    /// The guide shown as a modal from the backup screen.
    /// </summary>
    public class CloudGuideView : CloudGuideView<CloudGuideViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Cloud Guide";

        public CloudGuideView() : base(context => new CloudGuideViewModel(context))
        {
        }
    }

    /// <summary>
    /// The guide shown from the onboarding's cloud backup page.
    /// </summary>
    public class OnboardingCloudGuideView : CloudGuideView<OnboardingCloudGuideViewModel>
    {
        /// <summary>
        /// Only the view model and screen name differ from CloudGuideView.
        /// </summary>
        public override string AnalyticsScreenName => "myDeductions Onboarding Cloud Guide";

        public OnboardingCloudGuideView() : base(context => new OnboardingCloudGuideViewModel(context))
        {
        }
    }
}
