/*
 * Backs the screen shown when quick login set up fails. The constructor stores a
 * TaskCompletionSource<bool> and passes the error of type T to MapError, and private Display
 * methods fill the bindable image, text, instruction and button properties for one kind of
 * failure. Commands read from properties either close the modal and complete the shared task, open
 * a troubleshooting page in the external browser, or open device settings. An optional resume
 * subscription rereads the biometric status and pops back one screen once the device has changed.
 * Most methods catch and log their own exceptions rather than throw.
 */
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Messages;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;
using FFImageLoading.Svg.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using TinyMessenger;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.ViewModels
{
    internal partial class BiometricEnrolmentErrorViewModel<T> : BaseViewModel
    {
        /// <summary>
        /// Completed by ContinueCommand or CancelCommand. TrySetResult keeps only the first result,
        /// so a second tap or a back press after a close cannot change what the awaiting caller
        /// receives.
        /// </summary>
        private readonly TaskCompletionSource<bool> _taskCompletionSource;
        /// <summary>
        /// Set by SubscribeForChanges and read by Unsubscribe. It stays null when no subscription
        /// was made, and Unsubscribe checks for that.
        /// </summary>
        private TinyMessageSubscriptionToken _tinyMessageSubscriptionToken;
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

        /// <summary>
        /// Plain auto-property with no change notification, so the page sees a toolbar item only if
        /// it was assigned before the page read this property. Display methods that offer Skip
        /// assign it; the others leave it null.
        /// </summary>
        public ToolbarItem ToolbarItem { get; set; }
        /// <summary>
        /// Short label for the kind of failure, overwritten by each Display method. It stays
        /// "Other" if none of them runs.
        /// </summary>
        public string ErrorDescription { get; set; } = "Other";

        public ImageSource Image
        {
            get { return _image; }
            set
            {
                // Assigning a value equal to the current one raises nothing. Every setter below
                // follows this pattern and passes its own name to TriggerPropertyChanged.
                if (_image != value)
                {
                    _image = value;
                    TriggerPropertyChanged(nameof(Image));
                }
            }
        }
        public string Title
        {
            get { return _title; }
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
            get { return _description1; }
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
            get { return _description2; }
            set
            {
                if (_description2 != value)
                {
                    _description2 = value;
                    TriggerPropertyChanged(nameof(Description2));
                }
            }
        }
        public string ErrorCode
        {
            get { return _errorCode; }
            set
            {
                if (_errorCode != value)
                {
                    _errorCode = value;
                    TriggerPropertyChanged(nameof(ErrorCode));
                }
            }
        }
        /// <summary>
        /// Instruction1 to Instruction4 hold numbered steps. Only the iOS branches of the passcode
        /// and enrolment screens set them, so elsewhere they stay null.
        /// </summary>
        public FormattedString Instruction1
        {
            get { return _instruction1; }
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
            get { return _instruction2; }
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
            get { return _instruction3; }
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
            get { return _instruction4; }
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
            get { return _primaryButtonText; }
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
            get { return _primaryButtonBottomText; }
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
            get { return _primaryButtonHelpText; }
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
        /// The Command properties below build a new Command on every read, so each assignment here
        /// stores a fresh instance and always passes the inequality check.
        /// </summary>
        public ICommand PrimaryButtonCommand
        {
            get { return _primaryButtonCommand; }
            set
            {
                if (_primaryButtonCommand != value)
                {
                    _primaryButtonCommand = value;
                    TriggerPropertyChanged(nameof(PrimaryButtonCommand));
                }
            }
        }

        /// <summary>
        /// Stores the task source first, then hands the error to MapError. An exception there is
        /// logged, and the view model keeps whatever properties were set before it, so the page can
        /// open partly filled.
        /// </summary>
        internal BiometricEnrolmentErrorViewModel(T error, TaskCompletionSource<bool> taskCompletionSource)
        {
            try
            {
                _taskCompletionSource = taskCompletionSource;
                MapError(error);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        internal void HandleBackButton()
        {
            try
            {
                // Back behaves like Continue: it closes the modal and completes the task with
                // whether a token exists, rather than acting as a cancellation.
                ContinueCommand.Execute(null);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// hasPasscodeSet only picks the analytics label: true reports "Biometric Identity
        /// Enrolled" and false reports "Device Passcode Set Up".
        /// </summary>
        private void SubscribeForChanges(bool hasPasscodeSet)
        {
            try
            {
                // Each time the app resumes, the handler rereads the biometric status, since the
                // user may have changed device settings while away.
                _tinyMessageSubscriptionToken = ServiceUtilities.Messenger.Subscribe<OnResumeMessage>(async (message) =>
                {
                    BiometricStatus status = ServiceUtilities.Biometric.Status;
                    // Any status other than NotEnrolled, PasscodeNotSet or Unknown counts as
                    // resolved. For those three, the subscription stays and the screen remains.
                    if (status != BiometricStatus.NotEnrolled && status != BiometricStatus.PasscodeNotSet && status != BiometricStatus.Unknown)
                    {
                        // Unsubscribing before the pop stops a later resume from running this
                        // handler again and popping a second page.
                        Unsubscribe();
                        AnalyticsUtilities.SendEvent(EventName.StatusUpdate, new Dictionary<ParameterName, object> { { ParameterName.Type, hasPasscodeSet ? "Biometric Identity Enrolled" : "Device Passcode Set Up" } });
                        // PopAsync closes only this screen, back to the quick login offer beneath
                        // it, whose Continue and Skip complete the task; skip and cancel here close
                        // the whole modal instead.
                        await NavigationUtilities.PopAsync();
                    }
                });
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void Unsubscribe()
        {
            try
            {
                // Null when SubscribeForChanges never ran, in which case there is nothing to
                // remove.
                if (_tinyMessageSubscriptionToken != null)
                {
                    ServiceUtilities.Messenger.Unsubscribe<OnResumeMessage>(_tinyMessageSubscriptionToken);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void DisplayAppError()
        {
            try
            {
                // App, Network and Server errors share one layout. Each sets only its own
                // ErrorDescription before calling DisplayError, which leaves that field alone.
                ErrorDescription = "App";
                DisplayError();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void DisplayNetworkError()
        {
            try
            {
                ErrorDescription = "Network";
                DisplayError();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void DisplayServerError()
        {
            try
            {
                ErrorDescription = "Server";
                DisplayError();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Generic failure layout. Troubleshoot opens the browser and keeps the screen open, so the
        /// Skip toolbar item bound to ContinueCommand is what closes the modal and completes the
        /// task.
        /// </summary>
        private void DisplayError()
        {
            try
            {
                // Images are looked up by embedded resource name, so renaming the svg or its
                // folder breaks this lookup only at runtime.
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg");
                Title = "Error during set up";
                Description1 = "Quick login can't be setup right now. If the problem continues, visit our website to troubleshoot.";
                PrimaryButtonText = "Troubleshoot";
                PrimaryButtonBottomText = "Opens via browser";
                PrimaryButtonHelpText = "Opens via browser";
                PrimaryButtonCommand = TroubleshootCommand;
                ToolbarItem = new CustomToolbarItem
                {
                    Text = "Skip",
                    Order = ToolbarItemOrder.Primary,
                    Priority = 0,
                    Command = ContinueCommand,
                };
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void DisplayTimeoutError()
        {
            try
            {
                ErrorDescription = "Timeout";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg");
                Title = "Time out";
                Description1 = "Your session has timed out. Login again to continue.";
                // The button reads Cancel but runs ContinueCommand, so the task result is whether
                // a token exists rather than a fixed false. No Skip toolbar item is set here.
                PrimaryButtonText = "Cancel";
                PrimaryButtonCommand = ContinueCommand;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void DisplayHardwareUnavailableError()
        {
            try
            {
                // Continue is the only action offered; no toolbar item is set.
                ErrorDescription = "Hardware Unavailable";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg");
                Title = "Hardware unavailable";
                Description1 = "Your device does not offer the hardware needed to set up quick login. You can continue to login using your norriNex account linked to the PRIBEZA.";
                PrimaryButtonText = "Continue";
                PrimaryButtonCommand = ContinueCommand;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void DisplayPasscodeNotSetError()
        {
            try
            {
                ErrorDescription = "No Passcode Set";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg");
                Title = "Set up passcode";
                Description1 = "You need to set up your passcode in Settings first.";
                PrimaryButtonText = "Set up later";
                PrimaryButtonCommand = ContinueCommand;
                // The numbered Settings steps are built only on iOS; on other platforms
                // Instruction1 to Instruction4 stay unset.
                if (DeviceUtilities.IsIOS)
                {
                    // Name of the device's biometric feature as reported by the service. When it
                    // is blank, step two falls back to "Biometrics & Passcode".
                    string description = ServiceUtilities.Biometric.Description;
                    Instruction1 = new FormattedString
                    {
                        Spans =
                        {
                            CreateSpan("1. Exit the PRIBEZA app and go to ", FontAttributes.None),
                            CreateSpan("Settings", FontAttributes.Bold)
                        }
                    };
                    Instruction2 = new FormattedString
                    {
                        Spans =
                        {
                            CreateSpan("2. Select '", FontAttributes.None),
                            CreateSpan($"{(description.IsNullOrWhiteSpace() ? "Biometrics" : description)} & Passcode", FontAttributes.Bold),
                            CreateSpan("'", FontAttributes.None)
                        }
                    };
                    Instruction3 = new FormattedString
                    {
                        Spans =
                        {
                            CreateSpan("3. ", FontAttributes.None),
                            CreateSpan("Set up passcode", FontAttributes.Bold)
                        }
                    };
                    Instruction4 = new FormattedString
                    {
                        Spans =
                        {
                            CreateSpan("4. Return to the PRIBEZA app to ", FontAttributes.None),
                            CreateSpan("set up quick login", FontAttributes.Bold)
                        }
                    };
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void DisplayPermissionDeniedError()
        {
            // Unlike the other Display methods, this one has no try/catch, so an exception from
            // loading the image or building the toolbar item reaches its caller. The primary
            // button opens the app's own settings page, not the biometric settings.
            ErrorDescription = "Permission Denied";
            Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg");
            Title = "Permission required";
            Description1 = "We need permission to set up quick login using Face ID. Go to Settings to allow the PRIBEZA app to use Face ID.";
            PrimaryButtonText = "Go to Settings";
            PrimaryButtonCommand = SettingsCommand;
            ToolbarItem = new CustomToolbarItem
            {
                Text = "Skip",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Command = ContinueCommand,
            };
        }

        private void DisplayNotEnrolledError()
        {
            try
            {
                // Read once and reused in the title, the body and the iOS steps, and each use has
                // its own fallback when the value is blank. For example, a blank value gives the
                // title "Set up biometrics" and the body "You need to set up your device
                // biometrics in Settings first."
                string description = ServiceUtilities.Biometric.Description;
                ErrorDescription = "Unenrolled";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg");
                Title = $"Set up {(description.IsNullOrWhiteSpace() ? "biometrics" : description)}";
                Description1 = $"You need to set up {(description.IsNullOrWhiteSpace() ? "your device biometrics" : description)} in Settings first.";
                // OnPlatform picks one of two values per platform. The text and the command use
                // the same argument order, so "Set up later" pairs with ContinueCommand and "Go to
                // Settings" pairs with EnrolBiometricCommand.
                PrimaryButtonText = DeviceUtilities.OnPlatform("Set up later", "Go to Settings");
                PrimaryButtonCommand = DeviceUtilities.OnPlatform(ContinueCommand, EnrolBiometricCommand);
                // Only Android gets a Skip toolbar item on this screen.
                if (DeviceUtilities.IsAndroid)
                {
                    ToolbarItem = new CustomToolbarItem
                    {
                        Text = "Skip",
                        Order = ToolbarItemOrder.Primary,
                        Priority = 0,
                        Command = ContinueCommand,
                    };
                }
                if (DeviceUtilities.IsIOS)
                {
                    Instruction1 = new FormattedString
                    {
                        Spans =
                        {
                            CreateSpan("1. Exit the PRIBEZA app and go to ", FontAttributes.None),
                            CreateSpan("Settings", FontAttributes.Bold)
                        }
                    };
                    Instruction2 = new FormattedString
                    {
                        Spans =
                        {
                            CreateSpan("2. Select '", FontAttributes.None),
                            CreateSpan($"{(description.IsNullOrWhiteSpace() ? "Biometrics" : description)} & Passcode", FontAttributes.Bold),
                            CreateSpan("'", FontAttributes.None)
                        }
                    };
                    // Step three names the biometric feature itself, where the passcode screen
                    // reads "Set up passcode" instead.
                    Instruction3 = new FormattedString
                    {
                        Spans =
                        {
                            CreateSpan("3. ", FontAttributes.None),
                            CreateSpan($"Set up {(description.IsNullOrWhiteSpace() ? "biometrics" : description)}", FontAttributes.Bold)
                        }
                    };
                    Instruction4 = new FormattedString
                    {
                        Spans =
                        {
                            CreateSpan("4. Return to the PRIBEZA app to ", FontAttributes.None),
                            CreateSpan("set up quick login", FontAttributes.Bold)
                        }
                    };
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void DisplayUpdateRequiredError()
        {
            try
            {
                // Informational screen: the only action is Continue, which closes the modal and
                // completes the task, and no toolbar item is set.
                ErrorDescription = "Update Required";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg");
                Title = "Update required";
                Description1 = "Your device needs a security update from the device manufacturer. After the security update is applied, you can set up quick login.";
                PrimaryButtonText = "Continue";
                PrimaryButtonCommand = ContinueCommand;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void DisplayTemporarilyUnavailableError()
        {
            try
            {
                // Same single Continue action as the update screen; the text points the user to
                // the in-app Settings for a later retry.
                ErrorDescription = "Temporarily Unavailable";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg");
                Title = "Set up temporarily unavailable";
                Description1 = "Try again next time you login or change your login preference via Settings in the app.";
                PrimaryButtonText = "Continue";
                PrimaryButtonCommand = ContinueCommand;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
        /// <summary>
        /// All instruction spans share one dark grey colour and the font service's medium size.
        /// Only the weight passed in varies, so one step can mix plain and bold runs.
        /// </summary>
        private Span CreateSpan(string text, FontAttributes attributes)
        {
            return new Span { Text = text, TextColor = Color.FromHex("#333333"), FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium), FontAttributes = attributes };
        }

        /// <summary>
        /// Prefers the code from the service's error body. Otherwise it derives a local code from
        /// the endpoint that failed and appends the HTTP status when a response exists. For
        /// example, a CreateCredential failure with no error body and a 503 response gives "APP009
        /// (503)"; with no response it gives "APP009".
        /// </summary>
        private string GetErrorCode(CredentialServiceException exception)
        {
            try
            {
                // Both checks are needed because Error may be present but hold a default value, in
                // which case the endpoint mapping is used instead.
                if (exception.Error != null && !exception.Error.IsNullOrDefault())
                {
                    return exception.Error.Code;
                }
                string errorCode = string.Empty;
                // Endpoints not listed keep the empty string.
                switch (exception.Endpoint)
                {
                    case CredentialServiceEndpoint.CreateCredential:
                        errorCode = "APP009";
                        break;
                    case CredentialServiceEndpoint.GetTask:
                        errorCode = "APP010";
                        break;
                    case CredentialServiceEndpoint.GetCredential:
                        errorCode = "APP011";
                        break;
                }
                // An unlisted endpoint returns empty even when a response exists, because the
                // status is appended only to a known code.
                if (!errorCode.IsNullOrWhiteSpace() && exception.Response != null)
                {
                    // The status is written as its number, for example 404, not as an enum name.
                    int statusCode = (int)exception.Response.StatusCode;
                    return $"{errorCode} ({statusCode})";
                }
                return errorCode;
            }
            catch (Exception ex)
            {
                // Any failure, including a null exception argument, yields an empty code instead
                // of throwing.
                ServiceUtilities.Logging.LogError(ex);
                return string.Empty;
            }
        }

        #region Commands
        /// <summary>
        /// The modal is popped before the task completes, so the awaiting caller resumes after the
        /// screen is gone. The result is true only when Auth.Token is non-null at that moment.
        /// </summary>
        private Command ContinueCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // Drops the resume subscription so it cannot pop a page after the modal
                        // has closed.
                        Unsubscribe();
                        await NavigationUtilities.PopModalAsync();
                        bool success = Auth.Token != null;
                        _taskCompletionSource.TrySetResult(success);
                    }
                    catch (Exception ex)
                    {
                        ServiceUtilities.Logging.LogError(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Same close-then-complete order as ContinueCommand, but it always reports false whatever
        /// the token state.
        /// </summary>
        private Command CancelCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        Unsubscribe();
                        await NavigationUtilities.PopModalAsync();
                        _taskCompletionSource.TrySetResult(false);
                    }
                    catch (Exception ex)
                    {
                        ServiceUtilities.Logging.LogError(ex);
                    }
                });
            }
        }

        private Command TroubleshootCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // The analytics event is sent before the browser opens, so it is recorded
                        // even if opening fails and the exception is only logged. The screen stays
                        // open and the task is not completed here.
                        AnalyticsUtilities.SendExternalNavigationEvent("Troubleshoot");
                        await Browser.OpenAsync("https://www.support.example/app_troubleshoot", BrowserLaunchMode.External);
                    }
                    catch (Exception ex)
                    {
                        ServiceUtilities.Logging.LogError(ex);
                    }
                });
            }
        }

        private Command EnrolBiometricCommand
        {
            get
            {
                // Opens the device's biometric settings without closing the screen or completing
                // the task. Once the user returns, a resume subscription, if present, is what
                // notices the change.
                return new Command(() =>
                {
                    try
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent("Enrol Biometric Identity on Device");
                        ServiceUtilities.DeviceSettings.ShowBiometricSettings();
                    }
                    catch (Exception ex)
                    {
                        ServiceUtilities.Logging.LogError(ex);
                    }
                });
            }
        }

        private Command SettingsCommand
        {
            get
            {
                // Opens this app's settings page so the permission can be granted. Like
                // EnrolBiometricCommand, it leaves the screen and the task untouched.
                return new Command(() =>
                {
                    try
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent("Update app permissions");
                        ServiceUtilities.DeviceSettings.ShowAppSettings();
                    }
                    catch (Exception ex)
                    {
                        ServiceUtilities.Logging.LogError(ex);
                    }
                });
            }
        }
        #endregion
    }
}
