/*
 * Shared base for the two cloud drive connection pages. Each subclass supplies only a view model
 * factory and its analytics screen name. The base builds a bound description and one command
 * button whose text and command come from the view model.
 */
using System;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.BackupShare.Cloud
{
    /// <summary>
    /// The onboarding's word on the cloud drive, and the button that goes on.
    /// </summary>
    public abstract class CloudConnectionView<TViewModel> : BaseContentPage<TViewModel>
        where TViewModel : BaseCloudConnectionViewModel<TViewModel>
    {
        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        /// <summary>
        /// A factory is needed because a subclass's base(...) call cannot reach the instance member
        /// AnalyticsContext. The lambda instead receives it here, after the page exists.
        /// </summary>
        protected CloudConnectionView(Func<Func<Models.AnalyticsContext>, TViewModel> createViewModel)
        {
            BindingContext = ViewModel = createViewModel(AnalyticsContext);
            // Title and CommandText are read once at construction. Only the description text and
            // the command itself are bound.
            Title = ViewModel.ConnectionTitleText;
            Content = DeductionViews.FormContent(
                DeductionViews.BoundLabel(nameof(ViewModel.ManageBackupDriveDescription)),
                DeductionViews.CommandButton(ViewModel.CommandText, nameof(ViewModel.Command)));
        }
    }

    /// <summary>
    /// Differs from CloudNotConnectedView only in its view model type and screen name.
    /// </summary>
    public class CloudConnectedView : CloudConnectionView<CloudConnectedViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Cloud Connected";

        public CloudConnectedView() : base(context => new CloudConnectedViewModel(context))
        {
        }
    }

    public class CloudNotConnectedView : CloudConnectionView<CloudNotConnectedViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Cloud Not Connected";

        public CloudNotConnectedView() : base(context => new CloudNotConnectedViewModel(context))
        {
        }
    }
}
