using Xamarin.Forms;
using PRIBEZA.App.Auth.Services.Interfaces;

namespace PRIBEZA.App.Auth.Droid.Services
{
	/// <summary>
	/// Provides an implementation of the <see cref="IScreenDisplayService"/>
	/// contract for the Android platform.
	/// </summary>
	internal class ScreenDisplayService : IScreenDisplayService
	{
		#region Methods

		/// <summary>
		/// Gets the safe area inset for devices with notches and
		/// rounded corners.
		/// </summary>
		/// <returns></returns>
		public Thickness GetSafeAreaPadding() => new Thickness(0);

		/// <summary>
		/// Gets the top view layout margin for devices with notches and
		/// rounded corners.
		/// </summary>
		/// <returns></returns>
		public Thickness GetTopViewLayoutMargins() => new Thickness(0);
		#endregion
	}
}
