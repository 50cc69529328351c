/*
 * Applies a CustomFrame's per-corner radius to the native GradientDrawable background, and turns
 * an elevation shadow on or off from HasShadow. OnElementChanged caches the element as a
 * CustomFrame and applies both settings. Later property changes re-apply only the setting whose
 * property changed. Corner failures are logged; shadow updates have no guard.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Droid.Renderers;
using PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomFrame), typeof(CustomFrameRenderer))]
namespace PRIBEZA.App.Droid.Renderers
{
    /// <summary>
    /// Custom frame renderer that overrides the corner radius and shadow.
    /// </summary>
    internal class CustomFrameRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        /// <summary>
        /// Element cast to CustomFrame; null after the old element is detached or when the element
        /// is a plain Frame.
        /// </summary>
        private CustomFrame _customFrame;

        public CustomFrameRenderer(Context context) : base(context)
        {
        }
        
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            // Drops the reference to a detached element so later updates cannot reach it.
            if (e.OldElement != null)
            {
                _customFrame = null;
            }

            if (e.NewElement != null)
            {
                _customFrame = e.NewElement as CustomFrame;

                if (Control != null)
                {
                    UpdateCornerRadius();
                }

                UpdateShadow();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Matches property names as strings, so "CornerRadius" and "CustomFrame" both re-run
            // the radius update.
            if (e.PropertyName == "CornerRadius" || e.PropertyName == "CustomFrame")
            {
                UpdateCornerRadius();
            }

            if (e.PropertyName == "HasShadow")
            {
                UpdateShadow();
            }
        }
        
        /// <summary>
        /// On Android, Z is elevation plus translationZ, so setting elevation to 10 with
        /// translationZ 0 gives Z 10 and a visible shadow, and 0 removes it.
        /// </summary>
        private void UpdateShadow()
        {
            if (_customFrame.HasShadow)
            {
                Elevation = 10f;
                TranslationZ = 0f;
                SetZ(10f);
            }
            else
            {
                Elevation = 0f;
                TranslationZ = 0f;
                SetZ(0f);
            }
        }

        private void UpdateCornerRadius()
        {
            try
            {
                // Only a GradientDrawable background can take per-corner radii; any other
                // background is left unchanged.
                if (Control.Background is GradientDrawable background)
                {
                    // A null CornerRadius means the drawable keeps its current corners.
                    if (!(_customFrame?.CornerRadius).HasValue)
                    {
                        return;
                    }

                    var radius = _customFrame.CornerRadius.Value;
                    // Converts device-independent units to pixels, e.g. 8 at density 2.0 becomes
                    // 16 px.
                    var topLeft = Context.ToPixels(radius.TopLeft);
                    var topRight = Context.ToPixels(radius.TopRight);
                    var bottomLeft = Context.ToPixels(radius.BottomLeft);
                    var bottomRight = Context.ToPixels(radius.BottomRight);

                    // SetCornerRadii takes eight values as x/y pairs in the order top-left,
                    // top-right, bottom-right, bottom-left; each radius is repeated so corners are
                    // circular.
                    var cornerRadii = new[]
                    {
                        topLeft, topLeft,
                        topRight, topRight,
                        bottomRight, bottomRight,
                        bottomLeft, bottomLeft,
                    };

                    background.SetCornerRadii(cornerRadii);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

    }
}
