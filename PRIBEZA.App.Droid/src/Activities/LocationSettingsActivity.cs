/*
 * Checks whether device location is on at high accuracy, reports a yes/no through the static
 * Completed event, and then closes without animation. OnCreate asks the Play services settings
 * client to check a high-accuracy request. OnComplete then does one of two things: it starts the
 * system resolution dialog, whose outcome comes back through OnActivityResult, or it passes the
 * states it received to HandleResult. HandleResult asks LocationManager directly when no states
 * are available, and Finish(bool) raises Completed before closing. Callers subscribe to the static
 * event before starting the activity, and the sender passed is null.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Content.PM;
using Android.Gms.Location;
using Android.Gms.Tasks;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using PRIBEZA.App.Utilities.ServiceUtilities;
using AndroidX.Core.Location;
using LocationRequest = Android.Gms.Location.LocationRequest;

namespace PRIBEZA.App.Droid.Activities
{
    [Activity(Label = "", Theme = "@android:style/Theme.Translucent.NoTitleBar")]
    public class LocationSettingsActivity : Activity, IOnCompleteListener
    {
        /// <summary>
        /// Static, so handlers stay attached across activity instances until they are removed.
        /// </summary>
        public static event EventHandler<LocationSettingsEventArgs> Completed;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // The check is made against a high-accuracy request, so a device with location on
                // but only in a lower-accuracy mode can fail it.
                var locationRequest = LocationRequest.Create().SetPriority(LocationRequest.PriorityHighAccuracy);
                var locationSettingsRequest = new LocationSettingsRequest.Builder().AddLocationRequest(locationRequest).Build();
                var settingsClient = LocationServices.GetSettingsClient(this);
                settingsClient.CheckLocationSettings(locationSettingsRequest).AddOnCompleteListener(this);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public void OnComplete(Task task)
        {
            try
            {
                // A resolvable failure means the user can fix the settings; resolving it opens a
                // system dialog whose result arrives in OnActivityResult with request code 0.
                var exception = task.Exception as ResolvableApiException;

                if (exception != null)
                {
                    exception.StartResolutionForResult(this, 0);
                }
                else
                {
                    LocationSettingsStates settings = null;
                    if (task.IsSuccessful)
                    {
                        var result = task.Result;
                        // Stays null when the check failed without a resolvable exception or the
                        // result is not a LocationSettingsResponse, which sends HandleResult to
                        // its manual check.
                        settings = result?.JavaCast<LocationSettingsResponse>()?.LocationSettingsStates;
                    }
                    HandleResult(settings);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // States are read from the resolution dialog's result intent; if none can be
                // extracted, HandleResult falls back to the manual check.
                var locationSettingsStates = LocationSettingsStates.FromIntent(data);

                HandleResult(locationSettingsStates);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void HandleResult(LocationSettingsStates settings)
        {
            if (settings != null)
            {
                // Both conditions must hold: location is present on the device and usable for the
                // requested accuracy.
                if (settings.IsLocationPresent && settings.IsLocationUsable)
                {
                    Finish(true);
                }
                else
                {
                    Finish(false);
                }
                return;
            }

            // to verify settings, we need to do manual check
            var result = true;

            // If the location service cannot be obtained, result keeps its default of true.
            if (GetSystemService(LocationService) is LocationManager locationManager)
            {
                result = LocationManagerCompat.IsLocationEnabled(locationManager);
            }

            Finish(result);
        }

        /// <summary>
        /// Any error is logged and reported as Enabled = true, the same outcome as a passing check.
        /// </summary>
        private void HandleException(Exception ex)
        {
            Logging.LogError(ex);
            Finish(true);
        }

        private void Finish(bool enabled)
        {
            Completed?.Invoke(null, new LocationSettingsEventArgs { Enabled = enabled });
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
            // Passing 0 for both animations closes the translucent activity with no transition.
            OverridePendingTransition(0, 0);
        }
    }

    public class LocationSettingsEventArgs : EventArgs
    {
        public bool Enabled { get; set; }
    }
}
