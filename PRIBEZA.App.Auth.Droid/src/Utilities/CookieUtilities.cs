/*
 * Clears all WebView cookies and then runs an action. The action is wrapped in a Java
 * IValueCallback that CookieManager calls when removal finishes. Errors are logged.
 */
using System;
using Android.Webkit;
using PRIBEZA.App.Auth.Utilities;

namespace PRIBEZA.App.Auth.Droid.Utilities
{
	internal static class CookieUtilities
	{
		internal static void RemoveAllCookies(Action action)
		{
			try
			{
				var callBack = new ValueCallback(action);
				CookieManager.Instance.RemoveAllCookies(callBack);
			}
			catch (Exception ex)
			{
				ServiceUtilities.Logging.LogError(ex);
			}
		}

		#region Implementations

		/// <summary>
		/// Derives from Java.Lang.Object so it can be passed to the Java CookieManager as a
		/// callback.
		/// </summary>
		private class ValueCallback : Java.Lang.Object, IValueCallback
		{
			private readonly Action _action;

			public ValueCallback(Action action)
			{
				try
				{
					_action = action;
				}
				catch (Exception ex)
				{
					ServiceUtilities.Logging.LogError(ex);
				}
			}

			/// <summary>
			/// The value from the platform is ignored; only completion is signalled, and a null
			/// action is skipped.
			/// </summary>
			public void OnReceiveValue(Java.Lang.Object value)
			{
				try
				{
					_action?.Invoke();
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
