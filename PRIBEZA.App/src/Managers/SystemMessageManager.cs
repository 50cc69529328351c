using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.SystemMessages;

namespace PRIBEZA.App.Managers
{
    /// <summary>
    /// Shows the system messages from the remote configuration, one screen each. An optional
    /// update and the support notices are shown once per app or operating system version; a
    /// required update blocks the app.
    /// </summary>
    public static class SystemMessageManager
    {
        /// <summary>
        /// Shows the message at the index among those still to be shown. Dismissing it shows the
        /// next one, and dismissing the last runs the completed action. Returns the message shown,
        /// or null when there is none at the index. A required update is shown without a way on.
        /// </summary>
        public static async Task<SystemMessage?> DisplaySystemMessage(int index, Action completed)
        {
            var messages = GetMessagesToDisplay();

            if (index >= messages.Count)
            {
                return null;
            }

            var message = messages[index];

            if (message == SystemMessage.AppUpdateRequired)
            {
                await DisplayUpdateRequired();
            }
            else
            {
                await ServiceUtilities.Navigation.NavigateToPage(new SystemMessageView(message, () => OnDismissed(index, message, completed)));
            }

            return message;
        }

        /// <summary>
        /// Shows the update required screen over the current page.
        /// </summary>
        public static async Task DisplayUpdateRequired()
        {
            await ServiceUtilities.Navigation.NavigateToModalPage(new SystemMessageView(SystemMessage.AppUpdateRequired, null));
        }

        /// <summary>
        /// Records the message as seen, then shows the next one or, after the last, runs the
        /// completed action. A message that stays due after being seen is stepped over.
        /// </summary>
        private static async void OnDismissed(int index, SystemMessage message, Action completed)
        {
            try
            {
                MarkAsSeen(message);

                var nextIndex = GetMessagesToDisplay().Contains(message) ? index + 1 : index;

                if (await DisplaySystemMessage(nextIndex, completed) == null)
                {
                    completed?.Invoke();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// The current messages less those already seen for this app or operating system version.
        /// </summary>
        private static List<SystemMessage> GetMessagesToDisplay()
        {
            var platformVersion = ServiceUtilities.DeviceInfo.Version;

            return RemoteConfigurationManager.SystemMessages.Where(message =>
            {
                switch (message)
                {
                    case SystemMessage.AppUpdateAvailable:
                        return Settings.LastOptionalUpdateVersionSeen != RemoteConfigurationManager.LatestAppVersion;
                    case SystemMessage.PlatformAndAuthenticationSupportHasEnded:
                        return Settings.LastSupportAndLoginHaveEndedVersionSeen != platformVersion;
                    case SystemMessage.PlatformSupportHasEnded:
                        return Settings.LastSupportHasEndedVersionSeen != platformVersion;
                    case SystemMessage.PlatformSupportIsEnding:
                        return Settings.LastSupportIsEndingVersionSeen != platformVersion;
                    default:
                        return true;
                }
            }).ToList();
        }

        private static void MarkAsSeen(SystemMessage message)
        {
            switch (message)
            {
                case SystemMessage.AppUpdateAvailable:
                    Settings.LastOptionalUpdateVersionSeen = RemoteConfigurationManager.LatestAppVersion;
                    break;
                case SystemMessage.PlatformAndAuthenticationSupportHasEnded:
                    Settings.LastSupportAndLoginHaveEndedVersionSeen = ServiceUtilities.DeviceInfo.Version;
                    break;
                case SystemMessage.PlatformSupportHasEnded:
                    Settings.LastSupportHasEndedVersionSeen = ServiceUtilities.DeviceInfo.Version;
                    break;
                case SystemMessage.PlatformSupportIsEnding:
                    Settings.LastSupportIsEndingVersionSeen = ServiceUtilities.DeviceInfo.Version;
                    break;
            }
        }
    }
}
