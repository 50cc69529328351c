/*
 * Gives a CustomButton rounded corners, a border and a fill colour on Android by replacing the
 * native button's background with a rectangular GradientDrawable. OnElementChanged creates that
 * drawable, stores it with the element and the native button in fields, and applies all three
 * looks once. OnElementPropertyChanged then reapplies only the look whose property changed. The
 * Update helpers depend on the fields set in OnElementChanged. Any exception in either override is
 * swallowed without logging.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using PRIBEZA.App.Auth.Droid.Renderers;
using PRIBEZA.App.Auth.Controls;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomButton), typeof(CustomButtonRenderer))]
namespace PRIBEZA.App.Auth.Droid.Renderers
{
	internal class CustomButtonRenderer : ButtonRenderer
	{
		/// <summary>
		/// Null when the element is not a CustomButton; the Update helpers read it without a null
		/// check.
		/// </summary>
		private CustomButton _customButton;
		private Button _nativeButton;
		private GradientDrawable _drawable;

		public CustomButtonRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
		{
			try
			{
				base.OnElementChanged(e);
				if (e.NewElement != null)
				{
					_customButton = e.NewElement as CustomButton;

					// A new drawable is made for each new element, so values from an earlier
					// element do not carry over.
					_drawable = new GradientDrawable();
					_drawable.SetShape(ShapeType.Rectangle);

					_nativeButton = Control;
					// The drawable must be the background before the Update calls, because those
					// calls change this drawable and not the button.
					_nativeButton.SetBackground(_drawable);
					UpdateDrawableCornerRadius();
					UpdateDrawableBorder();
					UpdateDrawableColor();
				}
			}
			catch (Exception)
			{
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				base.OnElementPropertyChanged(sender, e);
				// Only these three properties are handled; any other change is left to the base
				// renderer.
				if (e.PropertyName == Xamarin.Forms.Button.CornerRadiusProperty.PropertyName)
				{
					UpdateDrawableCornerRadius();
				}
				else if (e.PropertyName == Xamarin.Forms.Button.BorderColorProperty.PropertyName)
				{
					UpdateDrawableBorder();
				}
				else if (e.PropertyName == Xamarin.Forms.VisualElement.BackgroundColorProperty.PropertyName)
				{
					UpdateDrawableColor();
				}
			}
			catch (Exception)
			{
			}
		}

		private void UpdateDrawableCornerRadius()
		{
			// The radius is doubled and passed as is, with no density conversion: CornerRadius 8
			// gives 16 for all eight values. These are x/y pairs for top-left, top-right,
			// bottom-right and bottom-left.
			var radius = _customButton.CornerRadius * 2;
			_drawable.SetCornerRadii(new float[] { radius, radius, radius, radius, radius, radius, radius, radius });
		}

		private void UpdateDrawableBorder()
		{
			// The int cast truncates the width, so a BorderWidth of 1.5 draws a 1-unit stroke.
			_drawable.SetStroke((int)_customButton.BorderWidth, _customButton.BorderColor.ToAndroid());
		}

		private void UpdateDrawableColor()
		{
			_drawable.SetColor((int)_customButton.BackgroundColor.ToAndroid());
		}
	}
}
