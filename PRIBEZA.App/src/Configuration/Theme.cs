using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Configuration
{
    /// <summary>
    /// The app's colours and fonts for views built in code; the values match the application
    /// resources.
    /// </summary>
    public static class Theme
    {
        /// <summary>
        /// The app's teal, used for busy indicators and primary actions.
        /// </summary>
        public static Color PrimaryColour => Color.FromHex("#0E8387");

        /// <summary>
        /// The regular font family.
        /// </summary>
        public static string FontFamily => ResourceUtilities.GetResourceValue<string>("Regular");

        /// <summary>
        /// The body text size.
        /// </summary>
        public static double FontSizeBody => ResourceUtilities.GetResourceValue<double>("Body");
    }
}
