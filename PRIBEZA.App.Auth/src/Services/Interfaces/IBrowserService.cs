using System;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a service with a method for opening a browser to the specified uri.
    /// </summary>
    internal interface IBrowserService
    {
        #region Events
        /// <summary>
        /// Raised when the browser closes, so a flow waiting on the external sign-in can carry on.
        /// </summary>
        event EventHandler Closed;
        #endregion

        #region Methods
        /// <summary>
        /// Opens the browser to the specified url.
        /// </summary>
        /// <param name="url">Url.</param>
        void Open(string url);

        /// <summary>
        /// Closes the browser if opened
        /// </summary>
        void Close();
        #endregion
    }
    #endregion
}
