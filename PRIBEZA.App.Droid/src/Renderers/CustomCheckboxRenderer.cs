/*
 * Replaces the native checkbox's default button with a state list of four SVG images, one for each
 * mix of checked and enabled. OnElementChanged hides the element while the images load, then
 * clears the native background and tint and shows it again. Later changes to IsEnabled or
 * IsChecked rebuild the whole state list. A change to IsChecked also announces the new state to
 * accessibility services. The async void overrides log any exception instead of letting it
 * propagate.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using FFImageLoading;
using FFImageLoading.Svg.Platform;
using FFImageLoading.Work;
using Xamarin.Forms.Platform.Android;
using CheckBox = Xamarin.Forms.CheckBox;

namespace PRIBEZA.App.Droid.Renderers
{
    public class CustomCheckboxRenderer : Xamarin.Forms.Platform.Android.CheckBoxRenderer
    {
        private CustomCheckbox _customCheckbox;

        public CustomCheckboxRenderer(Context context) : base(context) { }

        protected override async void OnElementChanged(ElementChangedEventArgs<CheckBox> element)
        {
            try
            {
                base.OnElementChanged(element);

                if (element.NewElement != null)
                {
                    _customCheckbox = element.NewElement as CustomCheckbox;

                    //Suppress default checkbox until all images load
                    element.NewElement.Opacity = 0;
                    // Opacity and IsVisible are set back in reverse order once
                    // LoadStateListDrawable completes. If loading throws, both stay hidden and the
                    // catch only logs.
                    element.NewElement.IsVisible = false;

                    await LoadStateListDrawable();

                    Control.SetBackgroundColor(Xamarin.Forms.Color.Default.ToAndroid());
                    // Clearing the tint list keeps Android from recolouring the SVG images with
                    // the theme's checkbox tint.
                    Control.ButtonTintList = null;

                    element.NewElement.IsVisible = true;
                    element.NewElement.Opacity = 1;
                }
            }
            catch (System.Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        protected override async void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);

                // The names are compared as plain strings. Each match reloads all four images, not
                // only the one for the new state.
                if (e.PropertyName == "IsEnabled" || e.PropertyName == "IsChecked")
                {
                    await LoadStateListDrawable();
                }

                if (e.PropertyName == Xamarin.Forms.CheckBox.IsCheckedProperty.PropertyName)
                {
                    // The spoken text is a fixed English string, not a localised resource.
                    AnnounceForAccessibility(_customCheckbox.IsChecked ? "Checked" : "Unchecked");
                }
            }
            catch (System.Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        private async Task LoadStateListDrawable()
        {
            // Each SVG is rendered at 20 by 20, in the units SvgDataResolver uses.
            int size = 20;
            // Each key must be a string in the application resources. A missing key throws, and
            // the caller's catch block logs it.
            var checkboxSelected = await GetSvgImageDrawable((string)Xamarin.Forms.Application.Current.Resources["CheckboxSelectedImage"], size, size);
            var checkboxUnselected = await GetSvgImageDrawable((string)Xamarin.Forms.Application.Current.Resources["CheckboxUnselectedImage"], size, size);
            var checkboxDisabledSelected = await GetSvgImageDrawable((string)Xamarin.Forms.Application.Current.Resources["CheckboxDisabledSelectedImage"], size, size);
            var checkboxDisabledUnselected = await GetSvgImageDrawable((string)Xamarin.Forms.Application.Current.Resources["CheckboxDisabledUnselectedImage"], size, size);

            var states = new StateListDrawable();
            // A negative attribute means that state must be absent. The four sets are mutually
            // exclusive, so their order does not change which image is drawn.
            states.AddState(new[] { Android.Resource.Attribute.StateChecked, Android.Resource.Attribute.StateEnabled }, checkboxSelected);
            states.AddState(new[] { -Android.Resource.Attribute.StateChecked, Android.Resource.Attribute.StateEnabled }, checkboxUnselected);
            states.AddState(new[] { Android.Resource.Attribute.StateChecked, -Android.Resource.Attribute.StateEnabled }, checkboxDisabledSelected);
            states.AddState(new[] { -Android.Resource.Attribute.StateChecked, -Android.Resource.Attribute.StateEnabled }, checkboxDisabledUnselected);
            Control.SetButtonDrawable(states);
        }

        private async Task<Drawable> GetSvgImageDrawable(string embeddedResourcePath, int width, int height)
        {
            return await ImageService.Instance.LoadEmbeddedResource(embeddedResourcePath)
                .WithCustomDataResolver(new SvgDataResolver(width, height, true))
                .Error((exception) => { return; })
                .AsBitmapDrawableAsync();
        }
    }
}
