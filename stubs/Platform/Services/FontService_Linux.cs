// Stands in for PRIBEZA.App.Droid's FontService_Android: the same font names and size steps.
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// The device's fonts.
    /// </summary>
    public partial class FontService_Linux : IFontService
    {
        public string DefaultSystemFontRegularName => "sans-serif";

        public string DefaultSystemFontSemiBoldName => "sans-serif-medium";

        /// <summary>
        /// Shifts the shared sizes one step: Medium uses Body, Header uses Medium, Subtitle uses Title.
        /// </summary>
        public double GetNamedSize(NamedSize size)
        {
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
    }
}
