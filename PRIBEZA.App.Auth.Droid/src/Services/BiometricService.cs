/*
 * Provides strong biometric authentication on Android through AndroidX Biometric. Status asks
 * BiometricManager whether strong authenticators can be used and maps the answer to
 * BiometricStatus. Authenticate shows a BiometricPrompt on the current FragmentActivity and
 * returns a task. The nested AuthenticationCallback completes that task when the prompt reports
 * success or a terminal error. Failed attempts only set a flag, which changes how a later lockout
 * error is reported. Errors are logged and reported as Unknown.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;
using AndroidX.Biometric;
using AndroidX.Fragment.App;

namespace PRIBEZA.App.Auth.Droid.Services
{
    /// <summary>
    /// Provides an implementation of the <see cref="IBiometricService"/>
    /// contract for the Android platform.
    /// </summary>
    internal class BiometricService : IBiometricService
    {
        #region Properties

        /// <summary>
        /// Always empty on this platform.
        /// </summary>
        public string Description => string.Empty;

        /// <summary>
        /// Read each time it is accessed, so it reflects the current device state rather than a
        /// cached one.
        /// </summary>
        public BiometricStatus Status
        {
            get
            {
                try
                {
                    // Uses the application context, so it works without a foreground activity.
                    var manager = BiometricManager.From(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext);
                    // Only strong biometrics count; weaker ones report as unavailable here.
                    switch (manager.CanAuthenticate(BiometricManager.Authenticators.BiometricStrong))
                    {
                        // Everything is good to go.
                        case BiometricManager.BiometricSuccess:
                            return BiometricStatus.Available;
                        // Biometrics hardware are not supported on the device.
                        case BiometricManager.BiometricErrorNoHardware:
                            return BiometricStatus.NotSupported;
                        // Biometrics hardware are currently unavailable.
                        case BiometricManager.BiometricErrorHwUnavailable:
                            return BiometricStatus.HardwareUnavailable;
                        // No biometric credentials are enrolled on the device.
                        case BiometricManager.BiometricErrorNoneEnrolled:
                            return BiometricStatus.UnEnrolled;
                        // Biometrics security update is required.
                        case BiometricManager.BiometricErrorSecurityUpdateRequired:
                            return BiometricStatus.SecurityUpdateRequired;
                        // The biometric status could not be determined.
                        case BiometricManager.BiometricStatusUnknown:
                            // The unknown platform status is reported as UserCanceled, not as
                            // Unknown.
                            return BiometricStatus.UserCanceled;
                        // Something went really wrong, app can rely on own method to authenticate.
                        default:
                            // Any code not listed above, including codes from newer libraries,
                            // becomes Unknown.
                            return BiometricStatus.Unknown;
                    }
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                    // Exceptions from the manager also give Unknown.
                    return BiometricStatus.Unknown;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called to authenticate the device using the biometric platform
        /// factor.
        /// </summary>
        /// <param name="titleText"></param>
        /// <param name="subtitleText"></param>
        /// <param name="fallbackText"></param>
        /// <param name="cancelText"></param>
        /// <returns></returns>
        public Task<BiometricResult> Authenticate(string titleText, string subtitleText, string fallbackText, string cancelText)
        {
            try
            {
                // BiometricPrompt needs a FragmentActivity; any other activity type falls through
                // to Unknown below.
                var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as FragmentActivity;
                if (activity != null)
                {
                    // Completed later by the callback, not in this method.
                    var taskObj = new TaskCompletionSource<BiometricResult>();
                    // A non-blank fallback text becomes the negative button, for example "Use
                    // PIN"; otherwise cancelText is used, such as "Cancel".
                    var negativeButtonText = fallbackText.IsNullOrWhiteSpace() ? cancelText : fallbackText;
                    // Confirmation is not required, so a passive biometric such as face unlock
                    // succeeds without an extra tap.
                    var promptInfo = new BiometricPrompt.PromptInfo.Builder()
                        .SetTitle(titleText)
                        .SetSubtitle(subtitleText)
                        .SetNegativeButtonText(negativeButtonText)
                        .SetConfirmationRequired(false)
                        .SetAllowedAuthenticators(BiometricManager.Authenticators.BiometricStrong)
                        .Build();

                    // The second argument is true when the negative button shows the fallback
                    // text, so pressing it means Fallback rather than Cancel.
                    var biometricPrompt = new BiometricPrompt(activity, new AuthenticationCallback(taskObj, negativeButtonText == fallbackText));
                    biometricPrompt.Authenticate(promptInfo);
                    // This task stays pending until the callback calls TrySetResult.
                    return taskObj.Task;
                }

                // Returned when there is no FragmentActivity, without showing a prompt.
                return Task.FromResult(BiometricResult.Unknown);
            }
            catch (Exception)
            {
                return Task.FromResult(BiometricResult.Unknown);
            }
        }
        #endregion

        #region Implementations

        /// <summary>
        /// Turns prompt callbacks into one BiometricResult for the shared TaskCompletionSource.
        /// </summary>
        private class AuthenticationCallback : BiometricPrompt.AuthenticationCallback
        {
            private readonly TaskCompletionSource<BiometricResult> _taskCompletionSource;
            /// <summary>
            /// Set when the prompt rejects an attempt; the prompt stays open, so it is read only by
            /// a later error.
            /// </summary>
            private bool _hasAttemptedAuthentication;
            private readonly bool _hasFallback;

            internal AuthenticationCallback(TaskCompletionSource<BiometricResult> taskCompletionSource, bool hasFallback)
            {
                try
                {
                    _taskCompletionSource = taskCompletionSource;
                    _hasFallback = hasFallback;
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                }
            }

            public override void OnAuthenticationSucceeded(BiometricPrompt.AuthenticationResult result)
            {
                try
                {
                    base.OnAuthenticationSucceeded(result);
                    // TrySetResult ignores any second completion, so a late callback cannot throw
                    // here.
                    _taskCompletionSource.TrySetResult(BiometricResult.Success);
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                }
            }

            public override void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errorString)
            {
                try
                {
                    base.OnAuthenticationError(errorCode, errorString);
                    BiometricResult res;
                    // Maps platform error codes to BiometricResult; several codes can share one
                    // result.
                    switch (errorCode)
                    {
                        case BiometricPrompt.ErrorNegativeButton:
                            res = _hasFallback ? BiometricResult.Fallback : BiometricResult.Cancel;
                            break;
                        case BiometricPrompt.ErrorTimeout:
                        case BiometricPrompt.ErrorUserCanceled:
                            res = BiometricResult.Cancel;
                            break;
                        case BiometricPrompt.ErrorLockout:
                        case BiometricPrompt.ErrorLockoutPermanent:
                            // A lockout after a rejected attempt in this prompt gives LockedOut. A
                            // lockout with no rejected attempt, meaning it was already active when
                            // the prompt opened, gives LockedOutPermanent.
                            res = _hasAttemptedAuthentication ? BiometricResult.LockedOut : BiometricResult.LockedOutPermanent;
                            break;
                        case BiometricPrompt.ErrorNoBiometrics:
                        case BiometricPrompt.ErrorNoDeviceCredential:
                            res = BiometricResult.UnEnrolled;
                            break;
                        case BiometricPrompt.ErrorHwNotPresent:
                            res = BiometricResult.NotSupported;
                            break;
                        case BiometricPrompt.ErrorSecurityUpdateRequired:
                            res = BiometricResult.SecurityUpdateRequired;
                            break;
                        case BiometricPrompt.ErrorHwUnavailable:
                        // A system-cancelled prompt is reported as hardware unavailable.
                        case BiometricPrompt.ErrorCanceled:
                            res = BiometricResult.HardwareUnavailable;
                            break;
                        default:
                            res = BiometricResult.Unknown;
                            break;
                    }

                    _taskCompletionSource.TrySetResult(res);
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                }
            }

            public override void OnAuthenticationFailed()
            {
                try
                {
                    base.OnAuthenticationFailed();
                    // Does not complete the task; the user may retry in the same prompt.
                    _hasAttemptedAuthentication = true;
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                }
            }
        }
        #endregion
    }
}
