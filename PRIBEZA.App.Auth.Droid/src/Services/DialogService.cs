/*
 * Shows and hides a full-screen, non-cancellable loading dialog on Android, with an optional text
 * label. The dialog is kept in a field between calls. Both methods post their work to the main
 * thread, so calls from any thread run there in the order posted.
 */
using System;
using Android.App;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;

namespace PRIBEZA.App.Auth.Droid.Services
{
	/// <summary>
	/// Provides an implementation of the <see cref="IDialogService"/> contract
	/// for the Android platform.
	/// </summary>
	internal class DialogService : IDialogService
	{
		#region Fields

		/// <summary>
		/// Holds the dialog created by the latest ShowLoadingOverlay; it is cleared by
		/// HideLoadingOverlay.
		/// </summary>
		private Dialog _progressDialog;
		#endregion

		#region Methods

		public void ShowLoadingOverlay(string loadingText)
		{
			ServiceUtilities.MainThread.BeginInvokeOnMainThread(() =>
			{
				try
				{
					// Each call builds a new dialog; if Show runs twice before Hide, only the
					// second dialog is held here.
					_progressDialog = new Dialog(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Resource.Style.ProgressDialogTheme);
					// Touching outside the dialog and pressing back both leave it open, so only
					// HideLoadingOverlay closes it.
					_progressDialog.SetCanceledOnTouchOutside(false);
					_progressDialog.SetCancelable(false);
					_progressDialog.SetContentView(Resource.Layout.ProgressDialog);
					var loadingLabel = _progressDialog.FindViewById<global::Android.Widget.TextView>(Resource.Id.progressLabel);
					// Blank text hides the label entirely instead of showing an empty line.
					if (loadingText.IsNullOrWhiteSpace())
					{
						loadingLabel.Visibility = global::Android.Views.ViewStates.Gone;
					}
					else
					{
						loadingLabel.Text = loadingText;
					}
					_progressDialog.Show();
				}
				catch (Exception ex)
				{
					ServiceUtilities.Logging.LogError(ex);
				}
			});
		}

		public void HideLoadingOverlay()
		{
			ServiceUtilities.MainThread.BeginInvokeOnMainThread(() =>
			{
				try
				{
					// Hiding when nothing is shown does nothing.
					if (_progressDialog != null)
					{
						_progressDialog.Dismiss();
						_progressDialog = null;
					}
				}
				catch (Exception ex)
				{
					ServiceUtilities.Logging.LogError(ex);
				}
			});
		}
		#endregion
	}
}
