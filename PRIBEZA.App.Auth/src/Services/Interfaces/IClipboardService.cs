using System.Threading.Tasks;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a service for access to copied values in the clipboard.
    /// </summary>
	internal interface IClipboardService
	{
        /// <summary>
        /// Sets the supplied text to the clipboard.
        /// </summary>
        /// <param name="text">The text as a <see cref="T:string"/>.</param>
        /// <returns>Returns a <see cref="Task"/> that can be awaited.</returns>
        Task SetTextAsync(string text);
    }
    #endregion
}
