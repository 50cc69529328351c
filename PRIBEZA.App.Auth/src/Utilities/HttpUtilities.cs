using System;
using System.Net.Http;

namespace PRIBEZA.App.Auth.Utilities
{
    internal static class HttpUtilities
    {
        /// <summary>
        /// The platform's HTTP client, with a 60 second timeout.
        /// </summary>
        internal static HttpClient HttpClient => ServiceUtilities.Http.GetHttpClient(TimeSpan.FromSeconds(60));
    }
}
