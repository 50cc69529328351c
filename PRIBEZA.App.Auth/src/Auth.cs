/*
 * Static entry point that wires up service dependencies and drives login. Init must run first: it
 * registers the caller's services, default platform services and environment-specific service
 * clients, and re-registers the clients each time the environment changes. Authenticate clears the
 * session, then either tries biometric login with stored credentials or pushes the external login
 * view, and waits on a shared TaskCompletionSource that this code or the pushed views complete. A
 * successful biometric login stores the token in Token, which ClearAuthentication drops and
 * GetSettingsUI requires.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Configuration;
using PRIBEZA.App.Auth.Contracts;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Managers;
using PRIBEZA.App.Auth.Models;
using PRIBEZA.App.Auth.ServiceClient.Implementations;
using PRIBEZA.App.Auth.ServiceClient.Interfaces;
using PRIBEZA.App.Auth.Services;
using PRIBEZA.App.Auth.Services.Implementations;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.Views;
using TinyMessenger;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth
{
    public static class Auth
    {
        /// <summary>
        /// Set by the biometric path only after the new session has been created; GetSettingsUI
        /// treats null as not authenticated.
        /// </summary>
        internal static Models.TokenResponse Token { get; set; }

        /// <summary>
        /// Gets a value representing whether the device is eligible for local authentication.
        /// </summary>
        public static bool IsEligibleForLocalAuthentication => ServiceUtilities.Authentication.IsEligibleForLocalAuthentication;

        /// <summary>
        /// Gets the environment that PRIBEZA.App.Auth is currently configured to use.
        /// </summary>
        public static Environment Environment => Settings.Environment;

        /// <summary>
        /// Event raised when the Environment property changes.
        /// </summary>
        public static event EventHandler<Environment> EnvironmentChanged
        {
            add { Settings.EnvironmentChanged += value; }
            remove { Settings.EnvironmentChanged -= value; }
        }

        /// <summary>
        /// Initializes PRIBEZA.App.Auth with service providers.
        /// </summary>
        public static void Init(IAnalyticsService analyticsService, IAppPreferencesService appPreferencesService, ILoggingService loggingService, ISecureStorageService secureStorageService, ISessionService sessionService)
        {
            // Registration failures are logged rather than rethrown, so Init does not surface them
            // to the caller.
            try
            {
                // Each lambda captures the instance that was passed in, so resolving returns the
                // caller's object and not a new one.
                ServiceContainer.RegisterSingleton(() => analyticsService);
                ServiceContainer.RegisterSingleton(() => appPreferencesService);
                ServiceContainer.RegisterSingleton(() => loggingService);
                ServiceContainer.RegisterSingleton(() => secureStorageService);
                ServiceContainer.RegisterSingleton(() => sessionService);

                // The library creates the platform services that the caller does not supply.
                ServiceContainer.RegisterSingleton<IAppInfoService>(() => new AppInfoService());
                ServiceContainer.RegisterSingleton<IClipboardService>(() => new ClipboardService());
                ServiceContainer.RegisterSingleton<IDeviceInfoService>(() => new DeviceInfoService());
                ServiceContainer.RegisterSingleton<IFileSystemService>(() => new FileSystemService());
                ServiceContainer.RegisterSingleton<IMainThreadService>(() => new MainThreadService());

                // A hub registered before Init is kept, and a new one is created only when none
                // resolves, so a hub the app already shares is not swapped out.
                if (ServiceContainer.Resolve<ITinyMessengerHub>() == null)
                {
                    ServiceContainer.RegisterSingleton<ITinyMessengerHub>(() => new TinyMessengerHub());
                }

                // Clients are registered for the current environment now, and the handler below
                // repeats this with the new value on each change.
                RegisterServiceClients(Settings.Environment);
                Settings.EnvironmentChanged += delegate (object sender, Environment environment)
                {
                    RegisterServiceClients(environment);
                };
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        /// <summary>
        /// Starts the process of biometric/device authentication, and attempts to get an AuthenticationState.Authenticated. 
        /// Returns true if the the user was successfully authenticated locally or externally, otherwise false if an error was encountered or the user cancelled.
        /// </summary>
        /// <param name="source">Specify where the user should return to if authentication failed</param>
        public static async Task<bool> Authenticate(string source)
        {
            try
            {
                // The result of the whole flow comes from this source and not from the helpers'
                // return values. The helpers either complete it on a final outcome or hand it to a
                // pushed view, and the await at the end stays pending until something completes
                // it.
                var taskCompletionSource = new TaskCompletionSource<bool>();
                // An existing session is cleared before every attempt, so a cancelled or failed
                // attempt leaves no session behind.
                await ServiceUtilities.Session.Clear();

                var userIdentity = Settings.UserIdentity;

                // Biometric login is tried only when it is enabled in settings; otherwise the
                // external view is shown with credential refresh off.
                if (Settings.LocalAuthenticationEnabled)
                {
                    await AuthenticateLocally(source, userIdentity, taskCompletionSource);
                }
                else
                {
                    await AuthenticateExternally(AuthenticationType.ExternalAuthentication, source, userIdentity, false, taskCompletionSource);
                }

                return await taskCompletionSource.Task;
            }
            catch (Exception e)
            {
                // Any exception reaching this point, such as one from Session.Clear, ends the call
                // with false.
                ServiceUtilities.Logging.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Clears the current state
        /// </summary>
        public static void ClearAuthentication()
        {
            try
            {
                // Only the in-memory token is dropped; the session and the stored credentials are
                // left as they are.
                Token = null;
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        /// <summary>
        /// Biometric login with the stored user and device credentials. Each path either completes
        /// taskCompletionSource itself or pushes a view that receives it, and each path hides the
        /// loading overlay before it awaits a view or returns.
        /// </summary>
        private static async Task AuthenticateLocally(string source, string userIdentity, TaskCompletionSource<bool> taskCompletionSource)
        {
            try
            {
                // Clear the spinner when async call happens, as it is covered by the activity indicator
                DialogUtilities.ShowLoadingOverlay(false);
                await DateTimeUtilities.ServerDateTime.Fetch();

                var userCredential = CredentialManager.UserCredential;
                var deviceCredential = CredentialManager.DeviceCredential;

                // All four conditions must hold: a non-blank stored identity, and both credentials
                // present with private keys. If any of them fails, the else branch goes external
                // with refreshCredentials set to true, the only call here that passes true.
                if (!userIdentity.IsNullOrWhiteSpace() && userCredential != null && userCredential.HasPrivateKey && deviceCredential != null && deviceCredential.HasPrivateKey)
                {
                    var biometricStatus = ServiceUtilities.Biometric.Status;
                    // Unknown is treated like Enrolled and still shows the prompt; NoHardware goes
                    // external, and any other status shows the error view for that status.
                    if (biometricStatus == BiometricStatus.Enrolled || biometricStatus == BiometricStatus.Unknown)
                    {
                        var subtitle = DeviceUtilities.OnPlatform("Verify your identity to login", "Verify your biometric");
                        var fallbackButtonTitle = DeviceUtilities.OnPlatform("Login with myGov", "Use myGov");
                        // Successful logs in. Fallback, unsuccessful, no hardware, and lockout on
                        // iOS only all go to fallback external login. Cancelled returns false. Any
                        // other result, including lockout on other platforms, shows the error
                        // view.
                        var result = await ServiceUtilities.Biometric.Authenticate("Log in", subtitle, fallbackButtonTitle, "Cancel");
                        if (result == BiometricResult.Successful)
                        {
                            var token = await AuthenticationManager.GetToken(userIdentity, userCredential, deviceCredential);

                            // If successful set and get IP levels
                            var ipLevelsSet = await AuthenticationManager.SetIpLevels(token);

                            // The strength screen appears only when the IP levels were set and the
                            // id token carries a strength; otherwise login goes straight on to
                            // session creation.
                            if (ipLevelsSet)
                            {
                                var ipStrength = JWTUtilities.ReadToken(token.IdToken).GetIdentityStrengthType();
                                if (ipStrength.HasValue)
                                {
                                    // Standard or Strong shows a confirmation screen first; any
                                    // other strength value skips it and continues.
                                    if (ipStrength.Value == IdentityStrengthType.Standard || ipStrength.Value == IdentityStrengthType.Strong)
                                    {
                                        ServiceUtilities.Dialog.HideLoadingOverlay();

                                        var onlineAccessStrengthTaskCompletionSource = new TaskCompletionSource<bool>();

                                        // The await below pauses this method until something
                                        // completes the separate source handed to this view.
                                        await NavigationUtilities.PushAsync(new OnlineAccessStrengthUpdatedView(ipStrength.Value, onlineAccessStrengthTaskCompletionSource));

                                        var success = await onlineAccessStrengthTaskCompletionSource.Task;
                                        if (success)
                                        {
                                            DialogUtilities.ShowLoadingOverlay(false);
                                        }
                                        else
                                        {
                                            await NavigationUtilities.PopModalAsync(); // Remove TaskLoadView, no fallback to myGov because it'll cause an infinite loop of biometrics when you press No

                                            // Completes the outer flow as failed and returns
                                            // before any session or token is stored.
                                            taskCompletionSource.TrySetResult(false);
                                            return;
                                        }
                                    }
                                }
                            }

                            await ServiceUtilities.Session.Create(token.AccessToken); // Create new session after getting and validating authentication token
                            // If Session.Create throws, Token stays unset and the catch blocks
                            // below show the error view instead.
                            Token = token;

                            // if the user identity was refreshed ensure it is stored in settings
                            if (Settings.RefreshIdToken)
                            {
                                Settings.UserIdentity = token.IdToken;
                            }

                            AnalyticsUtilities.SendLoggedInEvent(AuthenticationType.BiometricAuthentication, source);
                            ServiceUtilities.Dialog.HideLoadingOverlay();

                            await NavigationUtilities.PopModalAsync(); // Remove TaskLoadView

                            // TrySetResult does not throw if the source was already completed
                            // elsewhere.
                            taskCompletionSource.TrySetResult(true);
                        }
                        else if (result == BiometricResult.FallbackRequested || result == BiometricResult.Unsuccessful || result == BiometricResult.NoHardware || (DeviceUtilities.IsIOS && result == BiometricResult.LockedOut))
                        {
                            ServiceUtilities.Dialog.HideLoadingOverlay();

                            // Only this path uses the FallbackAuthentication type; the same
                            // completion source is passed on to the external view.
                            await AuthenticateExternally(AuthenticationType.FallbackAuthentication, source, userIdentity, false, taskCompletionSource);
                        }
                        else if (result == BiometricResult.Cancelled)
                        {
                            ServiceUtilities.Dialog.HideLoadingOverlay();

                            taskCompletionSource.TrySetResult(false);
                        }
                        else
                        {
                            ServiceUtilities.Dialog.HideLoadingOverlay();

                            await NavigationUtilities.PushAsync(new BiometricAuthenticationErrorView<BiometricResult>(result, source, userIdentity, taskCompletionSource));
                        }
                    }
                    else if (biometricStatus == BiometricStatus.NoHardware)
                    {
                        ServiceUtilities.Dialog.HideLoadingOverlay();

                        await AuthenticateExternally(AuthenticationType.ExternalAuthentication, source, userIdentity, false, taskCompletionSource);
                    }
                    else
                    {
                        ServiceUtilities.Dialog.HideLoadingOverlay();

                        await NavigationUtilities.PushAsync(new BiometricAuthenticationErrorView<BiometricStatus>(biometricStatus, source, userIdentity, taskCompletionSource));
                    }
                }
                else
                {
                    ServiceUtilities.Dialog.HideLoadingOverlay();

                    await AuthenticateExternally(AuthenticationType.ExternalAuthentication, source, userIdentity, true, taskCompletionSource);
                }
            }
            catch (Exception e) when (e is OpenIdException || e is TokenValidationException || e is ExpiredCredentialException || e is OnlineAccessStrengthException || e is SecurityAttributesException || e is HttpClientException || e is ISessionException || e is ISessionUnavailableException)
            {
                // Expected login failures named in the filter show the error view without logging;
                // the general catch below does the same and also logs.
                ServiceUtilities.Dialog.HideLoadingOverlay();

                await NavigationUtilities.PushAsync(new BiometricAuthenticationErrorView<Exception>(e, source, userIdentity, taskCompletionSource));
            }
            catch (Exception e)
            {
                ServiceUtilities.Dialog.HideLoadingOverlay();

                await NavigationUtilities.PushAsync(new BiometricAuthenticationErrorView<Exception>(e, source, userIdentity, taskCompletionSource));
                ServiceUtilities.Logging.LogError(e);
            }
        }

        private static async Task AuthenticateExternally(AuthenticationType type, string source, string userIdentity, bool refreshCredentials, TaskCompletionSource<bool> taskCompletionSource)
        {
            try
            {
                // The reprompt setting is read each time the view is pushed and is passed to it.
                var rePrompt = Settings.RepromptLocalAuthentication;
                await NavigationUtilities.PushAsync(new ExternalAuthenticationView(type, source, userIdentity, rePrompt, refreshCredentials, false, taskCompletionSource));
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
                // If the view cannot be pushed, the flow is completed as failed, so the await in
                // Authenticate does not stay pending.
                taskCompletionSource.TrySetResult(false);
            }
        }

        private static void RegisterServiceClients(Environment value)
        {
            try
            {
                // Only Standard environments get clients, and each call registers a new factory
                // for each client interface.
                if (value.GetEnvironmentType() == Attributes.EnvironmentType.Standard)
                {
                    ServiceContainer.RegisterSingleton<IAuthenticationService>(() => new AuthenticationService());
                    ServiceContainer.RegisterSingleton<ICredentialServiceClient>(() => new CredentialServiceClient());
                    ServiceContainer.RegisterSingleton<IDateTimeServiceClient>(() => new DateTimeServiceClient());
                    ServiceContainer.RegisterSingleton<IExternalAuthenticationService>(() => new ExternalAuthenticationService());
                    ServiceContainer.RegisterSingleton<IOpenIdServiceClient>(() => new OpenIdServiceClient());
                    ServiceContainer.RegisterSingleton<ISecurityAttributesServiceClient>(() => new SecurityAttributesServiceClient());
                }
                else
                {
                    // Any non-Standard environment throws here and is caught below, so its clients
                    // stay as previously registered.
                    throw new NotSupportedException();
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }
        public static ContentView GetSettingsUI(Func<Xamarin.Forms.Binding> pagePaddingBinding, Func<Xamarin.Forms.Binding> hasSafeAreaBinding)
        {
            try
            {
                // The thrown exception is caught below, so callers get null instead of a view when
                // no token is set.
                if (Token == null)
                {
                    throw new NotAuthenticatedException();
                }

                return new SettingsView(pagePaddingBinding, hasSafeAreaBinding);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
                return null;
            }
        }
    }
}
