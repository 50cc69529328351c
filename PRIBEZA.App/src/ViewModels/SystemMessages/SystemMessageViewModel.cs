/*
 * Turns one SystemMessage value into the heading, body text, button label, button action and skip
 * flag for a full-screen notice. The constructor sets all of these once, and since their setters
 * are private and raise no change notices, they stay fixed for the life of the view model. The
 * button runs one of two actions. UpdateCommand sends an analytics event and opens the app store.
 * DismissCommand hands control back to the caller through the action passed into the constructor.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.SystemMessages
{
    /// <summary>
    /// Full-screen view of a single system message; only an optional update can be skipped, the
    /// rest need the button.
    /// </summary>
    public class SystemMessageViewModel : BaseViewModel<SystemMessageViewModel>
    {
        /// <summary>
        /// The caller's callback. It is the only route by which a dismissal leaves this view model.
        /// </summary>
        private readonly Action _dismissAction;
        /// <summary>
        /// This is the title-case form of the heading; for example, "Update Required" against the
        /// Heading "Update required".
        /// </summary>
        public string Description { get; private set; }
        public string Heading { get; private set; }
        public string MessageText { get; private set; }
        public string ButtonText { get; private set; }
        public ICommand ButtonCommand { get; private set; }
        /// <summary>
        /// CanSkip defaults to false, which is also the value kept when the constructor fails
        /// before reaching its branch.
        /// </summary>
        public bool CanSkip { get; private set; }

        public SystemMessageViewModel(Func<AnalyticsContext> analyticsContext, SystemMessage message, Action dismissAction)
            : base(analyticsContext)
        {
            try
            {
                // The callback is stored before any branch runs, so DismissCommand still works
                // even if building the text throws later.
                _dismissAction = dismissAction;

                // The address is written into the two platform support messages only.
                var website = $"taxoffice.example\u2060/\u2060app";

                // The kinds are tested in turn, and each branch sets all six display properties.
                // Any kind not listed, such as a new enum value, throws
                // ArgumentOutOfRangeException and goes to the catch below.
                if (message == SystemMessage.AppUpdateAvailable)
                {
                    Description = "Update Available";
                    Heading = "Update available";
                    MessageText = "Download the latest version of the PRIBEZA app to access up-to-date information and features.";
                    ButtonText = "Update now";
                    // UpdateCommand builds a new command on each read. Reading it once here means
                    // ButtonCommand keeps a single instance.
                    ButtonCommand = UpdateCommand;
                    CanSkip = true;
                }
                else if (message == SystemMessage.AppUpdateRequired)
                {
                    Description = "Update Required";
                    Heading = "Update required";
                    MessageText = "This version of the app is no longer supported. Download the latest version of the PRIBEZA app to access up-to-date information and features.";
                    ButtonText = "Update now";
                    ButtonCommand = UpdateCommand;
                    CanSkip = false;
                }
                else if (message == SystemMessage.AuthenticationUnavailable)
                {
                    Description = "Login Unavailable";
                    Heading = "Login unavailable";
                    MessageText = "Login is currently unavailable.";
                    ButtonText = "Continue";
                    // The four notices from here on close through the caller's action rather than
                    // the store.
                    ButtonCommand = DismissCommand;
                    CanSkip = false;
                }
                else if (message == SystemMessage.PlatformAndAuthenticationSupportHasEnded)
                {
                    Description = "App and Login Not Supported";
                    Heading = "App and login not supported";
                    MessageText = $"The operating system version on your device is not supported by the PRIBEZA app. Please update your operating system and download the latest version of the PRIBEZA app.";
                    ButtonText = "Continue";
                    ButtonCommand = DismissCommand;
                    CanSkip = false;
                }
                else if (message == SystemMessage.PlatformSupportHasEnded)
                {
                    Description = "Support Has Ended";
                    Heading = "Support has ended";
                    MessageText = $"Check your device settings and update to the latest operating system version. If you can't update your device, visit {website} for information about supported phones and tablets.";
                    ButtonText = "Continue";
                    ButtonCommand = DismissCommand;
                    CanSkip = false;
                }
                else if (message == SystemMessage.PlatformSupportIsEnding)
                {
                    Description = "Support Is Ending";
                    // The end-of-support date is read from remote configuration at construction
                    // time. If formatting it throws, Description is already set but Heading and
                    // the later properties stay null.
                    Heading = $"Support is ending on {RemoteConfigurationManager.EndOfPlatformSupportDate.ToFormattedDateTime(DateTimeFormat.Date)}";
                    MessageText = $"Check your device settings and update to the latest operating system version. If you can’t update your device, visit {website} for information about supported phones and tablets.";
                    ButtonText = "Continue";
                    ButtonCommand = DismissCommand;
                    CanSkip = false;
                }
                else
                    throw new ArgumentOutOfRangeException(nameof(message));
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the object is still built. For an unknown
                // kind every text property and ButtonCommand stay null, and CanSkip stays false.
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// A new command is built on each read; it runs the dismiss action supplied by the caller,
        /// and a null action does nothing.
        /// </summary>
        public ICommand DismissCommand => new Command(async () =>
        {
            try
            {
                _dismissAction?.Invoke();
            }
            catch (Exception ex)
            {
                // Exceptions thrown by the caller's action are logged here rather than rethrown
                // into the command.
                Logging.LogError(ex);
            }
        });

        /// <summary>
        /// Logs the navigation before opening the store, and any failure is only logged so the page
        /// stays up.
        /// </summary>
        public ICommand UpdateCommand => new Command(async () =>
        {
            try
            {
                AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Update app");
                // The store call is awaited inside the try, so a failure while opening it is
                // caught below as well.
                await AppNavigation.OpenAppStore();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        });
    }
}
