/*
 * Turns a quick login failure into the screen and error code shown to the user. The runtime type
 * of the error is tested in turn. Biometric results and statuses map to device screens, and a 503
 * from the sign-in or security attributes calls maps to maintenance. Session and token faults map
 * to timeout or server screens, and transport faults to the network screen. Server screens take
 * their code from GetErrorCode, and app screens take a fixed code.
 */
using System;
using System.Net;
using PRIBEZA.App.Auth.Contracts;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Services.Interfaces;

namespace PRIBEZA.App.Auth.ViewModels
{
    internal partial class BiometricAuthenticationErrorViewModel<T>
    {
        /// <summary>
        /// Picks the screen for a quick login failure: a biometric result or device status, or an
        /// exception from the token, security attributes or session calls. The first matching case
        /// wins; anything unrecognised is the app error APP017.
        /// </summary>
        private void MapError(T error)
        {
            // Any exception while choosing or showing a screen is logged and swallowed, so
            // MapError never throws to its caller.
            try
            {
                // The tests go by the runtime type of error, so T can be an enum or any exception
                // type; only the first branch that matches runs.
                if (error is BiometricResult result)
                {
                    switch (result)
                    {
                        case BiometricResult.HardwareUnavailable:
                        case BiometricResult.LockedOut:
                            DisplayTemporarilyUnavailableError();
                            break;
                        case BiometricResult.NotEnrolled:
                            DisplayNotEnrolledError();
                            break;
                        case BiometricResult.PermissionDenied:
                            DisplayPermissionDeniedError();
                            break;
                        case BiometricResult.SecurityUpdateRequired:
                            DisplayUpdateRequiredError();
                            break;
                        // Every other result, NoHardware among them, is an app error here, whereas
                        // the enrolment mapping gives NoHardware its own screen.
                        default:
                            ErrorCode = "APP017";
                            DisplayAppError();
                            break;
                    }
                }
                else if (error is BiometricStatus status)
                {
                    switch (status)
                    {
                        case BiometricStatus.HardwareUnavailable:
                        case BiometricStatus.LockedOut:
                            DisplayTemporarilyUnavailableError();
                            break;
                        case BiometricStatus.NotEnrolled:
                            DisplayNotEnrolledError();
                            break;
                        // Only the device status carries a missing passcode; results have no such
                        // case here.
                        case BiometricStatus.PasscodeNotSet:
                            DisplayPasscodeNotSetError();
                            break;
                        case BiometricStatus.PermissionDenied:
                            DisplayPermissionDeniedError();
                            break;
                        case BiometricStatus.SecurityUpdateRequired:
                            DisplayUpdateRequiredError();
                            break;
                        default:
                            ErrorCode = "APP017";
                            DisplayAppError();
                            break;
                    }
                }
                else if (error is OpenIdException openIdException)
                {
                    // A 503 means maintenance, whatever the error string says.
                    if (openIdException.Response?.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        DisplayServiceUnavailableError();
                    }
                    else
                    {
                        // The error is URL-unescaped and lowercased before matching, so
                        // "ACCESS_DENIED" and "access%5Fdenied" both reach the ineligible screen;
                        // a null error becomes an empty string and falls to the default.
                        switch (Uri.UnescapeDataString(openIdException.Error ?? string.Empty).ToLower())
                        {
                            case "access_denied":
                                DisplayIneligibleError();
                                break;
                            case "access_denied_timeout":
                                DisplayTimeoutError();
                                break;
                            default:
                                // Other OpenId errors get the server screen, with the code
                                // GetErrorCode reads from the exception.
                                ErrorCode = GetErrorCode(openIdException);
                                DisplayServerError();
                                break;
                        }
                    }
                }
                else if (error is TokenValidationException)
                {
                    // The cached keys are dropped so the next attempt downloads them again.
                    ErrorCode = "APP015";
                    DisplayServerError();
                    // This runs after the screen is chosen, so a failure deleting the keys is only
                    // logged and the APP015 screen stays.
                    Managers.AuthenticationManager.DeleteJsonWebKeys();
                }
                else if (error is ExpiredCredentialException)
                {
                    DisplayExpiredCredentialError();
                }
                else if (error is OnlineAccessStrengthException)
                {
                    // An identity too weak for online access has its own screen, with no code set
                    // here.
                    DisplayOnlineAccessStrengthError();
                }
                else if (error is SecurityAttributesException securityAttributesException)
                {
                    // The same 503 rule applies as for the sign-in calls; any other status takes
                    // its code from the exception.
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
                else if (error is ISessionException sessionException)
                {
                    // A 401, or either expired-session error, is an expired login.
                    if (sessionException.StatusCode == HttpStatusCode.Unauthorized || sessionException.Error == "A951.29" || sessionException.Error == "A951.30")
                    {
                        // This is the same timeout screen as an access_denied_timeout from
                        // sign-in.
                        DisplayTimeoutError();
                    }
                    else
                    {
                        ErrorCode = GetErrorCode(sessionException);
                        DisplayServerError();
                    }
                }
                else if (error is ISessionUnavailableException)
                {
                    DisplayServiceUnavailableError();
                }
                else if (error is HttpClientException)
                {
                    DisplayNetworkError();
                }
                else
                {
                    // This is also reached when error is null, since no type test matches null.
                    ErrorCode = "APP017";
                    DisplayAppError();
                }
            }
            catch (Exception exception)
            {
                Utilities.ServiceUtilities.Logging.LogError(exception);
            }
        }
    }
}
