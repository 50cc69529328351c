/*
 * Installs or updates the platform security provider through Play services and reports a
 * SecurityProviderStatus through the static Completed event. OnCreate starts the asynchronous
 * install, and a successful install reports Success. A user-resolvable failure shows the Play
 * services error dialog instead. If that dialog's resolution leaves Play services available,
 * _retryInstall makes OnResume try the install again. Otherwise, and also when the dialog is
 * cancelled, the availability code is mapped through GetSecurityProviderStatus and reported,
 * followed by Finish.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Security;
using Android.OS;
using Android.Runtime;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Droid.Activities
{
    [Activity(Label = "", Theme = "@android:style/Theme.Translucent.NoTitleBar")]
    public class SecurityProviderActivity : Activity, ProviderInstaller.IProviderInstallListener, IDialogInterfaceOnCancelListener
    {
        /// <summary>
        /// Set in OnActivityResult and cleared in OnResume once the retry is started, so each
        /// successful resolution causes one new install attempt.
        /// </summary>
        private bool _retryInstall;
        public static event EventHandler<SecurityProviderEventArgs> Completed;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                ProviderInstaller.InstallIfNeededAsync(this, this);
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                if (_retryInstall)
                {
                    ProviderInstaller.InstallIfNeededAsync(this, this);
                    _retryInstall = false;
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Play services availability is checked again once the error dialog's resolution
                // returns.
                var statusCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
                if (statusCode == ConnectionResult.Success)
                {
                    // The retry is left to OnResume, which runs after this callback; no status is
                    // reported yet, so the activity stays open.
                    _retryInstall = true;
                    return;
                }
                Completed?.Invoke(null, new SecurityProviderEventArgs {Status = GetSecurityProviderStatus(statusCode)});
                Finish();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public void OnProviderInstalled()
        {
            try
            {
                Completed?.Invoke(null, new SecurityProviderEventArgs {Status = SecurityProviderStatus.Success});
                Finish();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public void OnProviderInstallFailed(int errorCode, Intent recoveryIntent)
        {
            try
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(errorCode))
                {
                    AnalyticsUtilities.SendAppStartUpEvent();
                    // The dialog uses request code 0, so its resolution returns to
                    // OnActivityResult. This activity is also the cancel listener, so dismissing
                    // the dialog reaches OnCancel.
                    var errorDialog = GoogleApiAvailability.Instance.GetErrorDialog(this, errorCode, 0, this);
                    errorDialog.Show();
                    return;
                }

                // For errors the user cannot fix, the current availability code decides the
                // reported status.
                var statusCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
                Completed?.Invoke(null, new SecurityProviderEventArgs { Status = GetSecurityProviderStatus(statusCode) });
                Finish();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public void OnCancel(IDialogInterface dialog)
        {
            try
            {
                // Cancelling the error dialog reports the mapped availability status and ends the
                // flow without a retry.
                var statusCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
                Completed?.Invoke(null, new SecurityProviderEventArgs { Status = GetSecurityProviderStatus(statusCode) });
                Finish();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Zero animations close the translucent activity without a transition.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
            OverridePendingTransition(0, 0);
        }

        /// <summary>
        /// Maps a Play services availability code to a status; any code not listed, including
        /// Success, becomes Timeout. Example: a non-resolvable install failure while Play services
        /// reports Success is reported as Timeout.
        /// </summary>
        private SecurityProviderStatus GetSecurityProviderStatus(int statusCode)
        {
            switch (statusCode)
            {
                case ConnectionResult.ServiceMissing:
                    return SecurityProviderStatus.ServiceMissing;
                case ConnectionResult.ServiceUpdating:
                    return SecurityProviderStatus.ServiceUpdating;
                case ConnectionResult.ServiceVersionUpdateRequired:
                    return SecurityProviderStatus.ServiceUpdateRequired;
                case ConnectionResult.ServiceDisabled:
                    return SecurityProviderStatus.ServiceDisabled;
                case ConnectionResult.ServiceInvalid:
                    return SecurityProviderStatus.ServiceInvalid;
                default:
                    return SecurityProviderStatus.Timeout;
            }
        }
    }

    /// <summary>
    /// Carries the status passed to Completed handlers.
    /// </summary>
    public class SecurityProviderEventArgs : EventArgs
    {
        public SecurityProviderStatus Status { get; set; }
    }
}
