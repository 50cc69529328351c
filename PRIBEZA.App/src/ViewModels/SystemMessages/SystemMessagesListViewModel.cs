/*
 * Builds the list of system-message cards shown to the user from the remote configuration's
 * current system messages, and records which of them the user has dismissed. InitialiseDataAsync
 * calls GetMessages, which fetches remote configuration and turns each recognised message into a
 * card. It then publishes the cards through Messages, hides the progress overlay, and either shows
 * the update-required message or reports whether any cards exist. Dismiss walks the same
 * SystemMessages collection, writes a "seen" version into Settings for each kind it handles, and
 * pops the page.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.SystemMessages
{
    using Settings = PRIBEZA.App.Configuration.Settings;

    public class SystemMessagesListViewModel : BaseViewModel<SystemMessagesListViewModel>
    {
        /// <summary>
        /// Starts as an empty list, so Messages is not null before the first load.
        /// </summary>
        private List<SystemMessagesListItemViewModel> _messages = new List<SystemMessagesListItemViewModel>();

        /// <summary>
        /// A new Command is created every time the property is read.
        /// </summary>
        public ICommand DismissCommand => new Command(async () => await Dismiss());

        public List<SystemMessagesListItemViewModel> Messages
        {
            get { return _messages; }
            set
            {
                // The check compares references, so assigning the same list instance raises no
                // notification. Changes made inside the list are never reported.
                if (_messages != value)
                {
                    _messages = value;
                    TriggerPropertyChanged(nameof(Messages));
                }
            }
        }

        public SystemMessagesListViewModel(Func<AnalyticsContext> analyticsContext)
            : base(analyticsContext)
        {
        }

        public async override Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            // A load that is already marked busy makes this call return false without loading
            // anything.
            if (IsBusy) return false;
            try
            {
                // IsBusy is set through a queued main-thread call, so it changes after this point
                // rather than immediately.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = true;
                });

                using (new PerfTimerLogger())
                {
                    // The remote fetch inside GetMessages finishes before AppUpdateRequired is
                    // read below.
                    Messages = await GetMessages();

                    await Dialog.HideProgressOverlay();

                    if (RemoteConfigurationManager.AppUpdateRequired)
                    {
                        await SystemMessageManager.DisplayUpdateRequired();
                        // The result is false here even when cards were built, so callers treat a
                        // required update like an empty list.
                        return false;
                    }

                    // True means there is at least one card to show.
                    return Messages.Any();
                }
            }
            catch (Exception ex)
            {
                await Dialog.HideProgressOverlay();
                // The caller's options are passed on to the error display unchanged.
                await ErrorMessageManager.DisplayErrorMessage(ex, options);
                return false;
            }
            finally
            {
                // This runs on every exit, including the early returns above.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Each message in SystemMessages yields at most one card, in the order the collection
        /// gives. Kinds not tested below add nothing, and a kind that appears twice adds two cards.
        /// Only the update card gets an Action and a Command.
        /// </summary>
        private async Task<List<SystemMessagesListItemViewModel>> GetMessages()
        {
            var messages = new List<SystemMessagesListItemViewModel>();

            // The fetch result is not checked. The loop uses whatever SystemMessages holds
            // afterwards.
            await RemoteConfigurationManager.Fetch(RemoteConfigurationFetchType.Default);

            // The U+2060 word-joiner characters around the slash stop the text from line-breaking
            // there when the string is shown inside the descriptions below.
            var website = $"taxoffice.example\u2060/\u2060app";

            foreach (var message in RemoteConfigurationManager.SystemMessages)
            {
                if (message == SystemMessage.AppUpdateAvailable)
                {
                    messages.Add(new SystemMessagesListItemViewModel
                    {
                        Title = "Update available",
                        Description = "Download the latest version of the PRIBEZA app to access up-to-date information and features.",
                        Action = "Update now",
                        Command = new Command(async () =>
                        {
                            // The analytics event is sent before the store is opened, so it is
                            // recorded even if opening the store fails.
                            AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Update app");
                            await AppNavigation.OpenAppStore();
                        })
                    });
                }

                // This card has no action, and Dismiss records nothing for this kind.
                if (message == SystemMessage.AuthenticationUnavailable)
                {
                    messages.Add(new SystemMessagesListItemViewModel()
                    {
                        Title = "Login unavailable",
                        Description = "Login is currently unavailable.",
                    });
                }

                if (message == SystemMessage.PlatformAndAuthenticationSupportHasEnded)
                {
                    messages.Add(new SystemMessagesListItemViewModel()
                    {
                        Title = "App and login not supported",
                        Description = "The operating system version on your device is not supported by the PRIBEZA app. Please update your operating system and download the latest version of the PRIBEZA app.",
                    });
                }

                if (message == SystemMessage.PlatformSupportHasEnded)
                {
                    messages.Add(new SystemMessagesListItemViewModel()
                    {
                        Title = "Support has ended",
                        Description = $"Check your device settings and update to the latest operating system version. If you can't update your device, visit {website} for information about supported phones and tablets.",
                    });
                }

                // The title is built from the configured end-of-support date, formatted as a date
                // only.
                if (message == SystemMessage.PlatformSupportIsEnding)
                {
                    messages.Add(new SystemMessagesListItemViewModel()
                    {
                        Title = $"Support is ending on {RemoteConfigurationManager.EndOfPlatformSupportDate.ToFormattedDateTime(DateTimeFormat.Date)}",
                        Description = $"Check your device settings and update to the latest operating system version. If you can't update your device, visit {website} for information about supported phones and tablets.",
                    });
                }
            }

            return messages;
        }

        /// <summary>
        /// Each message kind except AuthenticationUnavailable stores the version at which it was
        /// dismissed. The update kind stores the remote latest app version, and the platform kinds
        /// store DeviceInfo.Version. Any exception is logged and false is returned. Settings
        /// written before the failure stay written.
        /// </summary>
        public async Task<bool> Dismiss()
        {
            try
            {
                foreach (var message in RemoteConfigurationManager.SystemMessages)
                {
                    if (message == SystemMessage.AppUpdateAvailable)
                    {
                        Settings.LastOptionalUpdateVersionSeen = RemoteConfigurationManager.LatestAppVersion;
                    }

                    if (message == SystemMessage.PlatformAndAuthenticationSupportHasEnded)
                    {
                        Settings.LastSupportAndLoginHaveEndedVersionSeen = DeviceInfo.Version;
                    }

                    if (message == SystemMessage.PlatformSupportHasEnded)
                    {
                        Settings.LastSupportHasEndedVersionSeen = DeviceInfo.Version;
                    }

                    if (message == SystemMessage.PlatformSupportIsEnding)
                    {
                        Settings.LastSupportIsEndingVersionSeen = DeviceInfo.Version;
                    }
                }

                // The page is popped only after every setting for the current messages has been
                // written.
                await AppNavigation.PopCurrentPage();

                return true;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return false;
            }
        }
    }
}
