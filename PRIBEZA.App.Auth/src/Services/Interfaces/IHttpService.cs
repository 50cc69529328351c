using System;
using System.Net.Http;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a service with methods for shared https functionality.
    /// </summary>
    internal interface IHttpService
    {
        #region Methods
        /// <summary>
        /// Gets the http client.
        /// </summary>
        /// <returns>The http client.</returns>
        HttpClient GetHttpClient(TimeSpan timeout);
        #endregion
    }
    #endregion
}
