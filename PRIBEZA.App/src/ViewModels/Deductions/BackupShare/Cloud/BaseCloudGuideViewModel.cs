using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions.Cloud;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.BackupShare.Cloud;
using TinyMessenger;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud
{
    /// <summary>
    /// The guide to connecting the cloud drive: connecting publishes a cloud status change, which
    /// the guide handles while it is subscribed; done and do it later are left to the variants.
    /// </summary>
    public abstract class BaseCloudGuideViewModel<T> : BaseViewModel<T>
    {
        protected BaseCloudGuideViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            CloudStatusChangedToken = ServiceUtilities.Messenger.Subscribe<CloudStatusChangedMessage>(async message => await HandleCloudStatusChanged(message));
        }

        /// <summary>
        /// The subscription to cloud status changes, ended when the guide is left.
        /// </summary>
        protected TinyMessageSubscriptionToken CloudStatusChangedToken { get; }

        protected ICloudBackupService CloudBackupService => ServiceUtilities.CloudBackupService;

        /// <summary>
        /// The name of the cloud drive.
        /// </summary>
        public string ProviderName => CloudBackupService.ProviderName;

        public ICommand ConnectCommand => new Command(async () => await Connect());

        public ICommand DoneCommand => new Command(async () => await HandleDone());

        public ICommand DoItLaterCommand => new Command(async () => await HandleDoItLater());

        protected abstract Task HandleDone();

        protected abstract Task HandleDoItLater();

        protected abstract Task HandleCloudStatusChanged(CloudStatusChangedMessage message);

        /// <summary>
        /// Connects the cloud drive; a drive the device restricts shows the restricted screen.
        /// </summary>
        private async Task Connect()
        {
            try
            {
                if (await CloudBackupService.IsRestricted())
                {
                    await AppNavigation.PushPage(new CloudRestrictedView());
                    return;
                }

                var response = await CloudBackupService.Connect();
                if (response?.ResponseType == ResponseType.Success)
                {
                    ServiceUtilities.Messenger.Publish(new CloudStatusChangedMessage(this));
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}
