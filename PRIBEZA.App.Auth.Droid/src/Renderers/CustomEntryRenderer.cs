/*
 * Makes every Xamarin.Forms Entry on Android show a transparent background and a custom cursor
 * drawable. It also moves the caret to the end when the entry gains focus while touch exploration
 * is on. Below API 29 there is no public cursor setter, so the constructor looks up the TextView
 * field mCursorDrawableRes through JNI. OnElementChanged then writes the drawable id into that
 * field. From API 29 it calls SetTextCursorDrawable instead. Errors are logged and do not
 * propagate.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views.Accessibility;
using Android.Widget;
using PRIBEZA.App.Auth.Utilities;
using Plugin.CurrentActivity;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Entry), typeof(PRIBEZA.App.Auth.Droid.Renderers.CustomEntryRenderer))]
namespace PRIBEZA.App.Auth.Droid.Renderers
{
	internal class CustomEntryRenderer : EntryRenderer
	{
		#region Fields

		/// <summary>
		/// JNI field id, looked up only below API 29; it stays zero on newer systems, where it is
		/// never read.
		/// </summary>
		private readonly IntPtr _mCursorDrawableResProperty;
		#endregion

		#region Constructors

		public CustomEntryRenderer(Context context) : base(context)
		{
			try
			{
				if ((int)Build.VERSION.SdkInt < 29)
				{
					IntPtr textViewClass = JNIEnv.FindClass(typeof(TextView));
					// The "I" signature means the field is an int holding a drawable resource id.
					_mCursorDrawableResProperty = JNIEnv.GetFieldID(textViewClass, "mCursorDrawableRes", "I");
				}
			}
			catch (Exception ex)
			{
				ServiceUtilities.Logging.LogError(ex);
			}
		}
		#endregion

		#region Methods

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
		{
			try
			{
				base.OnElementChanged(e);
				if (Control != null && e.NewElement != null)
				{
					Control.SetBackgroundColor(Color.Transparent);
					if ((int)Build.VERSION.SdkInt >= 29)
					{
						Control.SetTextCursorDrawable(Resource.Drawable.CustomEntryCursor);
					}
					else
					{
						// Writes the resource id straight into the hidden TextView field, using
						// the id looked up in the constructor.
						JNIEnv.SetField(Control.Handle, _mCursorDrawableResProperty, Resource.Drawable.CustomEntryCursor);
					}
				}
			}
			catch (Exception ex)
			{
				ServiceUtilities.Logging.LogError(ex);
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				base.OnElementPropertyChanged(sender, e);
				// Only focus changes are handled; all other property changes go to the base class
				// alone.
				if (e.PropertyName == Xamarin.Forms.VisualElement.IsFocusedProperty.PropertyName)
				{
					var currentActivity = CrossCurrentActivity.Current.Activity;
					var acc = (AccessibilityManager)currentActivity.GetSystemService(Context.AccessibilityService);
					// All five conditions must hold. With text "abc" in a focused entry and touch
					// exploration on, the selection moves to index 3, after the last character.
					if (acc.IsEnabled && acc.IsTouchExplorationEnabled && Control != null && Control.Text.Length > 0 && Control.IsFocused)
					{
						Control.SetSelection(Control.Text.Length);
					}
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
