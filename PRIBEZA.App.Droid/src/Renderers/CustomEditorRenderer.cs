/*
 * Points the editor's text cursor at the CursorBackground drawable. On API 29 and later,
 * OnElementChanged uses SetTextCursorDrawable. Below 29, the constructor looks up TextView's
 * mCursorDrawableRes int field through JNI, and OnElementChanged writes the resource id into it.
 * The field id is only looked up below 29, so both version checks must stay in step.
 */
using System;
using Android.Content;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using Xamarin.Forms.Platform.Android;

namespace PRIBEZA.App.Droid.Renderers
{
    public class CustomEditorRenderer : EditorRenderer
    {
        private CustomEditor _editor;
        private readonly IntPtr _mCursorDrawableResProperty; 

        public CustomEditorRenderer(Context context) : base(context)
        {
            try
            {
                if ((int)Android.OS.Build.VERSION.SdkInt < 29) //Older approach to cursor color uses field on object from JNI which is deprecated in later versions
                {
                    IntPtr _textViewClass = Android.Runtime.JNIEnv.FindClass(typeof(Android.Widget.TextView));
                    // "I" is the JNI type signature for an int field.
                    _mCursorDrawableResProperty = Android.Runtime.JNIEnv.GetFieldID(_textViewClass, "mCursorDrawableRes", "I");
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (Control != null && e.NewElement != null)
                {
                    _editor = e.NewElement as CustomEditor;

                    if ((int)Android.OS.Build.VERSION.SdkInt >= 29) //Android 10 uses a new method for cursor and it works
                    {
                        Control.SetTextCursorDrawable(Resource.Drawable.CursorBackground);
                    }
                    else //Works for earlier versions
                    {
                        // Writes the drawable's resource id straight into the native widget's
                        // field through its handle.
                        Android.Runtime.JNIEnv.SetField(Control.Handle, _mCursorDrawableResProperty, Resource.Drawable.CursorBackground);
                    }
                }
            } 
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }
    }
}
