/*
 * Renders a Xamarin.Forms CustomSlider as an Android SeekBar with a gradient track, value labels,
 * and a thumb image that shows the current value. The SeekBar runs on a 0–1000 progress scale,
 * which is mapped to whole-number slider values and back. The thumb is a marker image loaded from
 * an embedded SVG, with the current value drawn onto it. The minimum, middle and maximum labels
 * are painted below the track. When TalkBack is on, the renderer changes key steps and
 * announcements. The file also holds an accessibility delegate that reports each event type to a
 * handler.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views.Accessibility;
using Android.Widget;
using PRIBEZA.App.Droid.Extensions;
using PRIBEZA.App.Utilities.ServiceUtilities;
using FFImageLoading;
using Plugin.CurrentActivity;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;
using SeekBar = Android.Widget.SeekBar;
using Color = Android.Graphics.Color;
using AbsSeekBar = Android.Widget.AbsSeekBar;
using AColor = Android.Graphics.Color;
using Bitmap = Android.Graphics.Bitmap;
using Canvas = Android.Graphics.Canvas;
using ClipDrawable = Android.Graphics.Drawables.ClipDrawable;
using ClipDrawableOrientation = Android.Graphics.Drawables.ClipDrawableOrientation;
using Formsandroid = Xamarin.Forms.Platform.Android;
using GravityFlags = Android.Views.GravityFlags;
using Paint = Android.Graphics.Paint;
using ViewCompat = AndroidX.Core.View.ViewCompat;
using View = Android.Views.View;

namespace PRIBEZA.App.Droid.Renderers
{
    /// <summary>
    /// Carries the RadioButton that an accessibility event relates to, so a handler can tell which
    /// button raised it.
    /// </summary>
    internal class RadioButtonEventArgs : EventArgs
    {
        public RadioButton RadioButton { get; }
        public RadioButtonEventArgs(RadioButton radioButton)
        {
            RadioButton = radioButton;
        }
    }

    /// <summary>
    /// Hands every accessibility event from its host to a handler, passing the event type, boxed as
    /// an int, as the sender. ViewFocused events are not forwarded to the base implementation, but
    /// the handler still receives them.
    /// </summary>
    class CustomSegmentedControlAccessibilityDelegate : AndroidX.Core.View.AccessibilityDelegateCompat
    {
        private readonly EventHandler<RadioButtonEventArgs> _accessibilityEventHandler;
        private readonly RadioButtonEventArgs _radioButtonEventArgs;

        public CustomSegmentedControlAccessibilityDelegate(EventHandler<RadioButtonEventArgs> accessibilityEventHandler, RadioButtonEventArgs radioButtonEventArgs)
        {
            _accessibilityEventHandler = accessibilityEventHandler;
            _radioButtonEventArgs = radioButtonEventArgs;
        }

        public override void SendAccessibilityEvent(View host, [GeneratedEnum] int eventType)
        {
            if (eventType != (int)AccessibilityEventType.ViewFocused)
                base.SendAccessibilityEvent(host, eventType);

            _accessibilityEventHandler?.Invoke(eventType, _radioButtonEventArgs);
        }
    }

    public class CustomSliderRenderer : SliderRenderer
    {
        #region Properties

        private const int DEFAULT_SEEK_BAR_HEIGHT = 46;
        private const int CUSTOM_SEEK_BAR_HEIGHT = 28;
        private const int LABEL_Y_OFFSET = 90;
        private PRIBEZA.App.Controls.CustomSlider _customSlider;
        private Drawable _markerDrawable;
        private int _controlWidth;
        private int _seekerBarWidth;
        private int _sliderMarginOffset;
        private const double TOOLTIP_HEIGHT_PERCENTAGE = 0.31;
        private const double IMAGE_SCALE = 1.5;
        private const int IMAGE_HEIGHT = 420;
        private const int IMAGE_WIDTH = 160;
        private const int MARGIN = 10;
        int _previousValue;
        int _controlHeight = LABEL_Y_OFFSET;
        readonly Paint _paint = new();

        private EventHandler _onAccessibilityFocus;

        readonly AccessibilityManager ACCESSIBILITY_MANAGER = (AccessibilityManager)CrossCurrentActivity.Current.Activity.GetSystemService(Context.AccessibilityService);

        #endregion

        public CustomSliderRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Slider> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (e.OldElement != null)
                {
                    Control.StopTrackingTouch -= Control_StopTrackingTouch;
                    Control.ProgressChanged -= Control_ProgressChanged;

                    _onAccessibilityFocus -= OnAccessibilityFocused;
                }

                if (e.NewElement is PRIBEZA.App.Controls.CustomSlider newElement)
                {
                    _customSlider = newElement;
                    // Sets the control height to 280 divided by the display density plus the
                    // margin. For example, a density of 2.0 gives 140 + 10 = 150. That height is
                    // also stored for the label position used in OnDrawForeground.
                    _customSlider.HeightRequest = _controlHeight = (int)((280 / DeviceDisplay.MainDisplayInfo.Density) + MARGIN);
                    _paint.Color = _customSlider.TextColor.ToAndroid();
                    _paint.SetStyle(Android.Graphics.Paint.Style.Fill);
                    // Converts the text size to pixels by scaling it by the display density, so
                    // the labels keep their size on any screen.
                    _paint.TextSize = (float)(_customSlider.TextSize * Context.Resources.DisplayMetrics.Density);
                    _paint.TextAlign = Paint.Align.Center;
                    _paint.SetTypeface(Typeface.DefaultBold);
                    Control.StopTrackingTouch += Control_StopTrackingTouch;
                    Control.ProgressChanged += Control_ProgressChanged;

                    _onAccessibilityFocus += OnAccessibilityFocused;

                    Control.SplitTrack = false;
                    LoadMarkerDrawable();
                    // LoadMarkerDrawable is async and returns before the image has loaded.
                    // SetProgress skips the thumb while _markerDrawable is still null, and
                    // LoadMarkerDrawable sets the thumb itself once the image is ready.
                    SetProgress();
                    UpdateControlSkin();

                    if (IsTalkbackEnabled())
                    {
                        // Makes one key press move the value by one whole unit. For example, a
                        // range of 0 to 10 gives 1000 / 10 = 100 progress per step.
                        Control.KeyProgressIncrement = 1000 / (int)(_customSlider.Maximum - _customSlider.Minimum);
                    }

                    ViewCompat.SetAccessibilityDelegate(Control, new SliderAccessibilityDelegate(_onAccessibilityFocus));
                }
            }
            catch (Exception ex)
            {
                ex.LogError(false);
            }
        }

        void OnAccessibilityFocused(object sender, EventArgs e)
        {
            try
            {
                // Expects sender to be the accessibility event type as a boxed int, in the same
                // form CustomSegmentedControlAccessibilityDelegate passes it. The announcement is
                // made only for ViewFocused.
                if ((int)sender == (int)AccessibilityEventType.ViewFocused)
                {
                    ViewGroup?.AnnounceForAccessibility($"{_customSlider.Value}. Use volume keys to edit");
                }
            }
            catch (Exception ex)
            {
                ex.LogError(false);
            }
        }

        async void LoadMarkerDrawable()
        {
            // Loads the marker only once. Later calls leave the cached drawable and the current
            // thumb unchanged.
            if (_markerDrawable is null)
            {
                // The embedded resource name is looked up under the "SliderMarkerImage" key in the
                // application resources. The SVG is rendered at 160 by 420 before it is wrapped as
                // a bitmap drawable.
                _markerDrawable = await ImageService.Instance.LoadEmbeddedResource(Xamarin.Forms.Application.Current.Resources["SliderMarkerImage"].ToString())
                    .WithCustomDataResolver(new FFImageLoading.Svg.Platform.SvgDataResolver(IMAGE_WIDTH, IMAGE_HEIGHT, false, null))
                    .Error(e =>
                    {
                        return;
                    })
                    .AsBitmapDrawableAsync();

                Control.SetThumb(GetDrawableBitmap(_customSlider.Value.ToString()));
            }
        }

        void UpdateControlSkin()
        {
            var startColor = _customSlider.StartColor.ToAndroid();
            var centerColor = _customSlider.CenterColor.ToAndroid();
            var endColor = _customSlider.EndColor.ToAndroid();

            float cornerRadius = ((float)_customSlider.CornerRadius).DpToPixels(Context);

            var progressFill = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new int[] { startColor, centerColor, endColor });
            progressFill.SetCornerRadius(cornerRadius);

            // Clipping the gradient horizontally from the left shows only the part up to the
            // current progress. The uncovered rest of the track shows the background layer.
            var progressClip = new ClipDrawable(progressFill, GravityFlags.Left, ClipDrawableOrientation.Horizontal);

            var background = new GradientDrawable();
            background.SetColor(Element.MaximumTrackColor.ToAndroid());
            background.SetCornerRadius(cornerRadius);
            var progressDrawable = new LayerDrawable(new Drawable[] { background, progressClip });

            // Subtraction binds tighter than the shift, so this is (46 - 28) >> 1 = 9. That inset
            // centres the 28-pixel track inside the 46-pixel default bar height.
            int seekBarTopPadding = DEFAULT_SEEK_BAR_HEIGHT - CUSTOM_SEEK_BAR_HEIGHT >> 1;

            progressDrawable.SetLayerHeight(0, CUSTOM_SEEK_BAR_HEIGHT);
            progressDrawable.SetLayerHeight(1, CUSTOM_SEEK_BAR_HEIGHT);
            progressDrawable.SetLayerInsetTop(1, seekBarTopPadding);
            progressDrawable.SetLayerInsetTop(0, seekBarTopPadding);
            progressDrawable.SetPadding(0, 0, 0, 0);

            Control.ProgressDrawable = progressDrawable;
        }

        void Control_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            try
            {
                var seekBar = (SeekBar)sender;
                // Maps progress from 0–1000 onto the slider range. For example, with a range of 0
                // to 10, a progress of 660 gives 6.6, which SnapValue rounds to 7.
                var value = ((seekBar.Progress / 1000d) * (_customSlider.Maximum - _customSlider.Minimum)) + _customSlider.Minimum;
                var snapedValue = SnapValue(value);
                // SetProgress writes Control.Progress, which raises ProgressChanged again with the
                // snapped position. Because that yields the same value as _previousValue, the
                // check stops the update from repeating.
                if (_previousValue != snapedValue)
                {
                    _customSlider.Value = (double)snapedValue;
                    _previousValue = snapedValue;
                    if (IsTalkbackEnabled())
                    {
                        // With TalkBack on, the progress and thumb are resynced after a short
                        // delay, and the new value is announced.
                        SetProgressForTalkback();
                        Control.AnnounceForAccessibility($"{_customSlider.Value}");
                    }
                    else
                    {
                        // Without TalkBack, the thumb image is redrawn with the new value.
                        // SetProgress then pulls the bar back to the exact whole-number position.
                        Control.SetThumb(GetDrawableBitmap(snapedValue.ToString()));
                        SetProgress();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogError(false);
            }
        }

        void Control_StopTrackingTouch(object sender, SeekBar.StopTrackingTouchEventArgs args)
        {
            try
            {
                var seekBar = (SeekBar)sender;
                var value = ((seekBar.Progress / 1000d) * (_customSlider.Maximum - _customSlider.Minimum)) + _customSlider.Minimum;
                // After a drag ends, the value and progress are snapped again, so the thumb rests
                // on a whole-number position.
                _customSlider.Value = (double)SnapValue(value);
                SetProgress();
            }
            catch (Exception ex)
            {
                ex.LogError(false);
            }
        }

        /// <summary>
        /// Rounds to an int, sending exactly one half down. For example, 6.5 gives 6 and 6.51 gives
        /// 7.
        /// </summary>
        int SnapValue(double value)
        {
            var valFraction = value % 1;
            var previousVal = (int)value;

            return valFraction > 0.5 ? previousVal + 1 : previousVal;
        }

        public override void OnDrawForeground(Canvas canvas)
        {
            try
            {
                base.OnDrawForeground(canvas);
                _seekerBarWidth = Control.Width - Control.PaddingLeft - Control.PaddingRight;
                _sliderMarginOffset = Control.PaddingLeft;
                _controlWidth = Control.Width;

                // _controlHeight / 2 is integer division before the density scaling. For example,
                // a height of 150 at density 2.0 gives 75 * 2 = 150, plus the 90 offset puts the
                // baseline at y = 240.
                double measureY = (_controlHeight / 2 * DeviceDisplay.MainDisplayInfo.Density);

                float yPos = (float)(measureY + LABEL_Y_OFFSET);
                // The paint is centre-aligned, so each label is centred on its x position. The
                // minimum sits at the left padding, the middle value at half the width, and the
                // maximum at the width minus the left padding.
                canvas.DrawText($"{_customSlider.Minimum}", _sliderMarginOffset, yPos, _paint);
                // Computed as a float, so an odd range shows a fraction. For example, 0 to 5 gives
                // 2.5.
                var middleValue = (float)(_customSlider.Maximum + _customSlider.Minimum) / 2;
                canvas.DrawText($"{middleValue}", _controlWidth / 2, yPos, _paint);
                canvas.DrawText($"{_customSlider.Maximum}", _controlWidth - _sliderMarginOffset, yPos, _paint);

            }
            catch (Exception ex)
            {
                ex.LogError(false);
            }
        }

        async void SetProgressForTalkback()
        {
            // Runs SetProgress 100 ms later instead of inside the current ProgressChanged call.
            // Being async void, the caller does not wait for it.
            await Task.Delay(100);
            SetProgress();
        }

        void SetProgress()
        {
            // Truncates the value to an int, then converts it to the 0–1000 scale. For example, 7
            // in a range of 0 to 10 gives 700. Both the primary and secondary progress get this
            // value.
            var progress = (int)(((int)_customSlider.Value - _customSlider.Minimum) / (_customSlider.Maximum - _customSlider.Minimum) * 1000);

            Control.Progress = Control.SecondaryProgress = progress;

            if(_markerDrawable !=null)
            {
                Control.SetThumb(GetDrawableBitmap(_customSlider.Value.ToString()));
            }
        }

        BitmapDrawable GetDrawableBitmap(string text)
        {
            // Scales the marker's intrinsic size down by 1.5. For example, an intrinsic size of
            // 160 by 420 gives a 106 by 280 bitmap.
            int markerWidth = (int)(_markerDrawable?.IntrinsicWidth / IMAGE_SCALE);
            int markerHeight = (int)(_markerDrawable?.IntrinsicHeight / IMAGE_SCALE);

            var canvas = new Canvas();
            Bitmap bmp = Bitmap.CreateBitmap(markerWidth, markerHeight, Bitmap.Config.Argb8888);
            canvas.SetBitmap(bmp);

            _markerDrawable?.SetBounds(0, 0, markerWidth, markerHeight);
            _markerDrawable?.Draw(canvas);

            var metrics = _paint.GetFontMetrics();
            var textHeight = (int)((metrics.Bottom - metrics.Top) / IMAGE_SCALE);

            // Places the text baseline within the top 31 percent of the marker. For example, a
            // 280-pixel marker with a text height of 30 gives 280 * 0.31 / 2 + 15 = 58.4.
            double yPos = (markerHeight * TOOLTIP_HEIGHT_PERCENTAGE / 2) + (textHeight / 2);

            // The text is drawn with the same centre-aligned paint as the track labels, so x is
            // the bitmap's horizontal centre.
            canvas.DrawText(text, bmp.Width / 2, (float)yPos, _paint);

            return new BitmapDrawable(Context.Resources, bmp);
        }

        bool IsTalkbackEnabled()
        {
            // TalkBack counts as active only when accessibility and touch exploration are both
            // enabled.
            return (ACCESSIBILITY_MANAGER.IsEnabled && ACCESSIBILITY_MANAGER.IsTouchExplorationEnabled);
        }
    }
}
