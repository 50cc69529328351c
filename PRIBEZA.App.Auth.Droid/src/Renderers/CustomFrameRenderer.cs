/*
 * Rounds each corner of a CustomFrame on Android by setting radii on the frame's existing
 * GradientDrawable background. It runs when a new element is attached and when a property named
 * "CornerRadius" or "CustomFrame" changes. The frame's CornerRadius is converted from
 * device-independent units to pixels per corner. If the background is not a GradientDrawable, or
 * the element gives no radius, nothing changes.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using PRIBEZA.App.Auth.Utilities;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace PRIBEZA.App.Auth.Droid.Renderers
{
	internal class CustomFrameRenderer : FrameRenderer
	{
		#region Constructors

		public CustomFrameRenderer(Context context) : base(context)
		{
		}
		#endregion

		#region Methods

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Frame> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null && Control != null)
			{
				UpdateCornerRadius();
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			// Properties are matched by plain string names rather than by bindable property
			// objects.
			if (e.PropertyName == "CornerRadius" ||
				e.PropertyName == "CustomFrame")
			{
				UpdateCornerRadius();
			}
		}

		private void UpdateCornerRadius()
		{
			try
			{
				// Only a GradientDrawable background is changed; any other background type is left
				// alone.
				if (Control.Background is GradientDrawable backGround)
				{
					var customFrame = this.Element as PRIBEZA.App.Auth.Controls.CustomFrame;
					// Null when the element is not a CustomFrame, which leads to the early return
					// below.
					var radius = customFrame?.CornerRadius;

					if (radius.HasValue is false)
						return;

					var topLeftCornerRadius = (Xamarin.Forms.CornerRadius)radius;
					var topRightCornerRadius = (Xamarin.Forms.CornerRadius)radius;
					var bottomLeftCornerRadius = (Xamarin.Forms.CornerRadius)radius;
					var bottomRightCornerRadius = (Xamarin.Forms.CornerRadius)radius;

					// ToPixels scales by screen density: a TopLeft of 8 on a density-2 screen
					// gives 16 pixels.
					var topLeftRadius = Context.ToPixels(topLeftCornerRadius.TopLeft);
					var topRightRadius = Context.ToPixels(topRightCornerRadius.TopRight);
					var bottomLeftRadius = Context.ToPixels(bottomLeftCornerRadius.BottomLeft);
					var bottomRightRadius = Context.ToPixels(bottomRightCornerRadius.BottomRight);

					// GradientDrawable reads eight values as x/y pairs in the order top-left,
					// top-right, bottom-right, bottom-left, so each corner's pixel value is
					// repeated.
					var radiusArray = new float[8]
					{
							topLeftRadius, topLeftRadius,
							topRightRadius, topRightRadius,
							bottomRightRadius, bottomRightRadius,
							bottomLeftRadius, bottomLeftRadius,
					};
					backGround.SetCornerRadii(radiusArray);
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and the background keeps its earlier radii.
				ServiceUtilities.Logging.LogError(ex);
			}
		}
		#endregion
	}
}
