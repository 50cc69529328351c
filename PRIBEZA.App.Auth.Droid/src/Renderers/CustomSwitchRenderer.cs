/*
 * Extends the AppCompat switch renderer to tint the thumb and track from CustomSwitch's colors and
 * to announce its on or off text. Each change to the enabled state, the toggle state or any of the
 * color properties triggers a recolor. A toggle change then also announces OnText or OffText.
 * Enabled and toggled uses OnThumbColor and OnColor; every other state uses OffThumbColor and
 * OffColor. On API level Q, the track color in the enabled-toggled and disabled cases is applied
 * after a short delay as a color filter instead of a tint.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Utilities.ServiceUtilities;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Color = Android.Graphics.Color;

namespace PRIBEZA.App.Auth.Droid.Renderers
{
   internal class CustomSwitchRenderer : Xamarin.Forms.Platform.Android.AppCompat.SwitchRenderer
   {
      /// <summary>
      /// Delay in milliseconds before the track color is applied on API level Q.
      /// </summary>
      const int MS_WAIT_TO_REPAINT = 20;

      /// <summary>
      /// Reassigned from Element on every property change and read only for the accessibility
      /// announcement.
      /// </summary>
      CustomSwitch _customSwitch;

      public CustomSwitchRenderer(Context context) : base(context)
      {
      }

      protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         try
         {
            base.OnElementPropertyChanged(sender, e);

            var propertyName = e.PropertyName;
            var handleProperties = new[]
            {
               VisualElement.IsEnabledProperty.PropertyName,
               Xamarin.Forms.Switch.IsToggledProperty.PropertyName,
               Xamarin.Forms.Switch.OnColorProperty.PropertyName,
               CustomSwitch.OnThumbColorProperty.PropertyName,
               CustomSwitch.OffColorProperty.PropertyName,
               CustomSwitch.OffThumbColorProperty.PropertyName
            };

            // Exact string comparison against the names above; unrelated properties skip
            // recoloring.
            if (handleProperties.Any(hp => hp == propertyName))
               UpdateSwitchColors();

            // _customSwitch is taken from the current element before a toggle is announced.
            _customSwitch = Element as CustomSwitch;
            // For example, toggling on announces OnText and toggling off announces OffText.
            if (e.PropertyName == Xamarin.Forms.Switch.IsToggledProperty.PropertyName)
               AnnounceForAccessibility(_customSwitch.IsToggled ? _customSwitch.OnText : _customSwitch.OffText);
         }
         catch (Exception ex)
         {
            Logging.LogError(ex);
         }
      }

      void UpdateSwitchColors()
      {
         // A hard cast, so a non-CustomSwitch element throws here, and OnElementPropertyChanged
         // catches and logs it.
         var customSwitch = (CustomSwitch)Element;

         if (customSwitch.IsEnabled)
         {
            if (customSwitch.IsToggled)
            {
               Control.ThumbDrawable.Current.SetTint(customSwitch.OnThumbColor.ToAndroid());

               // Android 10 has a known repainting issue https://issuetracker.google.com/issues/131818863
               if (Build.VERSION.SdkInt == BuildVersionCodes.Q)
                  WaitToUpdateTrackColor(customSwitch, customSwitch.OnColor.ToAndroid());
               else
                  Control.TrackDrawable.Current.SetTint(customSwitch.OnColor.ToAndroid());
            }
            else
            {
               // In the enabled-but-off case, the track is tinted immediately on every API level.
               Control.ThumbDrawable.Current.SetTint(customSwitch.OffThumbColor.ToAndroid());
               Control.TrackDrawable.Current.SetTint(customSwitch.OffColor.ToAndroid());
            }
         }
         else
         {
            Control.ThumbDrawable.Current.SetTint(customSwitch.OffThumbColor.ToAndroid());

            // Android 10 has a known repainting issue https://issuetracker.google.com/issues/131818863
            if (Build.VERSION.SdkInt == BuildVersionCodes.Q)
               WaitToUpdateTrackColor(customSwitch, customSwitch.OffColor.ToAndroid());
            else
               Control.TrackDrawable.Current.SetTint(customSwitch.OffColor.ToAndroid());
         }

         // SrcIn replaces each drawable's colors with the tint while keeping the drawable's own
         // alpha shape.
         Control.ThumbDrawable.Current.SetTintMode(PorterDuff.Mode.SrcIn);
         Control.TrackDrawable.Current.SetTintMode(PorterDuff.Mode.SrcIn);
      }

      void WaitToUpdateTrackColor(CustomSwitch customSwitch, Color toAndroid)
      {
         // Posted to the main thread, then awaited for MS_WAIT_TO_REPAINT before Control is read,
         // so the filter lands on the current track drawable after the platform's own redraw.
         Device.BeginInvokeOnMainThread(
            async () =>
            {
               await Task.Delay(MS_WAIT_TO_REPAINT);
               Control.TrackDrawable.Current.SetColorFilter(new PorterDuffColorFilter(toAndroid,
                                                                                      PorterDuff.Mode.SrcIn));
            });
      }
   }
}
