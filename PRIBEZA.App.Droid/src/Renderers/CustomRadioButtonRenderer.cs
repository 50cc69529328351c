/*
 * Draws the checkbox as a radio button on Android by swapping the native button graphic for a
 * state-list drawable built from four SVG embedded resources, one per checked/enabled combination.
 * When an element is attached, it is hidden while the drawables load asynchronously, then shown
 * with the background and tint cleared. The drawable set is rebuilt whenever IsEnabled or
 * IsChecked changes.
 */
using Android.Content;
using Android.Graphics.Drawables;
using FFImageLoading;
using FFImageLoading.Svg.Platform;
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Controls;
using Xamarin.Forms.Platform.Android;

namespace PRIBEZA.App.Droid.Renderers
{
    public class CustomRadioButtonRenderer : CheckBoxRenderer
    {
        private CustomRadioButton _customRadioButton;

        public CustomRadioButtonRenderer(Context context) : base(context)
        {
        }

        public override bool DispatchTouchEvent(Android.Views.MotionEvent e)
        {
            base.DispatchTouchEvent(e);

            // The base dispatch always runs, but the touch is reported as handled only when the
            // element is not input-transparent; otherwise false is returned so the event counts as
            // unconsumed.
            return !Element.InputTransparent;
        }
        /// <summary>
        /// This is async void, so nothing can observe its exceptions; the catch logs them instead.
        /// </summary>
        protected override async void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.CheckBox> element)
        {
            try
            {
                base.OnElementChanged(element);

                if (element.NewElement != null)
                {
                    _customRadioButton = element.NewElement as CustomRadioButton;

                    // The element stays invisible until the custom drawable is in place, so the
                    // native checkbox graphic is not shown during the await.
                    element.NewElement.Opacity = 0;
                    element.NewElement.IsVisible = false;

                    await LoadStateListDrawable();

                    Control.SetBackgroundColor(Xamarin.Forms.Color.Default.ToAndroid());

                    // Clearing the tint list lets the SVG colours show as drawn instead of being
                    // tinted by the theme.
                    Control.ButtonTintList = null;

                    element.NewElement.IsVisible = true;
                    element.NewElement.Opacity = 1;
                }
            }
            catch (Exception e)
            {
                Utilities.ServiceUtilities.Logging.LogError(e, false);
            }
        }

        protected override async void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);

                // Only these two properties trigger a full reload of all four drawables; other
                // property changes leave the current drawable in place.
                if (e.PropertyName == "IsEnabled" || e.PropertyName == "IsChecked")
                {
                    await LoadStateListDrawable();
                }
            }
            catch (Exception ex)
            {
                Utilities.ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        private async Task LoadStateListDrawable()
        {
            //Get our drawables
            var rbSelected = await GetSvgImageDrawable(Utilities.ResourceUtilities.GetResourceValue<string>("RadioButtonSelectedImage"), 20, 20);
            var rbUnselected = await GetSvgImageDrawable(Utilities.ResourceUtilities.GetResourceValue<string>("RadioButtonUnselectedImage"), 20, 20);
            var rbDisabledSelected = await GetSvgImageDrawable(Utilities.ResourceUtilities.GetResourceValue<string>("RadioButtonDisabledSelectedImage"), 20, 20);
            var rbDisabledUnselected = await GetSvgImageDrawable(Utilities.ResourceUtilities.GetResourceValue<string>("RadioButtonDisabledUnselectedImage"), 20, 20);
            // A StateListDrawable picks the first entry whose state set matches the view, and a
            // negated attribute means that state must be absent, so the four entries below cover
            // every checked/enabled combination exactly once.
            var rbStates = new StateListDrawable();

            //Give the StateListDrawable the different drawables. Here is where we hook up
            //Each drawable to its various states: checked and enabled combinations.
            rbStates.AddState(new[] { global::Android.Resource.Attribute.StateChecked, global::Android.Resource.Attribute.StateEnabled }, rbSelected);
            rbStates.AddState(new[] { -global::Android.Resource.Attribute.StateChecked, global::Android.Resource.Attribute.StateEnabled }, rbUnselected);
            rbStates.AddState(new[] { global::Android.Resource.Attribute.StateChecked, -global::Android.Resource.Attribute.StateEnabled }, rbDisabledSelected);
            rbStates.AddState(new[] { -global::Android.Resource.Attribute.StateChecked, -global::Android.Resource.Attribute.StateEnabled }, rbDisabledUnselected);

            //When finished adding the states, set the state drawable to our RadioButton
            Control.SetButtonDrawable(rbStates);
        }

        /// <summary>
        /// The SVG at the embedded resource path is rasterised by FFImageLoading at width by height
        /// through SvgDataResolver and returned as a bitmap drawable; here every caller asks for 20
        /// by 20.
        /// </summary>
        private async Task<Drawable> GetSvgImageDrawable(string embeddedResourcePath, int width, int height)
        {
            var drawable = await ImageService.Instance
                .LoadEmbeddedResource(embeddedResourcePath)
                .WithCustomDataResolver(new SvgDataResolver(width, height))
                .Error(e =>
                {
                    return;
                })
                .AsBitmapDrawableAsync();

            return drawable;
        }
    }
}
