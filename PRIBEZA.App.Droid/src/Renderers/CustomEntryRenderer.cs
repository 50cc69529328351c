/*
 * Shows a CustomEntry on Android with a transparent text cursor, limits numeric-keyboard entries
 * to digits and a dot, and puts the caret at the end of the text when the field gains focus while
 * touch exploration is on. Below API 29 the constructor looks up the hidden TextView cursor field
 * through JNI once, and OnElementChanged later writes the drawable into that field. From API 29
 * the public SetTextCursorDrawable call is used instead. Every failure is logged and swallowed, so
 * the entry still renders with default behaviour.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Droid.Renderers;
using PRIBEZA.App.Utilities.ServiceUtilities;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Views.Accessibility;

[assembly: ExportRenderer(typeof(CustomEntry), typeof(CustomEntryRenderer))]
namespace PRIBEZA.App.Droid.Renderers
{
    public class CustomEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// JNI field ID of TextView's int field mCursorDrawableRes; it is looked up only below API
        /// 29 and is read only on that same branch.
        /// </summary>
        private readonly IntPtr _mCursorDrawableResProperty;
        private CustomEntry _entry;

        public CustomEntryRenderer(Context context) : base(context)
        {
            try
            {
                // Below API 29 there is no public setter for the cursor drawable, so the field is
                // reached by reflection; "I" is the JNI signature for int.
                if ((int)Build.VERSION.SdkInt < 29)
                {
                    IntPtr classId = JNIEnv.FindClass(typeof(TextView));
                    _mCursorDrawableResProperty = JNIEnv.GetFieldID(classId, "mCursorDrawableRes", "I");
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }
        
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (Control != null && e.NewElement != null)
                {
                    _entry = e.NewElement as CustomEntry;

                    // set the cursor color
                    if ((int) Build.VERSION.SdkInt >= 29)
                    {
                        Control.SetTextCursorDrawable(Resource.Drawable.cursor_entry_transparent);
                    }
                    else
                    {
                        // Writes the resource ID straight into the native TextView's field, using
                        // the ID resolved in the constructor.
                        JNIEnv.SetField(Control.Handle, _mCursorDrawableResProperty, Resource.Drawable.cursor_entry_transparent);
                    }

                    // set the numeric keyboard
                    if (_entry?.Keyboard == Keyboard.Numeric)
                    {
                        // The listener accepts only the listed characters, e.g. "12.5" is typed
                        // through but "-" or "," keystrokes are dropped.
                        Control.KeyListener = DigitsKeyListener.GetInstance("1234567890.");
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);

                // Only focus changes matter here; every other property is left to the base
                // renderer.
                if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
                {
                    var activity = CrossCurrentActivity.Current.Activity;
                    var accessibilityManager = (AccessibilityManager)activity.GetSystemService(Context.AccessibilityService);

                    // Requires an enabled accessibility manager with touch exploration, a
                    // non-empty text and real focus; e.g. text "123" moves the caret to index 3,
                    // after the last digit.
                    if (accessibilityManager.IsEnabled && accessibilityManager.IsTouchExplorationEnabled &&
                        Control != null && Control.Text.Length > 0 && Control.IsFocused)
                    {
                        Control.SetSelection(Control.Text.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

    }
}
