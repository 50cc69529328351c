using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a service for setting a label FontAttributes based on the platform.
    /// </summary>
	internal interface IFontService
	{
        #region Properties
        /// <summary>
        /// Gives the system font names for the platform, so layouts avoid hard-coding them.
        /// </summary>
        string DefaultSystemFontRegularName { get; }

        string DefaultSystemFontSemiBoldName { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Converts a Xamarin.Forms NamedSize into the point size for the platform.
        /// </summary>
        double GetNamedSize(NamedSize size);
        #endregion
    }
    #endregion
}
