/*
 * Builds the screen model for a biometric-login failure: text, image, up to two buttons, an
 * optional toolbar item and numbered setup steps, all exposed as bindable properties. The
 * constructor stores the caller's source, user identity and TaskCompletionSource, then passes the
 * error to MapError. Each Display method fills in one error layout by assigning properties, and
 * each assignment raises PropertyChanged so the bound view refreshes. The button commands close
 * the modal and report false through the shared completion source, open the browser, dialer or
 * settings, or push an external login view that receives the same completion source. The
 * GetErrorCode overloads turn an exception into a short code string.
 */
using PRIBEZA.App.Auth.Exceptions;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Contracts;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Models;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.Views;
using FFImageLoading.Svg.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.ViewModels
{
    internal partial class BiometricAuthenticationErrorViewModel<T> : BaseViewModel
    {
        /// <summary>
        /// Not read by this class except to forward to ExternalAuthenticationView in LoginCommand
        /// and RefreshCommand.
        /// </summary>
        private readonly string _source;
        private readonly string _userIdentity;
        /// <summary>
        /// Shared with the code that opened this screen. CancelCommand completes it with false, and
        /// the login commands pass it on so the next view can complete it instead.
        /// </summary>
        private readonly TaskCompletionSource<bool> _taskCompletionSource;
        private ImageSource _image;
        private string _title;
        private string _description1;
        private string _description2;
        private string _errorCode;
        private FormattedString _instruction1;
        private FormattedString _instruction2;
        private FormattedString _instruction3;
        private FormattedString _instruction4;
        private string _primaryButtonText;
        private string _primaryButtonBottomText;
        private string _primaryButtonHelpText;
        private ICommand _primaryButtonCommand;
        private string _secondaryButtonText;
        private string _secondaryButtonBottomText;
        private string _secondaryButtonHelpText;
        private ICommand _secondaryButtonCommand;

        /// <summary>
        /// A plain auto-property with no change notification. Every Display method except
        /// DisplayError overwrites it, and DisplayError is reached only through callers that set it
        /// first. It therefore stays "Other" only if no Display method runs.
        /// </summary>
        public string ErrorDescription { get; set; } = "Other";

        /// <summary>
        /// Exceptions are caught and logged, so construction always succeeds. If MapError throws
        /// partway, the instance keeps whatever properties had been assigned up to that point.
        /// </summary>
        internal BiometricAuthenticationErrorViewModel(T error, string source, string userIdentity, TaskCompletionSource<bool> taskCompletionSource)
        {
            try
            {
                _source = source;
                _userIdentity = userIdentity;
                _taskCompletionSource = taskCompletionSource;

                // Runs after the fields are assigned, because the commands it may bind read
                // _source, _userIdentity and _taskCompletionSource when they execute.
                MapError(error);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Executes a fresh CancelCommand instance, so the hardware back button behaves like the
        /// Cancel or Dismiss buttons: it pops the modal and completes with false.
        /// </summary>
        internal void HandleBackButton()
        {
            try
            {
                CancelCommand.Execute(null);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Each of the App, Network and Server variants tags ErrorDescription differently and then
        /// shares the generic layout built by DisplayError.
        /// </summary>
        private void DisplayAppError()
        {
            try
            {
                ErrorDescription = "App";

                DisplayError();
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        private void DisplayNetworkError()
        {
            try
            {
                ErrorDescription = "Network";

                DisplayError();
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        private void DisplayServerError()
        {
            try
            {
                ErrorDescription = "Server";

                DisplayError();
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Generic layout. The primary button opens the troubleshooting page and the secondary
        /// button dismisses. ErrorDescription is left untouched so the calling variant's tag
        /// survives.
        /// </summary>
        private void DisplayError()
        {
            try
            {
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg");
                Title = "An error has occurred";
                Description1 = "Try again. If the problem continues, visit our website to troubleshoot.";
                PrimaryButtonText = "Troubleshoot";
                PrimaryButtonBottomText = "Opens via browser";
                PrimaryButtonHelpText = "Opens via browser";
                PrimaryButtonCommand = TroubleshootCommand;
                SecondaryButtonText = "Dismiss";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// The primary button binds RefreshCommand, which differs from LoginCommand only in the
        /// fifth argument passed to ExternalAuthenticationView (true instead of false).
        /// </summary>
        private void DisplayExpiredCredentialError()
        {
            try
            {
                ErrorDescription = "Expired Credential";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometrics.svg");
                Title = "Login required";
                Description1 = "A Digital ID is the most secure way to access PRIBEZA online services via myGov.";
                PrimaryButtonText = "Log into myGov";
                PrimaryButtonCommand = RefreshCommand;
                SecondaryButtonText = "Cancel";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// The primary button binds PhoneUsCommand, which opens the dialer instead of navigating.
        /// </summary>
        private void DisplayIneligibleError()
        {
            try
            {
                ErrorDescription = "Ineligible";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg");
                Title = "Unable to verify your identity";
                Description1 = "We're unable to verify your identity at this time. Phone us on 1300 000 000 and have your personal tax file number handy.";
                PrimaryButtonText = "Phone us";
                PrimaryButtonCommand = PhoneUsCommand;
                SecondaryButtonText = "Cancel";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Sets only a primary button. The secondary button text and command keep their previous
        /// values, which are null on a freshly built instance.
        /// </summary>
        private void DisplayTimeoutError()
        {
            try
            {
                ErrorDescription = "Timeout";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg");
                Title = "Connection timeout";
                Description1 = "Your login attempt has timed out. Try again.";
                PrimaryButtonText = "Dismiss";
                PrimaryButtonCommand = CancelCommand;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Instructions 1 to 4 are built only on iOS. On other platforms they stay null, and only
        /// the title, descriptions and buttons apply.
        /// </summary>
        private void DisplayPasscodeNotSetError()
        {
            try
            {
                ErrorDescription = "No Passcode Set";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg");
                Title = "Set up passcode";
                Description1 = "You need to set up your passcode in Settings first.";
                Description2 = "Alternatively, turn off quick login via Settings in the app to always login using your myGov account linked to the PRIBEZA.";
                PrimaryButtonText = "Login using myGov";
                PrimaryButtonCommand = LoginCommand;
                SecondaryButtonText = "Cancel";
                SecondaryButtonCommand = CancelCommand;

                // The biometric description is read only inside this branch because only the iOS
                // steps use it.
                if (DeviceUtilities.IsIOS)
                {
                    string description = ServiceUtilities.Biometric.Description;

                    Instruction1 = new FormattedString
                    {
                        Spans = { CreateSpan("1. Exit the PRIBEZA app and go to ", FontAttributes.None), CreateSpan("Settings", FontAttributes.Bold), }
                    };

                    // A null or whitespace description falls back to a fixed label. For example, a
                    // description of "Fingerprint" renders the bold span "Fingerprint & Passcode",
                    // and an empty one renders "Biometrics & Passcode".
                    Instruction2 = new FormattedString
                    {
                        Spans = { CreateSpan("2. Select '", FontAttributes.None), CreateSpan(string.Format("{0} & Passcode", !description.IsNullOrWhiteSpace() ? description : "Biometrics"), FontAttributes.Bold), CreateSpan("'", FontAttributes.None), }
                    };

                    Instruction3 = new FormattedString
                    {
                        Spans = { CreateSpan("3. ", FontAttributes.None), CreateSpan("Set up passcode", FontAttributes.Bold), }
                    };

                    Instruction4 = new FormattedString
                    {
                        Spans = { CreateSpan("4. Return to the PRIBEZA app", FontAttributes.None), }
                    };
                }
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Layout with settings and login as the two buttons, and cancel moved into a secondary
        /// toolbar item. This method has no try/catch, so exceptions raised here reach its caller.
        /// </summary>
        private void DisplayPermissionDeniedError()
        {
            ErrorDescription = "Permission Denied";
            Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg");
            Title = "Permission required";
            Description1 = "Go to Settings to allow the PRIBEZA app to use Face ID.";
            Description2 = "Alternatively, turn off quick login via Settings in the app to always login using your myGov account linked to the PRIBEZA.";
            PrimaryButtonText = "Go to Settings";
            PrimaryButtonCommand = SettingsCommand;
            SecondaryButtonText = "Login using myGov";
            SecondaryButtonCommand = LoginCommand;
            // ToolbarItemOrder.Secondary places the item in the overflow menu instead of the main
            // toolbar area.
            ToolbarItem = new CustomToolbarItem { Text = "Cancel", Order = ToolbarItemOrder.Secondary, Priority = 0, Command = CancelCommand };
        }

        /// <summary>
        /// Offers a login through the external account in place of quick login, with cancel as the
        /// alternative.
        /// </summary>
        private void DisplayTemporarilyUnavailableError()
        {
            try
            {
                ErrorDescription = "Temporarily Unavailable";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg");
                Title = "Quick login temporarily unavailable";
                Description1 = "Login using your myGov account linked to the PRIBEZA.";
                PrimaryButtonText = "Login";
                PrimaryButtonCommand = LoginCommand;
                SecondaryButtonText = "Cancel";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Platform-dependent layout. OnPlatform picks one of each pair of button texts and
        /// commands, so the button labels and their actions are chosen together and stay consistent
        /// on each platform.
        /// </summary>
        private void DisplayNotEnrolledError()
        {
            try
            {
                // Read once and reused for the title, the description and the iOS steps. Every use
                // applies the same null-or-whitespace fallback.
                string description = ServiceUtilities.Biometric.Description;

                ErrorDescription = "Unenrolled";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg");
                // Worked example: a description of "Fingerprint" gives "Set up Fingerprint" and
                // "You need to set up Fingerprint in Settings first." A blank description gives
                // "Set up biometrics" and "...set up your device biometrics...".
                Title = string.Format("Set up {0}", !description.IsNullOrWhiteSpace() ? description : "biometrics");
                Description1 = string.Format("You need to set up {0} in Settings first.", !description.IsNullOrWhiteSpace() ? description : "your device biometrics");
                Description2 = "Alternatively, turn off quick login via Settings in the app to always login using your myGov account linked to the PRIBEZA.";
                // Both arguments of each OnPlatform call are evaluated before the choice is made.
                // For the command pairs this means both Command getters run and build new
                // instances.
                PrimaryButtonText = DeviceUtilities.OnPlatform("Login using myGov", "Go to Settings");
                PrimaryButtonCommand = DeviceUtilities.OnPlatform(LoginCommand, EnrolBiometricCommand);
                SecondaryButtonText = DeviceUtilities.OnPlatform("Cancel", "Login using myGov");
                SecondaryButtonCommand = DeviceUtilities.OnPlatform(CancelCommand, LoginCommand);

                // Cancel appears in the toolbar only on Android. In the OnPlatform pairs above,
                // the Cancel command is one of the secondary-button options.
                if (DeviceUtilities.IsAndroid)
                {
                    ToolbarItem = new CustomToolbarItem { Text = "Cancel", Order = ToolbarItemOrder.Secondary, Priority = 0, Command = CancelCommand };
                }

                if (DeviceUtilities.IsIOS)
                {
                    Instruction1 = new FormattedString
                    {
                        Spans = { CreateSpan("1. Exit the PRIBEZA app and go to ", FontAttributes.None), CreateSpan("Settings", FontAttributes.Bold), }
                    };

                    Instruction2 = new FormattedString
                    {
                        Spans = { CreateSpan("2. Select '", FontAttributes.None), CreateSpan(string.Format("{0} & Passcode", !description.IsNullOrWhiteSpace() ? description : "Biometrics"), FontAttributes.Bold), CreateSpan("'", FontAttributes.None), }
                    };

                    Instruction3 = new FormattedString
                    {
                        Spans = { CreateSpan("3. ", FontAttributes.None), CreateSpan(string.Format("Set up {0}", !description.IsNullOrWhiteSpace() ? description : "biometrics"), FontAttributes.Bold), }
                    };

                    Instruction4 = new FormattedString
                    {
                        Spans = { CreateSpan("4. Return to the PRIBEZA app", FontAttributes.None), }
                    };
                }
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Offers login and cancel, with an explanation of the device security update shown in the
        /// two descriptions.
        /// </summary>
        private void DisplayUpdateRequiredError()
        {
            try
            {
                ErrorDescription = "Update Required";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg");
                Title = "Update required";
                Description1 = "Your device needs a security update from the device manufacturer. After the security update is applied, you can use quick login.";
                Description2 = "In the meantime, to avoid seeing this message each time you login, turn off biometric login via Settings in the app.";
                PrimaryButtonText = "Login";
                PrimaryButtonCommand = LoginCommand;
                SecondaryButtonText = "Cancel";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// The secondary button opens the same troubleshooting page as the generic error's primary
        /// button, and the bottom and help texts describe where it opens.
        /// </summary>
        private void DisplayOnlineAccessStrengthError()
        {
            try
            {
                ErrorDescription = "Online Access Strength";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg");
                Title = "Your sign in method doesn't meet minimum access requirements";
                Description1 = "You've used a sign in method with a lower identity strength than you've used previously. To continue, log out and sign in to myGov again using the method with your highest identity strength.";
                Description2 = "For example, if you previously used your Digital ID, such as myGovID, with a Strong identity strength, you'll need to sign in again with your Strong myGovID.";
                PrimaryButtonText = "Login";
                PrimaryButtonCommand = LoginCommand;
                SecondaryButtonText = "Learn more";
                SecondaryButtonBottomText = "Opens via help.example";
                SecondaryButtonHelpText = "Opens via HELP DOT EXAMPLE";
                SecondaryButtonCommand = TroubleshootCommand;
                // Closing is offered only through the toolbar item, because both buttons are taken
                // by login and learn-more.
                ToolbarItem = new CustomToolbarItem { Text = "Close", Order = ToolbarItemOrder.Secondary, Priority = 0, Command = CancelCommand };
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Tagged "System Maintenance". The primary button opens the maintenance page through
        /// SystemMaintenanceCommand.
        /// </summary>
        private void DisplayServiceUnavailableError()
        {
            try
            {
                ErrorDescription = "System Maintenance";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg");
                Title = "Service unavailable";
                Description1 = "We apologise for any inconvenience.";
                Description2 = "Try again later. Visit our website for further information.";
                PrimaryButtonText = "Visit PRIBEZA website";
                PrimaryButtonBottomText = "Opens via browser";
                PrimaryButtonHelpText = "Opens via browser";
                PrimaryButtonCommand = SystemMaintenanceCommand;
                SecondaryButtonText = "Dismiss";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Builds one run of instruction text in a fixed dark grey at the small named font size.
        /// Only the font attributes vary, which lets a step mix plain and bold segments.
        /// </summary>
        private Span CreateSpan(string text, FontAttributes attributes)
        {
            return new Span()
            {
                Text = text,
                TextColor = Color.FromHex("#333333"),
                FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Small),
                FontAttributes = attributes
            };
        }

        /// <summary>
        /// Priority order: the exception's own Error string, then a code derived from the endpoint,
        /// with the HTTP status appended when a response exists. Any failure here is logged and
        /// yields an empty string.
        /// </summary>
        private string GetErrorCode(OpenIdException exception)
        {
            try
            {
                if (!exception.Error.IsNullOrWhiteSpace())
                {
                    return exception.Error;
                }

                string appErrorCode = string.Empty;

                // Only the Keys and Token endpoints map to a code. Every other endpoint leaves
                // appErrorCode empty, so the method returns an empty string whether or not a
                // response exists.
                switch (exception.Endpoint)
                {
                    case OpenIdEndpoint.Keys:
                        appErrorCode = "APP014";
                        break;
                    case OpenIdEndpoint.Token:
                        appErrorCode = "APP013";
                        break;
                }

                // Worked example: Error blank, Endpoint Token, response status 500 gives "APP013
                // (500)". The same case with a null Response gives plain "APP013".
                if (!appErrorCode.IsNullOrWhiteSpace() && exception.Response != null)
                {
                    int responseStatusCode = (int)exception.Response.StatusCode;

                    return string.Format("{0} ({1})", appErrorCode, responseStatusCode);
                }

                return appErrorCode;
            }
            catch (Exception exception1)
            {
                ServiceUtilities.Logging.LogError(exception1);

                return string.Empty;
            }
        }

        /// <summary>
        /// Mirrors the OpenId overload. A usable Error object supplies its Code directly; otherwise
        /// only the Invitation endpoint produces a code.
        /// </summary>
        private string GetErrorCode(SecurityAttributesException exception)
        {
            try
            {
                // The null check is done before IsNullOrDefault is called on Error, and Error.Code
                // is returned only when both checks pass.
                if (exception.Error != null && !exception.Error.IsNullOrDefault())
                {
                    return exception.Error.Code;
                }

                string appErrorCode = string.Empty;

                // Worked example: Invitation endpoint with a response status of 404 gives "APP021
                // (404)". Any other endpoint returns an empty string.
                if (exception.Endpoint == SecurityAttributesEndpoint.Invitation)
                {
                    appErrorCode = "APP021";
                }

                if (!appErrorCode.IsNullOrWhiteSpace() && exception.Response != null)
                {
                    int responseStatusCode = (int)exception.Response.StatusCode;

                    return string.Format("{0} ({1})", appErrorCode, responseStatusCode);
                }

                return appErrorCode;
            }
            catch (Exception exception1)
            {
                ServiceUtilities.Logging.LogError(exception1);

                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the other two overloads, this one always produces a code: Error first, then
        /// Identifier, then a code built from the session flag and the status.
        /// </summary>
        private string GetErrorCode(ISessionException exception)
        {
            try
            {
                if (!exception.Error.IsNullOrWhiteSpace())
                {
                    return exception.Error;
                }

                if (!exception.Identifier.IsNullOrWhiteSpace())
                {
                    return exception.Identifier;
                }

                // Worked example: Error and Identifier both blank, HasSession false, StatusCode
                // 401 gives "APP016 (401)". With HasSession true the same input gives "APP019
                // (401)".
                string appErrorCode = exception.HasSession ? "APP019" : "APP016";
                int responseStatusCode = (int)exception.StatusCode;

                return string.Format("{0} ({1})", appErrorCode, responseStatusCode);
            }
            catch (Exception exception1)
            {
                ServiceUtilities.Logging.LogError(exception1);

                return string.Empty;
            }
        }

        /// <summary>
        /// Expression-bodied, so every read builds a new Command. Because of this, assigning it to
        /// PrimaryButtonCommand or SecondaryButtonCommand always counts as a change and raises
        /// PropertyChanged.
        /// </summary>
        private Command CancelCommand => 
            new Command(async () =>
            {
                try
                {
                    // The modal is popped before the result is set, so the caller awaiting the
                    // completion source resumes only after this screen is gone. If the pop throws,
                    // the catch logs the exception and the source is left uncompleted.
                    await NavigationUtilities.PopModalAsync();

                    // TrySetResult does nothing if the source was already completed, for example
                    // by a view that was pushed by LoginCommand, so repeated cancels cannot throw
                    // here.
                    _taskCompletionSource.TrySetResult(false);
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }
            });

        /// <summary>
        /// Sends an analytics event first, then asks the platform launcher to open a tel: URI. A
        /// launcher failure is logged and the screen stays open.
        /// </summary>
        private Command PhoneUsCommand =>
            new Command(async () => 
            {
                try
                {
                    AnalyticsUtilities.SendExternalNavigationEvent("Phone PRIBEZA");

                    await Launcher.OpenAsync("tel:1300000000");
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }
            });

        /// <summary>
        /// Sends an analytics event, then opens the troubleshooting page in the system-preferred
        /// browser. This screen and the completion source are not changed.
        /// </summary>
        private Command TroubleshootCommand => 
            new Command(async () =>
            {
                try
                {
                    AnalyticsUtilities.SendExternalNavigationEvent("Troubleshoot");

                    await Browser.OpenAsync("https://www.help.example/app_troubleshoot", BrowserLaunchMode.SystemPreferred);
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }
            });

        /// <summary>
        /// Same pattern as TroubleshootCommand, but with its own analytics label and the
        /// maintenance page.
        /// </summary>
        private Command SystemMaintenanceCommand =>
            new Command(async () =>
            {
                try
                {
                    AnalyticsUtilities.SendExternalNavigationEvent("System Maintenance");

                    await Browser.OpenAsync("https://www.help.example/app_maintenance", BrowserLaunchMode.SystemPreferred);
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }
            });

        /// <summary>
        /// Synchronous command. It hands off to the device-settings service to show biometric
        /// enrolment and leaves this screen open.
        /// </summary>
        private Command EnrolBiometricCommand =>
            new Command(() =>
            {
                try
                {
                    AnalyticsUtilities.SendExternalNavigationEvent("Enrol Biometric Identity on Device");

                    ServiceUtilities.DeviceSettings.ShowBiometricSettings();
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }
            });

        /// <summary>
        /// Opens the app's own settings page, where the user can grant permissions, after sending
        /// an analytics event.
        /// </summary>
        private Command SettingsCommand =>
            new Command(() =>
            {
                try
                {
                    AnalyticsUtilities.SendExternalNavigationEvent("Update app permissions");

                    ServiceUtilities.DeviceSettings.ShowAppSettings();
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }
            });

        /// <summary>
        /// Pushes the external authentication view onto the navigation stack without popping this
        /// modal first, and hands it the same completion source so that the login outcome can
        /// complete the original request.
        /// </summary>
        private Command LoginCommand =>
            new Command(async () => 
            {
                try
                {
                    await NavigationUtilities.PushAsync(new ExternalAuthenticationView(AuthenticationType.ExternalAuthentication, _source, _userIdentity, false, false, false, _taskCompletionSource));
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }
            });
            
        /// <summary>
        /// Identical to LoginCommand apart from the fifth constructor argument, which is true here.
        /// </summary>
        private Command RefreshCommand =>
            new Command(async () =>
            {
                try
                {
                    await NavigationUtilities.PushAsync(new ExternalAuthenticationView(AuthenticationType.ExternalAuthentication, _source, _userIdentity, false, true, false, _taskCompletionSource));
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }
            });

        /// <summary>
        /// Plain auto-property with no change notification, so a view must read it after the
        /// Display method that sets it has run.
        /// </summary>
        public ToolbarItem ToolbarItem { get; set; }

        /// <summary>
        /// Every bindable property below follows the same pattern: the setter stores the value and
        /// raises PropertyChanged only when the new value differs from the stored one.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return _image;
            }
            set
            {
                // Equality is checked before storing, so reassigning the same image raises no
                // notification and causes no redundant view refresh.
                if (_image != value)
                {
                    _image = value;
                    TriggerPropertyChanged(nameof(Image));
                }
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    TriggerPropertyChanged(nameof(Title));
                }
            }
        }

        public string Description1
        {
            get
            {
                return _description1;
            }
            set
            {
                if (_description1 != value)
                {
                    _description1 = value;
                    TriggerPropertyChanged(nameof(Description1));
                }
            }
        }

        public string Description2
        {
            get
            {
                return _description2;
            }
            set
            {
                if (_description2 != value)
                {
                    _description2 = value;
                    TriggerPropertyChanged(nameof(Description2));
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the stored code changes. Strings compare by value, so
        /// setting the same code text twice notifies once.
        /// </summary>
        public string ErrorCode
        {
            get
            {
                return _errorCode;
            }
            set
            {
                if (_errorCode != value)
                {
                    _errorCode = value;
                    TriggerPropertyChanged(nameof(ErrorCode));
                }
            }
        }

        public FormattedString Instruction1
        {
            get
            {
                return _instruction1;
            }
            set
            {
                if (_instruction1 != value)
                {
                    _instruction1 = value;
                    TriggerPropertyChanged(nameof(Instruction1));
                }
            }
        }

        public FormattedString Instruction2
        {
            get
            {
                return _instruction2;
            }
            set
            {
                if (_instruction2 != value)
                {
                    _instruction2 = value;
                    TriggerPropertyChanged(nameof(Instruction2));
                }
            }
        }

        public FormattedString Instruction3
        {
            get
            {
                return _instruction3;
            }
            set
            {
                if (_instruction3 != value)
                {
                    _instruction3 = value;
                    TriggerPropertyChanged(nameof(Instruction3));
                }
            }
        }

        public FormattedString Instruction4
        {
            get
            {
                return _instruction4;
            }
            set
            {
                if (_instruction4 != value)
                {
                    _instruction4 = value;
                    TriggerPropertyChanged(nameof(Instruction4));
                }
            }
        }

        public string PrimaryButtonText
        {
            get
            {
                return _primaryButtonText;
            }
            set
            {
                if (_primaryButtonText != value)
                {
                    _primaryButtonText = value;
                    TriggerPropertyChanged(nameof(PrimaryButtonText));
                }
            }
        }

        public string PrimaryButtonBottomText
        {
            get
            {
                return _primaryButtonBottomText;
            }
            set
            {
                if (_primaryButtonBottomText != value)
                {
                    _primaryButtonBottomText = value;
                    TriggerPropertyChanged(nameof(PrimaryButtonBottomText));
                }
            }
        }

        public string PrimaryButtonHelpText
        {
            get
            {
                return _primaryButtonHelpText;
            }
            set
            {
                if (_primaryButtonHelpText != value)
                {
                    _primaryButtonHelpText = value;
                    TriggerPropertyChanged(nameof(PrimaryButtonHelpText));
                }
            }
        }

        /// <summary>
        /// Typed as ICommand, so != compares references. Each new Command built by the private
        /// command getters is a new reference, so every assignment notifies.
        /// </summary>
        public ICommand PrimaryButtonCommand
        {
            get
            {
                return _primaryButtonCommand;
            }
            set
            {
                if (_primaryButtonCommand != value)
                {
                    _primaryButtonCommand = value;
                    TriggerPropertyChanged(nameof(PrimaryButtonCommand));
                }
            }
        }

        public string SecondaryButtonText
        {
            get
            {
                return _secondaryButtonText;
            }
            set
            {
                if (_secondaryButtonText != value)
                {
                    _secondaryButtonText = value;
                    TriggerPropertyChanged(nameof(SecondaryButtonText));
                }
            }
        }

        public string SecondaryButtonBottomText
        {
            get
            {
                return _secondaryButtonBottomText;
            }
            set
            {
                if (_secondaryButtonBottomText != value)
                {
                    _secondaryButtonBottomText = value;
                    TriggerPropertyChanged(nameof(SecondaryButtonBottomText));
                }
            }
        }

        public string SecondaryButtonHelpText
        {
            get
            {
                return _secondaryButtonHelpText;
            }
            set
            {
                if (_secondaryButtonHelpText != value)
                {
                    _secondaryButtonHelpText = value;
                    TriggerPropertyChanged(nameof(SecondaryButtonHelpText));
                }
            }
        }

        public ICommand SecondaryButtonCommand
        {
            get
            {
                return _secondaryButtonCommand;
            }
            set
            {
                if (_secondaryButtonCommand != value)
                {
                    _secondaryButtonCommand = value;
                    TriggerPropertyChanged(nameof(SecondaryButtonCommand));
                }
            }
        }
    }
}
