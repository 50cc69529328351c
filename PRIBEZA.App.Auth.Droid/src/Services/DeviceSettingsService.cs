using System;
using Android.App;
using Android.Content;
using Android.OS;
using PRIBEZA.App.Auth.Services.Interfaces;
using Application = Android.App.Application;

namespace PRIBEZA.App.Auth.Droid.Services
{
	internal class DeviceSettingsService : IDeviceSettingsService
	{
		#region Methods

		public void ShowBiometricSettings()
		{
			try
			{
				Intent intent = new Intent();
				// NewTask is required because the activity is started from the application
				// context, not an activity.
				intent.SetFlags(ActivityFlags.NewTask);
				// This is the standardized action to launch the biometric enrollment screen
				// in API Level 30 (Android 11.0). Introduced BIOMETRIC_STRONG to
				// allow all types of biometric authentication.
				// https://developer.android.com/reference/android/provider/Settings.html#ACTION_BIOMETRIC_ENROLL
				if ((int)Build.VERSION.SdkInt >= 30)
				{
					intent.SetAction(Android.Provider.Settings.ActionBiometricEnroll);
					// Requests enrollment of any biometric strength the device accepts; this value
					// is passed as given.
					intent.PutExtra("android.provider.extra.BIOMETRIC_AUTHENTICATORS_ALLOWED", 15);
					Application.Context.StartActivity(intent);
				}
				// This allows users to enroll fingerprint and face unlock credentials for the app.
				// https://developer.android.com/reference/android/provider/Settings.html#ACTION_FINGERPRINT_ENROLL
				else if ((int)Build.VERSION.SdkInt >= 28)
				{
					intent.SetAction(Android.Provider.Settings.ActionFingerprintEnroll);
					Application.Context.StartActivity(intent);
				}
				// Opens security settings page
				else
				{
					intent.SetAction(Android.Provider.Settings.ActionSettings);
					Application.Context.StartActivity(intent);
				}
			}
			catch
			{
				// Open the generic Settings.
				Intent intent = new Intent(Android.Provider.Settings.ActionSettings);
				intent.SetFlags(ActivityFlags.NewTask);
				Application.Context.StartActivity(intent);
			}
		}

		public void ShowAppSettings()
		{
			// Not supported on this platform; calling it throws.
			throw new NotImplementedException();
		}
		#endregion
	}
}
