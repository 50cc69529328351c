/*
 * Makes the native control of a Xamarin.Forms Picker transparent on Android, once when an element
 * is attached and the control exists. Errors are logged.
 */
using System;
using Android.Content;
using Android.Graphics;
using PRIBEZA.App.Auth.Utilities;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace PRIBEZA.App.Auth.Droid.Renderers
{
	internal class CustomPickerRenderer : PickerRenderer
	{
		#region Constructors

		public CustomPickerRenderer(Context context) : base(context)
		{
		}
		#endregion

		#region Methods

		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Picker> e)
		{
			try
			{
				base.OnElementChanged(e);
				if (e.NewElement != null && Control != null)
				{
					Control.SetBackgroundColor(Color.Transparent);
				}
			}
			catch (Exception ex)
			{
				ServiceUtilities.Logging.LogError(ex);
			}
		}
		#endregion
	}
}
