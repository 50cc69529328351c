/*
 * Gives default system font family names for Android and remaps some named font sizes. Each
 * remapped name takes the platform size of another name.
 */
using Android.Graphics;
using PRIBEZA.App.Auth.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Graphics.Typeface;

namespace PRIBEZA.App.Auth.Droid.Services
{
	internal class FontService : IFontService
	{
		#region Properties

		string IFontService.DefaultSystemFontRegularName => "sans-serif";

		string IFontService.DefaultSystemFontSemiBoldName => "sans-serif-medium";
		#endregion

		#region Methods

		double IFontService.GetNamedSize(NamedSize size)
		{
			// Medium returns the Body size, Header returns the Medium size and Subtitle returns
			// the Title size. Every other name returns its own platform size.
			switch (size)
			{
				case NamedSize.Medium:
					return Device.GetNamedSize(NamedSize.Body, typeof(View));
				case NamedSize.Header:
					return Device.GetNamedSize(NamedSize.Medium, typeof(View));
				case NamedSize.Subtitle:
					return Device.GetNamedSize(NamedSize.Title, typeof(View));
				default:
					return Device.GetNamedSize(size, typeof(View));
			}
		}

		#endregion
	}
}
