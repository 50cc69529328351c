/*
 * Drives the modal guide screen for connecting cloud backup. Each override asks CloudBackupService
 * whether the provider is connected, then removes the CloudStatusChangedToken subscription before
 * it closes the modal. Done asks the user to confirm before leaving while unconnected. A status
 * change closes the guide by itself once the provider is connected. Do it later closes the guide
 * whatever the connection state. Any exception is logged and swallowed, so the modal stays open.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.BackupShare.Cloud;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud
{
    public class CloudGuideViewModel : BaseCloudGuideViewModel<CloudGuideViewModel>
    {
        #region testable

        public CloudGuideViewModel(Func<AnalyticsContext> analyticsContex) : base(analyticsContex)
        {
        }

        protected override async Task HandleDone()
        {
            try
            {
                // user clicked done

                // check up on the state of the cloud connection
                var isConnected = await CloudBackupService.IsConnected();
                // When connected, other listeners are told the status changed. Here the message
                // goes out before this guide stops listening, the reverse of the order in
                // HandleDoItLater.
                if (isConnected)
                {
                    ServiceUtilities.Messenger.Publish(new CloudStatusChangedMessage(this));

                    // kill the messenger
                    ServiceUtilities.Messenger.Unsubscribe<CloudStatusChangedMessage>(CloudStatusChangedToken);

                    // close the modal
                    await AppNavigation.PopModal();
                }
                else
                {
                    // confirm they mean it?
                    var result = await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0052.GetMessage());
                    // A false answer keeps the guide open and its subscription live, so a later
                    // status change can still close it.
                    if (result)
                    {
                        // kill the messenger
                        ServiceUtilities.Messenger.Unsubscribe<CloudStatusChangedMessage>(CloudStatusChangedToken);

                        // close the modal
                        await AppNavigation.PopModal();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Only a connected state leads to any action. Otherwise nothing changes and the guide
        /// waits for the next message.
        /// </summary>
        protected override async Task HandleCloudStatusChanged(CloudStatusChangedMessage message)
        {
            try
            {
                // on the main thread
                var isConnected = await CloudBackupService.IsConnected();
                // The pop is queued onto the UI thread rather than awaited. This method returns
                // first, so an error inside the pop is not caught by the try block here.
                if (isConnected)
                {
                    // kill the messenger
                    ServiceUtilities.Messenger.Unsubscribe<CloudStatusChangedMessage>(CloudStatusChangedToken);

                    // REF: https://forums.xamarin.com/discussion/4582/how-to-show-the-loading-toast-in-ios-for-some-time
                    // kill the modal
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // close the modal
                        await AppNavigation.PopModal();
                    });
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Unsubscribes before checking the connection and then closes the modal in either case.
        /// The status message is published only when the check reports connected.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected override async Task HandleDoItLater()
        {
            try
            {
                // user clicked done

                // kill the messenger
                ServiceUtilities.Messenger.Unsubscribe<CloudStatusChangedMessage>(CloudStatusChangedToken);

                // check up on the state of the cloud connection
                var isConnected = await CloudBackupService.IsConnected();
                if (isConnected)
                {
                    ServiceUtilities.Messenger.Publish(new CloudStatusChangedMessage(this));
                }

                // close the modal
                await AppNavigation.PopModal();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion testable
    }
}
