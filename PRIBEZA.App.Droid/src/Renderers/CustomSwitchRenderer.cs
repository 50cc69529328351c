/*
 * Keeps an Android switch's thumb and track colors in step with a CustomSwitch's enabled state,
 * its toggle state and its four color properties, and speaks the switch's on or off text when it
 * is toggled. OnElementPropertyChanged runs the base handling first, then recolors through
 * UpdateSwitchColors whenever one of the listed properties changes. On Android 10 (API 29) the
 * track color is applied a short moment later on the main thread, as a color filter rather than a
 * tint.
 */
using PRIBEZA.App.Controls;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.Content;
using Android.Graphics;
using System.Threading.Tasks;
using Android.OS;
using PRIBEZA.App.Utilities.ServiceUtilities;
using Switch = Xamarin.Forms.Switch;

namespace PRIBEZA.App.Droid.Renderers
{
    public class CustomSwitchRenderer : SwitchRenderer
    {
        /// <summary>
        /// Delay in milliseconds before the deferred track color is applied on Android 10.
        /// </summary>
        private const int MS_WAIT_TO_REPAINT = 20;
        private CustomSwitch _customSwitch;

        public CustomSwitchRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);

                var propertyName = e.PropertyName;

                // Enabled and toggled state are listed because they decide which color pair
                // applies, not only the color values themselves.
                var colorPropertiesChanged = new[]
                {
                    VisualElement.IsEnabledProperty.PropertyName,
                    Switch.IsToggledProperty.PropertyName,
                    Switch.OnColorProperty.PropertyName,
                    CustomSwitch.OnThumbColorProperty.PropertyName,
                    CustomSwitch.OffColorProperty.PropertyName,
                    CustomSwitch.OffThumbColorProperty.PropertyName
                };

                if (colorPropertiesChanged.Any(hp => hp == propertyName))
                {
                    UpdateSwitchColors();
                }

                if (propertyName == Switch.IsToggledProperty.PropertyName)
                {
                    _customSwitch = (CustomSwitch)Element;
                    // Announces OnText when the switch turns on and OffText when it turns off;
                    // this runs after recoloring, so both happen on the same change.
                    AnnounceForAccessibility(_customSwitch.IsToggled ? _customSwitch.OnText : _customSwitch.OffText);
                }
            }
            catch (Exception exception)
            {
                Logging.LogError(exception);
            }
        }

        private void UpdateSwitchColors()
        {
            var customSwitch = (CustomSwitch)Element;

            // A disabled switch always shows the off thumb and track colors, whether or not it is
            // toggled.
            if (customSwitch.IsEnabled)
            {
                if (customSwitch.IsToggled)
                {
                    Control.ThumbDrawable.Current.SetTint(customSwitch.OnThumbColor.ToAndroid());

                    if (Build.VERSION.SdkInt == BuildVersionCodes.Q)
                    {
                        WaitToUpdateTrackColor(customSwitch, customSwitch.OnColor.ToAndroid());
                    }
                    else
                    {
                        Control.TrackDrawable.Current.SetTint(customSwitch.OnColor.ToAndroid());
                    }
                }
                else
                {
                    Control.ThumbDrawable.Current.SetTint(customSwitch.OffThumbColor.ToAndroid());
                    Control.TrackDrawable.Current.SetTint(customSwitch.OffColor.ToAndroid());
                }
            }
            else
            {
                Control.ThumbDrawable.Current.SetTint(customSwitch.OffThumbColor.ToAndroid());

                if (Build.VERSION.SdkInt == BuildVersionCodes.Q)
                {
                    WaitToUpdateTrackColor(customSwitch, customSwitch.OffColor.ToAndroid());
                }
                else
                {
                    Control.TrackDrawable.Current.SetTint(customSwitch.OffColor.ToAndroid());
                }
            }
            // Both drawables use SrcIn, so the tint color is drawn only where the drawable itself
            // has content, keeping its shape.
            Control.ThumbDrawable.Current.SetTintMode(PorterDuff.Mode.SrcIn);
            Control.TrackDrawable.Current.SetTintMode(PorterDuff.Mode.SrcIn);
        }

        private void WaitToUpdateTrackColor(CustomSwitch customSwitch, Android.Graphics.Color toAndroid)
        {
            // The work is posted to the main thread and awaited there, so UpdateSwitchColors
            // returns before the track changes; the filter goes onto whatever track drawable is
            // current after the 20 ms wait.
            Device.BeginInvokeOnMainThread(async () => {

                await Task.Delay(MS_WAIT_TO_REPAINT);
                Control.TrackDrawable.Current.SetColorFilter(
                new PorterDuffColorFilter(
                    toAndroid, PorterDuff.Mode.SrcIn));

            }); 
        }
    }
}
