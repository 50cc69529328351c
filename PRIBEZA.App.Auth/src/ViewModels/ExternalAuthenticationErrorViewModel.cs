/*
 * Builds the content of a modal error screen shown after an external login fails, and turns the
 * user's choice on that screen into the result of a pending TaskCompletionSource<bool>. The
 * constructor stores the login settings and passes the exception to MapException, which picks one
 * Display method by exception type, HTTP status or error string. Each Display method fills the
 * bound text, image and button-command properties, and the fallback server and app paths also fill
 * ErrorCode, the server paths through one of three GetErrorCode overloads. The buttons are bound
 * to commands that open a browser or the dialer, retry the login with the stored settings, or
 * close the modal and complete the task with false. Each method catches and logs its own
 * exceptions instead of throwing to its caller.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Managers;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.Views;
using PRIBEZA.App.Auth.Contracts;
using FFImageLoading.Svg.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.ViewModels
{
    /// <summary>
    /// Each instance describes a single error. The Display methods run only from MapException
    /// during construction, so any bound property a given Display method does not set keeps its
    /// default of null.
    /// </summary>
    class ExternalAuthenticationErrorViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// The first five fields are read only by LoginCommand. It hands them unchanged to a new
        /// ExternalAuthenticationView, so a retry runs with the same settings as the failed
        /// attempt.
        /// </summary>
        private readonly string _source;
        private readonly string _userIdentity;
        private readonly bool _repromptLocalAuthentication;
        private readonly bool _refreshCredentials;
        private readonly bool _initiatedFromSettings;
        /// <summary>
        /// Shared with the code that opened this screen. CancelCommand completes it with false,
        /// while LoginCommand passes it on to the retry view and does not complete it itself.
        /// </summary>
        private readonly TaskCompletionSource<bool> _taskCompletionSource;
        #endregion

        #region Properties
        /// <summary>
        /// Short label for the chosen error branch, overwritten by every Display method. The
        /// default survives only if mapping fails before any Display method runs. Unlike the bound
        /// properties, it raises no change notification.
        /// </summary>
        public string ErrorDescription { get; set; } = "Other";
        /// <summary>
        /// Set only by DisplayOnlineAccessStrengthError, to a Close item that runs CancelCommand.
        /// It stays null for every other error.
        /// </summary>
        public ToolbarItem ToolbarItem { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// The fields are assigned before MapException because commands built later read them. Any
        /// exception is logged and swallowed, so construction is not aborted, though some
        /// properties may then be left unset.
        /// </summary>
        internal ExternalAuthenticationErrorViewModel(Exception exception, string source, string userIdentity, bool repromptLocalAuthentication, bool refreshCredentials, bool initiatedFromSettings, TaskCompletionSource<bool> taskCompletionSource)
        {
            try
            {
                _source = source;
                _userIdentity = userIdentity;
                _repromptLocalAuthentication = repromptLocalAuthentication;
                _refreshCredentials = refreshCredentials;
                _initiatedFromSettings = initiatedFromSettings;
                _taskCompletionSource = taskCompletionSource;
                MapException(exception);
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// Makes the back button behave like the Dismiss or Cancel button: the modal is popped and
        /// the caller's task gets false. Execute starts the async lambda and returns without
        /// waiting for the pop to finish.
        /// </summary>
        internal void HandleBackButton()
        {
            try
            {
                CancelCommand.Execute(null);
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The branches are tested in order, and the first matching type wins. Only the branches
        /// that fall through to the generic server or app screen set ErrorCode; the specific
        /// screens leave it null.
        /// </summary>
        private void MapException(Exception exception)
        {
            try
            {
                if (exception is OpenIdException openIdException)
                {
                    // A null Response makes this comparison false. An OpenID error that has no
                    // response therefore goes to the error-string switch.
                    if (openIdException.Response?.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        DisplayServiceUnavailableError();
                    }
                    else
                    {
                        // The error is unescaped and lower-cased before matching, so
                        // "Access_Denied" and "access%5Fdenied" both become "access_denied". The
                        // null coalescing keeps null away from Uri.UnescapeDataString, which
                        // throws on null. A missing error becomes an empty string and lands in the
                        // default case.
                        string error = Uri.UnescapeDataString(openIdException.Error ?? string.Empty).ToLower();
                        switch (error)
                        {
                            case "access_denied":
                                DisplayIneligibleError();
                                break;
                            case "login_required":
                                DisplayWrongUserError();
                                break;
                            case "access_denied_timeout":
                                DisplayTimeoutError();
                                break;
                            case "access_denied_insufficient_credential_strength":
                                DisplayCredentialStrengthError();
                                break;
                            case "access_denied_iplevel":
                                DisplayIdentityStrengthError();
                                break;
                            // Unrecognised values get the generic server screen. The code comes
                            // from the exception's raw Error rather than the lower-cased copy, or
                            // from its endpoint when Error is blank.
                            default:
                                ErrorCode = GetErrorCode(openIdException);
                                DisplayServerError();
                                break;
                        }
                    }
                }
                else if (exception is TokenValidationException)
                {
                    ErrorCode = "APP006";
                    DisplayServerError();
                    // The keys are deleted only after ErrorCode and the screen content are in
                    // place. If the deletion throws, the catch below logs it and the server-error
                    // content stays as set.
                    Managers.AuthenticationManager.DeleteJsonWebKeys();
                }
                else if (exception is OnlineAccessStrengthException)
                {
                    DisplayOnlineAccessStrengthError();
                }
                else if (exception is SecurityAttributesException securityAttributesException)
                {
                    // This is the same 503 test as in the OpenID branch. Any other status, or a
                    // missing response, shows the server screen with a code from GetErrorCode.
                    if (securityAttributesException.Response?.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        DisplayServiceUnavailableError();
                    }
                    else
                    {
                        ErrorCode = GetErrorCode(securityAttributesException);
                        DisplayServerError();
                    }
                }
                else if (exception is ISessionException iSessionException)
                {
                    // A 401 status, or either of the two listed error strings, is shown as a
                    // timed-out login rather than a server error. For that reason GetErrorCode
                    // never receives these cases.
                    if (iSessionException.StatusCode == HttpStatusCode.Unauthorized || iSessionException.Error == "A951.29" || iSessionException.Error == "A951.30")
                    {
                        DisplayTimeoutError();
                    }
                    else
                    {
                        ErrorCode = GetErrorCode(iSessionException);
                        DisplayServerError();
                    }
                }
                else if (exception is ISessionUnavailableException)
                {
                    // An ISessionUnavailableException shows the maintenance screen whatever its
                    // details, with no ErrorCode.
                    DisplayServiceUnavailableError();
                }
                else if (exception is HttpClientException)
                {
                    // HttpClientException gets the generic error content with the Network label
                    // and no ErrorCode.
                    DisplayNetworkError();
                }
                else
                {
                    // Any exception type not matched above ends here, and so does a null
                    // exception, because every `is` test fails on null.
                    ErrorCode = "APP008";
                    DisplayAppError();
                }
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// DisplayAppError, DisplayNetworkError and DisplayServerError differ only in the label
        /// they set before calling DisplayError, which supplies the shared text and buttons.
        /// </summary>
        private void DisplayAppError()
        {
            try
            {
                ErrorDescription = "App";
                DisplayError();
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        private void DisplayNetworkError()
        {
            try
            {
                ErrorDescription = "Network";
                DisplayError();
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        private void DisplayServerError()
        {
            try
            {
                ErrorDescription = "Server";
                DisplayError();
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }
        
        /// <summary>
        /// Shared content for the three generic errors. It leaves Description2 and the secondary
        /// bottom and help texts unset, so they stay null.
        /// </summary>
        private void DisplayError()
        {
            try
            {
                // Every screen except wrong-user and online-access-strength uses this same error
                // image resource.
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg", null);
                Title = "An error has occurred";
                Description1 = "Try again. If the problem continues, visit our website to troubleshoot.";
                PrimaryButtonText = "Troubleshoot";
                PrimaryButtonBottomText = "Opens via browser";
                PrimaryButtonHelpText = "Opens via browser";
                PrimaryButtonCommand = TroubleshootCommand;
                SecondaryButtonText = "Dismiss";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// Shown for access_denied. The primary button dials by phone rather than opening a
        /// browser, so the primary bottom and help texts stay null.
        /// </summary>
        private void DisplayIneligibleError()
        {
            try
            {
                ErrorDescription = "Ineligible";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg", null);
                Title = "Unable to verify your identity";
                Description1 = "We're unable to verify your identity at this time. Phone us on 13 00 00 and have your personal tax file number handy.";
                PrimaryButtonText = "Phone us";
                PrimaryButtonCommand = PhoneUsCommand;
                SecondaryButtonText = "Cancel";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// Shown for login_required. It uses the portrait image instead of the error image and
        /// offers browser-based online services as the way forward.
        /// </summary>
        private void DisplayWrongUserError()
        {
            try
            {
                ErrorDescription = "Wrong User";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.portrait.svg", null);
                Title = "Sorry we can't log you into the PRIBEZA app";
                Description1 = "The PRIBEZA app on this device has been set up for a different user.";
                Description2 = "You can access PRIBEZA online services via the browser.";
                PrimaryButtonText = "Log into PRIBEZA Online";
                PrimaryButtonBottomText = "Opens via browser";
                PrimaryButtonHelpText = "Opens via browser";
                PrimaryButtonCommand = OnlineServicesCommand;
                SecondaryButtonText = "Cancel";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// Reached both from the OpenID timeout error and from the session branch. Only the primary
        /// button is set, and it closes the screen; all secondary button properties stay null.
        /// </summary>
        private void DisplayTimeoutError()
        {
            try
            {
                ErrorDescription = "Timeout";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg", null);
                Title = "Connection timeout";
                Description1 = "Your login attempt has timed out. Try again.";
                PrimaryButtonText = "Dismiss";
                PrimaryButtonCommand = CancelCommand;
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// This method and DisplayIdentityStrengthError differ only in label, title and first
        /// description. Both route the primary button to TroubleshootCommand.
        /// </summary>
        private void DisplayCredentialStrengthError()
        {
            try
            {
                ErrorDescription = "Credential Strength";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg", null);
                Title = "Your Digital ID doesn't meet the required credential strength";
                Description1 = "To meet the required credential strength, follow the instructions from your identity provider. If the problem continues, visit our website to troubleshoot.";
                PrimaryButtonText = "Troubleshoot";
                PrimaryButtonBottomText = "Opens via browser";
                PrimaryButtonHelpText = "Opens via browser";
                PrimaryButtonCommand = TroubleshootCommand;
                SecondaryButtonText = "Dismiss";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// Shown for access_denied_iplevel, with the same button layout as the credential-strength
        /// screen.
        /// </summary>
        private void DisplayIdentityStrengthError()
        {
            try
            {
                ErrorDescription = "Identity Strength";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg", null);
                Title = "Your Digital ID doesn't meet the required identity strength";
                Description1 = "To meet the required identity strength, follow the instructions from your identity provider. If the problem continues, visit our website to troubleshoot.";
                PrimaryButtonText = "Troubleshoot";
                PrimaryButtonBottomText = "Opens via browser";
                PrimaryButtonHelpText = "Opens via browser";
                PrimaryButtonCommand = TroubleshootCommand;
                SecondaryButtonText = "Dismiss";
                SecondaryButtonCommand = CancelCommand;
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// The only screen whose primary action retries the login: LoginCommand pushes a new login
        /// view with the stored settings. The troubleshoot link moves to the secondary button, and
        /// the toolbar Close item is the way to run CancelCommand here.
        /// </summary>
        private void DisplayOnlineAccessStrengthError()
        {
            try
            {
                ErrorDescription = "Online Access Strength";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometricserror.svg", null);
                Title = "Your sign in method doesn't meet minimum access requirements";
                Description1 = "You've used a sign in method with a lower identity strength than you've used previously. To continue, log out and sign in to myGov again using the method with your highest identity strength.";
                Description2 = "For example, if you previously used your Digital ID, such as myGovID, with a Strong identity strength, you'll need to sign in again with your Strong myGovID.";
                PrimaryButtonText = "Login";
                PrimaryButtonCommand = LoginCommand;
                SecondaryButtonText = "Learn more";
                SecondaryButtonBottomText = "Opens via taxoffice.example";
                SecondaryButtonHelpText = "Opens via TAX OFFICE DOT EXAMPLE";
                SecondaryButtonCommand = TroubleshootCommand;
                // Priority 0 with Primary order puts Close in the main toolbar area. It runs the
                // same CancelCommand that Dismiss runs on the other screens.
                ToolbarItem = new CustomToolbarItem
                {
                    Text = "Close",
                    Order = ToolbarItemOrder.Primary,
                    Priority = 0,
                    Command = CancelCommand
                };
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// Reached from three places: a 503 on an OpenID response, a 503 on a security-attributes
        /// response, or an ISessionUnavailableException.
        /// </summary>
        private void DisplayServiceUnavailableError()
        {
            try
            {
                ErrorDescription = "System Maintenance";
                Image = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.error.svg", null);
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
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        }

        /// <summary>
        /// The server's error string takes priority. Otherwise a code is chosen by endpoint, and
        /// the numeric status is appended when a response exists: the Token endpoint with status
        /// 500 gives "APP004 (500)". Any other endpoint returns an empty string with no status, and
        /// any failure also returns an empty string after logging.
        /// </summary>
        private string GetErrorCode(OpenIdException exception)
        {
            try
            {
                if (!exception.Error.IsNullOrWhiteSpace())
                {
                    return exception.Error;
                }

                string errorCode = string.Empty;

                switch (exception.Endpoint)
                {
                    case OpenIdEndpoint.Authorize:
                        errorCode = "APP003";
                        break;
                    case OpenIdEndpoint.Token:
                        errorCode = "APP004";
                        break;
                    case OpenIdEndpoint.Keys:
                        errorCode = "APP005";
                        break;
                }

                // The status suffix is added only to a non-empty code, so an unknown endpoint
                // never produces a bare " (500)".
                if (!errorCode.IsNullOrWhiteSpace() && exception.Response != null)
                {
                    int statusCode = (int)exception.Response.StatusCode;
                    return String.Concat(errorCode, " (", statusCode, ")");
                }
                else
                {
                    return errorCode;
                }
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the same scheme as the OpenID overload, but the server value is the Code of a
        /// structured error object. Only the SecurityAttributes endpoint has a fallback code: with
        /// a 502 response it returns "APP020 (502)".
        /// </summary>
        private string GetErrorCode(SecurityAttributesException exception)
        {
            try
            {
                // The null test runs first, so IsNullOrDefault is only consulted for an error
                // object that exists.
                if (exception.Error != null && !exception.Error.IsNullOrDefault())
                {
                    return exception.Error.Code;
                }

                string errorCode = string.Empty;

                if (exception.Endpoint == SecurityAttributesEndpoint.SecurityAttributes)
                {
                    errorCode = "APP020";
                }

                if (!errorCode.IsNullOrWhiteSpace() && exception.Response != null)
                {
                    int statusCode = (int)exception.Response.StatusCode;
                    return String.Concat(errorCode, " (", statusCode, ")");
                }
                else
                {
                    return errorCode;
                }
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
                return string.Empty;
            }
        }

        /// <summary>
        /// Tries Error, then Identifier, then a fallback chosen by whether a session existed.
        /// Unlike the other overloads, the status is always appended because StatusCode is read
        /// directly: no session and status 500 gives "APP007 (500)".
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

                string errorCode = exception.HasSession ? "APP018" : "APP007";
                int statusCode = (int)exception.StatusCode;
                return String.Concat(errorCode, " (", statusCode, ")");
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
                return string.Empty;
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read of a command property builds a new Command, so every Display method assigns a
        /// fresh instance. The modal is popped before the task is completed. TrySetResult does
        /// nothing on an already completed task, so repeated cancels do not throw. If the pop
        /// throws, the catch logs it and the task is left incomplete.
        /// </summary>
        private Command CancelCommand => new Command(async _ =>
        {
            try
            {
                await NavigationUtilities.PopModalAsync();
                _taskCompletionSource.TrySetResult(false);
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        });

        /// <summary>
        /// Sends an analytics event before passing a tel: URI to the platform launcher, which opens
        /// the phone dialer.
        /// </summary>
        private Command PhoneUsCommand => new Command(async _ =>
        {
            try
            {
                AnalyticsUtilities.SendExternalNavigationEvent("Phone PRIBEZA");
                await Launcher.OpenAsync("tel:130000");
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        });

        /// <summary>
        /// Bound on the generic, credential-strength, identity-strength and online-access-strength
        /// screens. It logs the event and then opens the troubleshooting page in the
        /// system-preferred browser mode.
        /// </summary>
        private Command TroubleshootCommand => new Command(async _ =>
        {
            try
            {
                AnalyticsUtilities.SendExternalNavigationEvent("Troubleshoot");
                await Browser.OpenAsync("https://www.taxoffice.example/app_troubleshoot", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        });

        /// <summary>
        /// Bound only on the service-unavailable screen. It sends its analytics event before
        /// opening the browser.
        /// </summary>
        private Command SystemMaintenanceCommand => new Command(async _ =>
        {
            try
            {
                AnalyticsUtilities.SendExternalNavigationEvent("System Maintenance");
                await Browser.OpenAsync("https://www.taxoffice.example/app_maintenance", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        });

        /// <summary>
        /// Bound only on the wrong-user screen. It sends the user to online services in the browser
        /// instead of into the app.
        /// </summary>
        private Command OnlineServicesCommand => new Command(async _ =>
        {
            try
            {
                AnalyticsUtilities.SendExternalNavigationEvent("Login as non-primary user");
                await Browser.OpenAsync("https://onlineservices.taxoffice.example/Individual/home", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        });

        /// <summary>
        /// Pushes a non-modal login view built from the stored fields and the same
        /// TaskCompletionSource. This command neither pops this screen nor completes the task
        /// itself.
        /// </summary>
        private Command LoginCommand => new Command(async _ =>
        {
            try
            {
                await NavigationUtilities.PushAsync(new ExternalAuthenticationView(AuthenticationType.ExternalAuthentication, _source, _userIdentity, _repromptLocalAuthentication, _refreshCredentials, _initiatedFromSettings, _taskCompletionSource));
            }
            catch (Exception runtimeException)
            {
                ServiceUtilities.Logging.LogError(runtimeException);
            }
        });
        #endregion

        #region Bound Properties
        /// <summary>
        /// Every bound property follows the same pattern. The backing field is replaced and
        /// TriggerPropertyChanged is raised only when the new value differs, so reassigning an
        /// equal value causes no notification.
        /// </summary>
        private ImageSource _image;
        public ImageSource Image
        {
            get => _image;
            set
            {
                if (_image != value)
                {
                    _image = value;
                    TriggerPropertyChanged(nameof(Image));
                }
            }
        }

        /// <summary>
        /// Each Display method sets a title, so after a successful mapping this is non-null.
        /// </summary>
        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                if (_title != value)
                {
                    _title = value;
                    TriggerPropertyChanged(nameof(Title));
                }
            }
        }

        /// <summary>
        /// Strings compare by value here, so setting the same text twice raises one notification,
        /// not two.
        /// </summary>
        private string _description1;
        public string Description1
        {
            get => _description1;
            set
            {
                if (_description1 != value)
                {
                    _description1 = value;
                    TriggerPropertyChanged(nameof(Description1));
                }
            }
        }

        /// <summary>
        /// Set only by the wrong-user, online-access-strength and service-unavailable screens; it
        /// is null on all others.
        /// </summary>
        private string _description2;
        public string Description2
        {
            get => _description2;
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
        /// Stays null except on the generic server and app screens, where MapException sets it
        /// before the content is displayed.
        /// </summary>
        private string _errorCode;
        public string ErrorCode
        {
            get => _errorCode;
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
        /// Every Display method sets this, including the timeout screen, which has no secondary
        /// button.
        /// </summary>
        private string _primaryButtonText;
        public string PrimaryButtonText
        {
            get => _primaryButtonText;
            set
            {
                if (_primaryButtonText != value)
                {
                    _primaryButtonText = value;
                    TriggerPropertyChanged(nameof(PrimaryButtonText));
                }
            }
        }

        private string _primaryButtonBottomText;
        public string PrimaryButtonBottomText
        {
            get => _primaryButtonBottomText;
            set
            {
                if (_primaryButtonBottomText != value)
                {
                    _primaryButtonBottomText = value;
                    TriggerPropertyChanged(nameof(PrimaryButtonBottomText));
                }
            }
        }

        private string _primaryButtonHelpText;
        public string PrimaryButtonHelpText
        {
            get => _primaryButtonHelpText;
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
        /// ICommand values compare by reference. Because each command property read returns a new
        /// instance, the assignments in the Display methods always count as a change.
        /// </summary>
        private ICommand _primaryButtonCommand;
        public ICommand PrimaryButtonCommand
        {
            get => _primaryButtonCommand;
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
        /// Left null by the timeout screen, which sets only primary button values.
        /// </summary>
        private string _secondaryButtonText;
        public string SecondaryButtonText
        {
            get => _secondaryButtonText;
            set
            {
                if (_secondaryButtonText != value)
                {
                    _secondaryButtonText = value;
                    TriggerPropertyChanged(nameof(SecondaryButtonText));
                }
            }
        }

        /// <summary>
        /// Set only on the online-access-strength screen, along with the help text below; every
        /// other screen leaves both null.
        /// </summary>
        private string _secondaryButtonBottomText;
        public string SecondaryButtonBottomText
        {
            get => _secondaryButtonBottomText;
            set
            {
                if (_secondaryButtonBottomText != value)
                {
                    _secondaryButtonBottomText = value;
                    TriggerPropertyChanged(nameof(SecondaryButtonBottomText));
                }
            }
        }

        private string _secondaryButtonHelpText;
        public string SecondaryButtonHelpText
        {
            get => _secondaryButtonHelpText;
            set
            {
                if (_secondaryButtonHelpText != value)
                {
                    _secondaryButtonHelpText = value;
                    TriggerPropertyChanged(nameof(SecondaryButtonHelpText));
                }
            }
        }

        /// <summary>
        /// Holds CancelCommand on every screen except timeout, where it stays null, and online
        /// access strength, where it holds TroubleshootCommand.
        /// </summary>
        private ICommand _secondaryButtonCommand;
        public ICommand SecondaryButtonCommand
        {
            get => _secondaryButtonCommand;
            set
            {
                if (_secondaryButtonCommand != value)
                {
                    _secondaryButtonCommand = value;
                    TriggerPropertyChanged(nameof(SecondaryButtonCommand));
                }
            }
        }
        #endregion
    }
}
