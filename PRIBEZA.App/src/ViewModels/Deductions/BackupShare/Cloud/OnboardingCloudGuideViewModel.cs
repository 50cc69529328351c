using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.OnBoarding;
using PRIBEZA.App.Views.Deductions;
using PRIBEZA.App.Views.Deductions.BackupShare.Cloud;
using PRIBEZA.App.Views.Deductions.Personalisation;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud
{
    /// <summary>
    /// Onboarding variant: instead of popping a modal, each exit pushes the next onboarding page,
    /// chosen by connection state and profile.
    /// </summary>
    public class OnboardingCloudGuideViewModel : BaseCloudGuideViewModel<OnboardingCloudGuideViewModel>
    {
        #region testable

        public OnboardingCloudGuideViewModel(Func<AnalyticsContext> analyticsContex) : base(analyticsContex)
        {
        }

        protected override async Task HandleDone()
        {
            try
            {
                // user clicked done

                // check up on the state of the cloud connection
                var isConnected = await CloudBackupService.IsConnected();
                // Connected users go straight to the connected page without confirmation or
                // publishing a status message.
                if (isConnected)
                {
                    // kill the messenger
                    ServiceUtilities.Messenger.Unsubscribe<CloudStatusChangedMessage>(CloudStatusChangedToken);

                    // onboarding go the setup view
                    await AppNavigation.PushPage(new CloudConnectedView());
                }
                else
                {
                    // confirm they mean it?
                    var result = await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0052.GetMessage());
                    // Declining the confirmation keeps the user on the guide and subscribed.
                    if (result)
                    {
                        // kill the messenger
                        ServiceUtilities.Messenger.Unsubscribe<CloudStatusChangedMessage>(CloudStatusChangedToken);

                        // onboarding ends: Personalisation or My Deductions in place of the guide
                        await OnboardingHostViewModel.End();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Same trigger as the modal guide, but pushes the connected page rather than closing
        /// anything.
        /// </summary>
        protected override async Task HandleCloudStatusChanged(CloudStatusChangedMessage message)
        {
            try
            {
                // on the main thread
                var isConnected = await CloudBackupService.IsConnected();
                // Only a connected status acts; otherwise the guide stays and waits.
                if (isConnected)
                {
                    // kill the messenger
                    ServiceUtilities.Messenger.Unsubscribe<CloudStatusChangedMessage>(CloudStatusChangedToken);

                    // REF: https://forums.xamarin.com/discussion/4582/how-to-show-the-loading-toast-in-ios-for-some-time
                    // kill the connect view
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // onboarding go the setup view
                        await AppNavigation.PushPage(new CloudConnectedView());
                    });
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        [ExcludeFromCodeCoverage]
        protected override async Task HandleDoItLater()
        {
            // Unlike Done, this path asks no confirmation and always moves on, to the connected or
            // not-connected page depending on the check.
            try
            {
                // user clicked done

                // kill the messenger
                ServiceUtilities.Messenger.Unsubscribe<CloudStatusChangedMessage>(CloudStatusChangedToken);
                
                // check up on the state of the cloud connection
                var isConnected = await CloudBackupService.IsConnected();
                if (isConnected)
                {
                    // back to connected view
                    await AppNavigation.PushPage(new CloudConnectedView());
                }
                else
                {
                    // back to not connected view
                    await AppNavigation.PushPage(new CloudNotConnectedView());
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion testable
    }
}
