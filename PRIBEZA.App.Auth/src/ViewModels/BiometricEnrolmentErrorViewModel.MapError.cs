/*
 * Turns a failed quick login set up into the screen and error code shown to the user. The runtime
 * type of the error picks the branch: device statuses and biometric results map to device screens,
 * and credential service failures map to timeout or server screens. Transport faults go to the
 * network screen and anything else to APP012. A missing enrolment or passcode also starts a
 * subscription for changes.
 */
using System;
using System.Net;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Services.Interfaces;

namespace PRIBEZA.App.Auth.ViewModels
{
    internal partial class BiometricEnrolmentErrorViewModel<T>
    {
        /// <summary>
        /// Picks the screen for a quick login set up that failed: a device status or biometric
        /// result, or an exception while issuing the credentials. For a missing enrolment or
        /// passcode the screen closes itself once the user has fixed it in Settings. Anything
        /// unrecognised is the app error APP012.
        /// </summary>
        private void MapError(T error)
        {
            // Failures while mapping are logged and swallowed, so the caller never sees them.
            try
            {
                // Status is tested before result, but they are separate enum types, so their order
                // does not matter; T decides which branch can match.
                if (error is BiometricStatus status)
                {
                    switch (status)
                    {
                        case BiometricStatus.NotEnrolled:
                            DisplayNotEnrolledError();
                            // This passes true, against false for a missing passcode; the flag is
                            // the only difference between the two subscriptions.
                            SubscribeForChanges(true);
                            break;
                        case BiometricStatus.PasscodeNotSet:
                            DisplayPasscodeNotSetError();
                            SubscribeForChanges(false);
                            break;
                        case BiometricStatus.HardwareUnavailable:
                        // NoHardware has its own screen here, unlike the quick login error
                        // mapping, where it falls to APP017.
                        case BiometricStatus.NoHardware:
                            DisplayHardwareUnavailableError();
                            break;
                        case BiometricStatus.LockedOut:
                            DisplayTemporarilyUnavailableError();
                            break;
                        case BiometricStatus.PermissionDenied:
                            DisplayPermissionDeniedError();
                            break;
                        case BiometricStatus.SecurityUpdateRequired:
                            DisplayUpdateRequiredError();
                            break;
                        // Any other status, Enrolled or Unknown among them, is the app error
                        // APP012.
                        default:
                            ErrorCode = "APP012";
                            DisplayAppError();
                            break;
                    }
                }
                else if (error is BiometricResult result)
                {
                    switch (result)
                    {
                        // Results have no passcode case, unlike the statuses above.
                        case BiometricResult.NotEnrolled:
                            DisplayNotEnrolledError();
                            SubscribeForChanges(true);
                            break;
                        case BiometricResult.HardwareUnavailable:
                        case BiometricResult.NoHardware:
                            DisplayHardwareUnavailableError();
                            break;
                        case BiometricResult.LockedOut:
                            DisplayTemporarilyUnavailableError();
                            break;
                        case BiometricResult.PermissionDenied:
                            DisplayPermissionDeniedError();
                            break;
                        case BiometricResult.SecurityUpdateRequired:
                            DisplayUpdateRequiredError();
                            break;
                        // Successful, Cancelled and any other result fall here.
                        default:
                            ErrorCode = "APP012";
                            DisplayAppError();
                            break;
                    }
                }
                else if (error is CredentialServiceException credentialServiceException)
                {
                    // A 401 means the login's access token has expired.
                    if (credentialServiceException.Response?.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        DisplayTimeoutError();
                    }
                    else
                    {
                        // Unlike the sign-in errors, a 503 is not singled out here; it gets the
                        // server screen with its code from GetErrorCode.
                        ErrorCode = GetErrorCode(credentialServiceException);
                        DisplayServerError();
                    }
                }
                else if (error is HttpClientException)
                {
                    DisplayNetworkError();
                }
                else
                {
                    // This is also reached when error is null, as no type test matches null.
                    ErrorCode = "APP012";
                    DisplayAppError();
                }
            }
            catch (Exception ex)
            {
                Utilities.ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}
