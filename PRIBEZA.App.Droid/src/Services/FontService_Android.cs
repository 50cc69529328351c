/*
 * Supplies Android font family names for regular and semi-bold system text, and resolves named
 * font sizes through Xamarin.Forms with a few sizes remapped.
 */
using Android.Graphics;
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Forms;

namespace PRIBEZA.App.Droid.Services
{
	public class FontService_Android : IFontService
	{
		public string DefaultSystemFontRegularName
		{
			get { return "sans-serif"; }
		}

		public string DefaultSystemFontSemiBoldName
		{
			get { return "sans-serif-medium"; }
		}

		public double GetNamedSize(NamedSize size)
		{
			// Medium, Header and Subtitle are resolved as Body, Medium and Title respectively;
			// every other value is resolved as itself.
			switch (size)
			{
				case NamedSize.Medium:
					return Device.GetNamedSize(NamedSize.Body, typeof(Xamarin.Forms.View));

				case NamedSize.Header:
					return Device.GetNamedSize(NamedSize.Medium, typeof(Xamarin.Forms.View));

				case NamedSize.Subtitle:
					return Device.GetNamedSize(NamedSize.Title, typeof(Xamarin.Forms.View));

				default:
					return Device.GetNamedSize(size, typeof(Xamarin.Forms.View));
			}
		}
	}
}
