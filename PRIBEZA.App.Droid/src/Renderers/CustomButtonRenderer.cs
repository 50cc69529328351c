using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using FFImageLoading;
using FFImageLoading.Svg.Platform;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Button = Xamarin.Forms.Button;
using Color = Android.Graphics.Color;
using Orientation = Android.Widget.Orientation;

namespace PRIBEZA.App.Droid.Renderers
{
    /// <summary>
    /// Button renderer with a rounded, bordered background and an optional SVG icon above or beside
    /// the text.
    /// </summary>
    public class CustomButtonRenderer : ButtonRenderer
    {
        private CustomButton _customButton;
        private Android.Widget.Button _nativeButton;
        private GradientDrawable _drawable;

        /// <summary>
        /// Holds the first measured height so repeated layouts grow from it rather than from an
        /// already-enlarged height.
        /// </summary>
        private int _orginalButtonHeight;
        private int _originalButtonWidth;

        private bool _hasDrawnImage;
        private bool _hasSetNewHeight;

        public CustomButtonRenderer(Context context) : base(context) {}

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (e.NewElement != null)
                {
                    _customButton = e.NewElement as CustomButton;
                    _drawable = new GradientDrawable();
                    _drawable.SetShape(ShapeType.Rectangle);
                    _nativeButton = (Android.Widget.Button)Control;

                    //This is called in exact order such that Background and layout work correctly. Do not rearrange
                    _nativeButton.SetBackground(_drawable);
                    _nativeButton.SetBackgroundColor(Color.Transparent);   
                    UpdateDrawableCornerRadius();
                    UpdateDrawableBorder();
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

                if (e.PropertyName == CustomButton.ImageSourceProperty.PropertyName || e.PropertyName == CustomButton.ImageHeightProperty.PropertyName || e.PropertyName == CustomButton.ImageWidthProperty.PropertyName || e.PropertyName == Button.TextProperty.PropertyName)
                {
                    await UpdateImage();
                }
                else if (e.PropertyName == Button.CornerRadiusProperty.PropertyName)
                {
                    UpdateDrawableCornerRadius();
                }
                else if (e.PropertyName == Button.BorderColorProperty.PropertyName)
                {
                    UpdateDrawableBorder();
                }
            }
            catch (System.Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        private void UpdateDrawableCornerRadius()
        {
            // Corner radius is in device-independent units; eight equal values give four rounded
            // corners.
            float val = Context.ToPixels(_customButton.CornerRadius);
            _drawable.SetCornerRadii(new[] { val, val, val, val, val, val, val, val });
        }

        private void UpdateDrawableBorder()
        {
            _drawable.SetStroke((int)_customButton.BorderWidth, _customButton.BorderColor.ToAndroid());
        }

        /// <summary>
        /// Returns null when loading fails, since errors are swallowed; callers check for null.
        /// </summary>
        private async Task<Drawable> GetSvgImageDrawable(string embeddedResourcePath, int width, int height)
        {
            return await ImageService.Instance.LoadEmbeddedResource(embeddedResourcePath)
	            .WithCustomDataResolver(new SvgDataResolver(width, height, true))
	            .Error((exception) => {return;})
	            .AsBitmapDrawableAsync();
        }

        /// <summary>
        /// Async void: the image update runs after base layout without holding up the layout pass.
        /// </summary>
        protected override async void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            try
            {
                int buttonWidth = right - left;

                //We don't want to save the initial height because we do that in the custom renderer and then we can't reset the height back
                //However we need to know the initial width and compare against this change to see if the width is smaller than when originally measured.
                //If that is the case then we need to redraw the image in case the text wraps.
                if (_originalButtonWidth != buttonWidth)
                {
                    _hasDrawnImage = false;
                    _originalButtonWidth = buttonWidth;
                }

                Android.Graphics.Paint.FontMetrics metrics = _nativeButton.Paint.GetFontMetrics();
                // Height of one text line in pixels, from the top to the bottom of the font.
                int textHeight = (int) (metrics.Bottom - metrics.Top);

                // The height is adjusted only for buttons with an icon.
                if (!_hasSetNewHeight && !string.IsNullOrEmpty(_customButton.ImageSource))
                {
                    _hasSetNewHeight = true;

                    //Set height of button, 3 rows high, 1 for padding and 2 for button text
                    //This is done in the renderer so that the xaml layout is independent of newly rendered sizes.
                    _orginalButtonHeight = _orginalButtonHeight == 0 ? bottom - top : _orginalButtonHeight;
                    int newButtonHeight = _orginalButtonHeight;

                    if (_customButton.ImageAlignment == ImageAlignment.Top) //Image above so set button height accordingly
                    {
                        // With a 100 px button, 24 px icon, 8 px spacing and two text lines of 20
                        // px, the height becomes 100+24+8+20 = 152.
                        newButtonHeight = _orginalButtonHeight + _customButton.ImageHeight + _customButton.ImageAndTextSpacing;

                        //If there are multiple lines of text, then we need to add more height on top
                        if (_nativeButton.LineCount > 1)
                            newButtonHeight += textHeight * (_nativeButton.LineCount - 1);
                    }
                    else
                    {
                        //We are passed the button width (measured in layout) BEFORE true width and the true text width.
                        //To get the best estimate, we need to figure our how much space is left to the right.
                        //Given that the images size is fixed, the rest of the space will be left for the text to take up.
                        //We then reference this text width against the height. If the text exceeds the space left, its
                        //gonna wrap again. If no wrap, we keep the text as maximum height of image. If there is going to be a wrap then we add the extra
                        //text height on.
                        int textWidth = (int)_nativeButton.Paint.MeasureText(_nativeButton.Text);
                        // The icon width is doubled because a transparent placeholder of the same
                        // width sits on the right to keep the text centred.
                        int imgWidth = _customButton.ImageWidth * 2;

                        // When icon, spacing and text exceed the width, the text is assumed to
                        // wrap and one extra line is added.
                        if (imgWidth + _customButton.ImageAndTextSpacing + textWidth > _originalButtonWidth)
                        {
                            newButtonHeight += textHeight;
                        }
                    }

                    // HeightRequest is in device-independent units, so pixels are divided by
                    // screen density.
                    _customButton.HeightRequest = newButtonHeight / Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Density;
                }

                base.OnLayout(changed, left, top, right, bottom);

                if (!_hasDrawnImage)
                {
                    _hasDrawnImage = true;
                    await UpdateImage();
                }

                // Reset on every pass, so the height is recalculated on each layout.
                _hasSetNewHeight = false;
            }
            catch (System.Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        private async Task UpdateImage()
        {
            if (_customButton != null && _nativeButton != null && !string.IsNullOrEmpty(_customButton.ImageSource))
            {
                int imageWidth = _customButton.ImageWidth;
                int imageHeight = _customButton.ImageHeight;
                int padding = _customButton.ImageAndTextSpacing;

                Drawable drable = await GetSvgImageDrawable(_customButton.ImageSource, imageWidth, imageHeight);

                if (drable != null)
                {
                    //We need to scale the drawable because sometimes the SVG returned will have its side lengths of width and height
                    //differ from the requested width and height.
                    Drawable drawable = new ScaleDrawable(drable, GravityFlags.NoGravity, imageWidth, imageHeight).Drawable;

                    if (_customButton.ImageAlignment == ImageAlignment.Top)
                    {
                        drawable.SetBounds(0, padding, imageWidth, imageHeight + padding); //This is unneeded to set bounds, but is needed to calculate padding at the top of button
                        _nativeButton.Gravity = GravityFlags.Center;
                        _nativeButton.SetCompoundDrawables(null, drawable, null, null);
                    }
                    else
                    {
                        // The side-icon layout needs a measured width; before the first layout no
                        // icon is set.
                        if (_originalButtonWidth > 0)
                        {
                            _nativeButton.Measure(0, 0);

                            int textWidth = (int)_nativeButton.Paint.MeasureText(_nativeButton.Text);
                            int centeredWidth = _originalButtonWidth / 2;
                            // Places the icon so that icon plus text sit centred, e.g. 300/2 - 8 -
                            // 24 - 100/2 = 68.
                            int startingLeft = centeredWidth - _customButton.ImageAndTextSpacing - imageWidth - textWidth / 2;

                            //If this is the case, the image and text will be too wide for the button
                            if (startingLeft < 0)
                            {
                                startingLeft = 0;
                                _nativeButton.CompoundDrawablePadding = 10; //The calculation above does not give any room.
                            }

                            ColorDrawable cDrawable = new ColorDrawable(Color.Transparent);
                            // An invisible drawable as wide as the icon balances the right side so
                            // the text stays centred.
                            Drawable hiddenImageView = new ScaleDrawable(cDrawable, GravityFlags.NoGravity, imageWidth, imageHeight).Drawable;
                            hiddenImageView.SetBounds(0,0, imageWidth, imageHeight);

                            drawable.SetBounds(startingLeft, 0, imageWidth + startingLeft, imageHeight);
                            _nativeButton.Gravity = GravityFlags.Center; //Fixes an android bug with button padding sometimes
                            _nativeButton.SetCompoundDrawables(drawable, null, hiddenImageView, null); 
                        }
                    }
                }
            }
        }
    }
}
