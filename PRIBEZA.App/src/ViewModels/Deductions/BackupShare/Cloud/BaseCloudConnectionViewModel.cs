using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.OnBoarding;
using PRIBEZA.App.Views.Deductions.BackupShare.Cloud;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud
{
    /// <summary>
    /// The onboarding's word on the cloud drive once its guide is left; the texts tell of a
    /// connected drive. The command goes on to the profile when it is not set yet, else to
    /// myDeductions' home.
    /// </summary>
    public abstract class BaseCloudConnectionViewModel<T> : BaseViewModel<T>
    {
        protected BaseCloudConnectionViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        protected ICloudBackupService CloudBackupService => ServiceUtilities.CloudBackupService;

        public virtual string CloudImageSource => ResourceUtilities.GetResourceValue<string>("DeductionsUploadToCloudImage");

        public virtual string ConnectionTitleText => $"Your {CloudBackupService.ProviderName} is connected";

        public virtual string ManageBackupDriveDescription => $"You can back up your records to your {CloudBackupService.ProviderName} by tapping Back up on the myDeductions home screen.";

        public virtual string CommandText => AppText.Continue;

        public ICommand Command => new Command(async () => await Continue());

        /// <summary>
        /// The guide and this page close behind the next page.
        /// </summary>
        private static async Task Continue()
        {
            AppNavigation.PopTargetPage(typeof(OnboardingCloudGuideView));
            await OnboardingHostViewModel.End();
        }
    }

    /// <summary>
    /// Shown when the cloud drive was connected from the onboarding's guide.
    /// </summary>
    public class CloudConnectedViewModel : BaseCloudConnectionViewModel<CloudConnectedViewModel>
    {
        public CloudConnectedViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }
    }
}
